using UnityEngine;

/// <summary>
/// A screen button: IsDownPressed answers true once for each press.
/// </summary>
[System.Serializable]
public class Button:MonoBehaviour {
	private int presses;
	
	public virtual void  OnMouseDown (){
		if(enabled) presses++;
	}
	
	public virtual bool IsDownPressed (){
		if(presses == 0) return false;
		presses--;
		return true;
	}
}
