using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One minimap marker: its icon, and the target it follows (or its fixed position without one).
/// </summary>
[System.Serializable]
public class ClassMinimapObject {
	public int icon;
	public Transform target;
	public Vector3 position;
}

/// <summary>
/// Lives on the "Game" object: the text language and the minimap markers.
/// </summary>
[System.Serializable]
public class sc_game:MonoBehaviour {
	/// <summary>
	/// Index into every text array.
	/// </summary>
	public int language = 0;
	public List<ClassMinimapObject> minimap_object = new List<ClassMinimapObject>();
	
	public virtual void  Update (){
		// A marker follows its target.
		foreach(ClassMinimapObject marker in minimap_object)
			if(marker.target) marker.position = marker.target.position;
	}
	
	public virtual void  CreateMinimapObject ( int _icon, Transform _target, Vector3 _position  ){
		ClassMinimapObject marker = new ClassMinimapObject();
		marker.icon = _icon;
		marker.target = _target;
		marker.position = _target ? _target.position : _position;
		minimap_object.Add(marker);
	}
	
	/// <summary>
	/// Removes _minimap_object alone when it is given, else every marker of _target.
	/// </summary>
	public virtual void  DeleteMinimapObject ( Transform _target, ClassMinimapObject _minimap_object  ){
		if(_minimap_object != null) minimap_object.Remove(_minimap_object);
		else minimap_object.RemoveAll(m => m.target == _target && !ReferenceEquals(m.target, null));
	}
	
	public virtual void  DeleteAllMinimapObject (){
		minimap_object.Clear();
	}
}
