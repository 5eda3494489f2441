using UnityEngine;

/// <summary>
/// A traffic light: num is its phase, stepped through phase_count phases every phase_time seconds.
/// </summary>
[System.Serializable]
public class sc_trafic_light:MonoBehaviour {
	public int num;
	public int phase_count = 3;
	public float phase_time = 10;
	
	private float timer;
	
	public virtual void  Update (){
		timer += Time.deltaTime;
		if(timer >= phase_time){
			timer = 0;
			num = (num + 1) % phase_count;
		}
	}
}
