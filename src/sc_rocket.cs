/*
 * Flies a rocket straight ahead and blows it up, with an explosion and a sound, when a forward
 * raycast finds something not tagged "entry" or when its timer runs out. It also blows up when its
 * trigger touches a vehicle or a man. A vehicle it hits is killed, and a man it hits is animated,
 * has its bot and band components turned off, and is destroyed later.
 */
using UnityEngine;

[System.Serializable]
public class sc_rocket : MonoBehaviour {

	public GameObject explosion;
	public AudioClip soundHit;
	public float timeToBlow;
	public GameObject player;
	public sc_game game_sc;
	private Animator animator;
	public GameObject shockWave;
	// Use this for initialization
	void Start () {
	// Sets the fuse to 2 seconds here, overriding any value set in the inspector.
	timeToBlow = 2;
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit = new RaycastHit();
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		// Looks 50 units ahead, which is half a second of flight at 100 units per second, so the
		// rocket bursts before it reaches the surface.
		if (Physics.Raycast (transform.position, fwd, out hit, 50)) {
			if(hit.transform.tag != "entry"){
				Instantiate(explosion,transform.position,transform.rotation);
				Instantiate(shockWave, transform.position,transform.rotation);
				AudioSource.PlayClipAtPoint(soundHit,transform.position);
				Destroy(this.gameObject);
		}		
		}	
		player = GameObject.Find("player1");		
		// When the timer runs out, the explosion and sound play but no shock wave is spawned,
		// unlike on a hit.
		timeToBlow -= Time.deltaTime;
		transform.Translate(Vector3.forward * Time.deltaTime * 100);
		if(timeToBlow<= 0){
			Instantiate(explosion,transform.position,transform.rotation);
			AudioSource.PlayClipAtPoint(soundHit,transform.position);
			Destroy(this.gameObject);	
		}
	}
	
	void OnTriggerEnter(Collider other) {
		// The vehicle check searches parent objects, so any child collider of a vehicle counts as
		// a hit.
		if(other.tag != "entry")
			if(other.gameObject.GetComponentInParent(typeof(sc_vehicle))){
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).health = 0;
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).death = true;
				((sc_vehicle)other.gameObject.GetComponentInParent(typeof(sc_vehicle))).Death();
				Instantiate(shockWave, transform.position,transform.rotation);
				Instantiate(explosion,transform.position,transform.rotation);
				AudioSource.PlayClipAtPoint(soundHit,transform.position);
				Destroy(this.gameObject);
			}
			else if(other.gameObject.GetComponent(typeof(sc_man))){
				// A man is matched only on the collider's own object, not its parents.
				animator = (Animator)other.gameObject.GetComponent(typeof(Animator));
				Instantiate(shockWave, transform.position,transform.rotation);
				Instantiate(explosion,transform.position,transform.rotation);
				animator.SetInteger("tank",1);
				((sc_man)other.gameObject.GetComponent(typeof(sc_man))).Invoke("InvokeDestroy", 5);
				((sc_bot)other.gameObject.GetComponent(typeof(sc_bot))).enabled = false;	
				((sc_band)other.gameObject.GetComponent(typeof(sc_band))).enabled = false;
				AudioSource.PlayClipAtPoint(soundHit,transform.position);
				Destroy(this.gameObject);
			}
		
	}
}
