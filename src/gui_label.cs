using UnityEngine;

/// <summary>
/// A screen label that draws its text with its style.
/// </summary>
[System.Serializable]
public class gui_label:MonoBehaviour {
	public string text = "";
	public GUIStyle gui_style = new GUIStyle();
	public Rect position = new Rect(0, 0, 200, 30);
	
	public virtual void  OnGUI (){
		GUI.Label(position, text, gui_style);
	}
}
