/*
 * Keeps the transform of the last collider to enter this trigger, and clears it whenever any
 * collider leaves.
 */
using UnityEngine;

[System.Serializable]
public class sc_trigger:MonoBehaviour {
	public Transform collision;
	
	public virtual void  OnTriggerEnter ( Collider _collision  ){
		if(_collision) collision = _collision.transform;
	}
	
	public virtual void  OnTriggerExit ( Collider  _collision  ){
		collision = null;
	}
	
	public virtual void  Main (){
		
	}
}
