using UnityEngine;

/// <summary>
/// The editor's physics builders: each builds and removes its physics from the context menu.
/// </summary>
[System.Serializable]
public abstract class Common:MonoBehaviour {
	[ContextMenu("Create Physic")]
	public abstract void CreatePhysic ();
	
	[ContextMenu("Delete Physic")]
	public abstract void DeletePhysic ();
	
	public abstract void Main ();
}
