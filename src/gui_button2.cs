using UnityEngine;

/// <summary>
/// A screen button that stays pressed until code clears down_pressed.
/// </summary>
[System.Serializable]
public class gui_button2:MonoBehaviour {
	public bool down_pressed;
	
	public virtual void  OnMouseDown (){
		if(enabled) down_pressed = true;
	}
	
	public virtual bool IsDownPressed (){
		return down_pressed;
	}
}
