/*
 * A trigger that acts on the first vehicle or man it touches and then destroys itself, or expires
 * after 1.5 seconds.
 */
using UnityEngine;

public class sc_shockWave : MonoBehaviour {

	private Animator animator;

	private float time;

	void Start () {
		
		Debug.Log("Shock");
		time = 1.5f;
	}

	void Update () {
		
		time -= Time.deltaTime;
		if(time<=0)
			Destroy(this.gameObject);
	}

	void OnTriggerEnter(Collider other) {
		
		// Colliders tagged "entry" are ignored. A vehicle found up the parent chain gets zero
		// health and Death called. Otherwise a man gets the "tank" animation and InvokeDestroy
		// scheduled in five seconds, and his sc_bot and sc_band are disabled.
		if(other.tag != "entry")
		{
			if(other.gameObject.GetComponentInParent(typeof(sc_vehicle))!= null)
			{
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).health = 0;
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).death = true;
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).Death();
			
				Destroy(this.gameObject);
	
			} else 
				if(other.gameObject.GetComponent(typeof(sc_man))!= null)
			{
				animator = (Animator)other.gameObject.GetComponent(typeof(Animator));
				
				animator.SetInteger("tank", 1);
				((sc_man)other.gameObject.GetComponent(typeof(sc_man))).Invoke("InvokeDestroy",5);
				((sc_bot)other.gameObject.GetComponent(typeof(sc_bot))).enabled = false;
				((sc_band)other.gameObject.GetComponent(typeof(sc_band))).enabled = false;
				
				Destroy(this.gameObject);			
			}	
		}
	}
}
