using UnityEngine;

/// <summary>
/// Pedestrian AI: while doing is "run" the man goes to target_pos and stops there.
/// </summary>
[System.Serializable]
public class sc_bot:MonoBehaviour {
	public string doing = "";
	public Vector3 target_pos;
	public bool have_point;
	
	private sc_man man;
	
	public virtual void  Start (){
		man = (sc_man)GetComponent(typeof(sc_man));
	}
	
	public virtual void  Update (){
		if(doing == "run"){
			transform.position = Vector3.MoveTowards(transform.position, target_pos, man.Speed() * Time.deltaTime);
			if(Vector3.Distance(transform.position, target_pos) < 0.1f) doing = "";
		}
	}
}
