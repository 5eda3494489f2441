using UnityEngine;

/// <summary>
/// A gang member: follows his boss, staying a few metres behind.
/// </summary>
[System.Serializable]
public class sc_band:MonoBehaviour {
	public Transform boss;
	public float distance = 3;
	
	public virtual void  Update (){
		sc_man man = (sc_man)GetComponent(typeof(sc_man));
		// A man in a car rides with it.
		if(boss && !(man && man.vehicle)){
			float away = Vector3.Distance(transform.position, boss.position) - distance;
			if(away > 0) transform.position = Vector3.MoveTowards(transform.position, boss.position, Mathf.Min(away, (man && man.runing ? man.run_speed : 4) * Time.deltaTime));
		}
	}
}
