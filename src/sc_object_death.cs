/*
 * Subtracts damage from health and, at zero or below, plays a death sound and swaps the live
 * object for its death object.
 */
using UnityEngine;

[System.Serializable]
public class sc_object_death:MonoBehaviour {

	public int health = 1000;
	public Transform @object;
	public Transform object_death;
	
	public AudioClip sound_death;
	
	public virtual void  Damage ( int _power  ){
		health -= _power;
		
		// Health keeps falling, so each later hit repeats this.
		if(health <= 0){
			if(sound_death) AudioSource.PlayClipAtPoint(sound_death, transform.position, 1f);

			if(@object) @object.gameObject.SetActive(false);

			if(object_death) object_death.gameObject.SetActive(true);
		}
	}
	
	public virtual void  Main (){}
}
