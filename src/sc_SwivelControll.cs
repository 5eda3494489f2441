/*
 * Blinks a vehicle's turn-signal lights toward its bot's next waypoint. While _timer is at or
 * below 2.5 seconds, or the bot is missing, disabled or has no next point, every light is off.
 * After that, the signed angle to the waypoint picks a side, whose lights stay lit for about 0.2
 * seconds of _timer1 before both timers reset, giving a short blink every 2.5 seconds.
 */
using UnityEngine;

public class sc_SwivelControll : MonoBehaviour
{
	public sc_vehicle_bot _ai;
	private int _direction;
	public float _timer;
	public float _timer1;

	// Use this for initialization
	void  Awake (){
	
		_ai = (sc_vehicle_bot)GetComponent(typeof(sc_vehicle_bot));
	
	}
	
	// Update is called once per frame
	void  Update (){

		_timer+=Time.deltaTime;

		if (_ai != null && _ai.enabled == true && _timer>2.5f && _ai.next_point != null) 
		{
			
			Vector3 point = _ai.next_point._position;

			// Shifts yaw into -180..180, e.g. 350 becomes -10, before adding it; the sum is
			// brought back into -180..180.
			if(transform.eulerAngles.y<180)
			 	angel = AngleBetweenVector2(point, transform.position)+transform.eulerAngles.y;
			else
				angel = AngleBetweenVector2(point, transform.position)-(360 - transform.eulerAngles.y);
			if(angel>180) angel-=360; else if(angel<-180) angel+=360;

			// Angles within 20 degrees either way keep both sides dark; for example, angel 35
			// gives -1, which lights leftLights.
			if(angel>20)
				_direction = -1;
			else if(angel < -20)
				_direction = 1;
			else
				_direction = 0;


			switch(_direction){
				case 1:
				{
					// Each loop uses rightLights.Length for both arrays, so leftLights must be at
					// least as long.
					for(int a = 0; a<rightLights.Length;a++)
					{
						rightLights[a].SetActive(true);
						leftLights[a].SetActive(false);	
					}
				} break;
				case -1:
				{
					for(int a = 0; a<rightLights.Length;a++)
					{
						rightLights[a].SetActive(false);
						leftLights[a].SetActive(true);	
					}
				} break;
				default:
				{
					for(int a = 0; a<rightLights.Length;a++)
					{
						rightLights[a].SetActive(false);
						leftLights[a].SetActive(false);	
					}
				} break;
			}

			_timer1+= Time.deltaTime;
			if(_timer1>0.2f){
				_timer = 0;
				_timer1 = 0;
			}
		} else {

			for(int a = 0; a<rightLights.Length;a++)
			{
				rightLights[a].SetActive(false);
				leftLights[a].SetActive(false);	
			}
		}
	}
		
	public GameObject[] rightLights;
	public GameObject[] leftLights;

	public float angel;
	/// <summary>
	/// Returns the unsigned 0..180 angle from Vector3.back to vec2 - vec1, made negative when vec2
	/// lies at a smaller x than vec1.
	/// </summary>
	float AngleBetweenVector2(Vector3 vec1, Vector3 vec2){
		
		Vector3 difference = vec2 - vec1;
		float sign = (vec2.x < vec1.x)? -1.0f : 1.0f;
		
	
		return Vector3.Angle(Vector3.back, difference) * sign;
	
	}
}
