using UnityEngine;

/// <summary>
/// Car AI. While enabled and not wrecked it drives: to target_pos when go_to_target, through its
/// sc_racer's points after SimpleRacer, otherwise along the Game's point_car graph.
/// </summary>
[System.Serializable]
public class sc_vehicle_bot:MonoBehaviour {
	[System.NonSerialized]
	public ClassPointCar next_point;
	public bool go_to_target;
	public bool stop_on_target;
	public Vector3 target_pos;
	public float speed = 10;
	/// <summary>
	/// Degrees a second it steers by, so a turn takes a while, as with a real car.
	/// </summary>
	public float turn_speed = 45;
	public bool racer;
	public int racer_point;
	
	private sc_patches script_path;
	private sc_vehicle vehicle;
	
	public virtual void  Start (){
		script_path = (sc_patches)GameObject.Find("Game").GetComponent(typeof(sc_patches));
		vehicle = (sc_vehicle)GetComponent(typeof(sc_vehicle));
	}
	
	/// <summary>
	/// Drives through the points of its sc_racer in order.
	/// </summary>
	public virtual void  SimpleRacer (){
		racer = true;
		racer_point = 0;
	}
	
	public virtual void  Update (){
		if(vehicle && vehicle.death) return;
		if(go_to_target){
			// Without stop_on_target it goes back to the traffic on arrival.
			if(Drive(target_pos) && !stop_on_target) go_to_target = false;
		}
		else if(racer){
			sc_racer route = (sc_racer)GetComponent(typeof(sc_racer));
			if(route && racer_point < route.points.Count && Drive(route.points[racer_point].position)) racer_point++;
		}
		else if(script_path && script_path.point_car.Count > 0){
			if(next_point == null) next_point = Nearest();
			if(Drive(next_point._position) && next_point.near_point.Count > 0)
				next_point = script_path.point_car[next_point.near_point[Random.Range(0, next_point.near_point.Count)]];
		}
	}
	
	/// <summary>
	/// Moves towards _target, steering round to face it; true once there.
	/// </summary>
	public virtual bool Drive ( Vector3 _target  ){
		Vector3 way = _target - transform.position;
		way.y = 0;
		if(way.magnitude < 1) return true;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(way), turn_speed * Time.deltaTime);
		transform.position = Vector3.MoveTowards(transform.position, _target, speed * Time.deltaTime);
		return false;
	}
	
	public virtual ClassPointCar Nearest (){
		ClassPointCar best = script_path.point_car[0];
		foreach(ClassPointCar p in script_path.point_car)
			if(Vector3.Distance(p._position, transform.position) < Vector3.Distance(best._position, transform.position)) best = p;
		return best;
	}
}
