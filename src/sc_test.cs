/*
 * Sets perdew on this object's te component when it starts.
 */
using UnityEngine;

[System.Serializable]
public class sc_test:MonoBehaviour {

	public virtual void  Start (){
		((te) transform.GetComponent(typeof(te))).perdew = true;
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual void  Main (){}
}
