using UnityEngine;

/// <summary>
/// A man, the player or a bot: health, team, wanted score, and getting in and out of vehicles.
/// doing is "" on foot, "go_to_vehicle" while walking to a car, "sit_vehicle" inside one and
/// "go_out_vehicle" while leaving it.
/// </summary>
[System.Serializable]
public class sc_man:MonoBehaviour {
	public bool player;
	public bool cop;
	public bool death;
	public bool dellete;
	public bool runing;
	public string doing = "";
	public int health = 100;
	public int max_health = 100;
	public int armor;
	public bool parachute;
	public int team;
	public int invoke_damage;
	public int wanted_score;
	public float speed = 2;
	public float run_speed = 6;
	public Transform vehicle;
	public Transform enemy;
	[HideInInspector]
	public sc_player player_sc;
	
	private Transform go_vehicle;
	private bool go_set_place;
	private int go_place;
	private bool go_engine_start;
	
	public virtual void  Start (){
		player_sc = (sc_player)GameObject.Find("Game").GetComponent(typeof(sc_player));
	}
	
	public virtual void  Update (){
		// Walks to the car given to SitTheVehicle and sits in it on arrival.
		if(doing == "go_to_vehicle" && go_vehicle){
			transform.position = Vector3.MoveTowards(transform.position, go_vehicle.position, Speed() * Time.deltaTime);
			if(Vector3.Distance(transform.position, go_vehicle.position) < 2){
				sc_vehicle car = (sc_vehicle)go_vehicle.GetComponent(typeof(sc_vehicle));
				Transform seat = null;
				if(go_set_place) seat = car.place[go_place];
				else foreach(Transform p in car.place) if(p && p.GetComponentsInChildren<sc_man>().Length == 0){ seat = p; break; }
				if(seat) SitVehicle(go_vehicle, seat, go_engine_start);
				else doing = "";
			}
		}
	}
	
	/// <summary>
	/// Metres a second on foot: run_speed while runing, else speed.
	/// </summary>
	public virtual float Speed (){
		return runing ? run_speed : speed;
	}
	
	public virtual void  GiveArmor ( int _armor  ){
		armor += _armor;
	}
	
	public virtual void  GiveParachute (){
		parachute = true;
	}
	
	public virtual void  InvokeDamage (){
		health -= invoke_damage;
		if(health <= 0) death = true;
	}
	
	public virtual void  InvokeDestroy (){
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Seats him at once on _place; place[0] of the car is the driver's seat.
	/// </summary>
	public virtual void  SitVehicle ( Transform _car, Transform _place, bool _engine_start  ){
		sc_vehicle car = (sc_vehicle)_car.GetComponent(typeof(sc_vehicle));
		vehicle = _car;
		doing = "sit_vehicle";
		transform.parent = _place;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		if(car.place.Length > 0 && car.place[0] == _place) car.driver = transform;
		if(_engine_start) car.EngineStart();
	}
	
	/// <summary>
	/// Sends him walking to _car; he takes seat _place when _set_place, else the first free one.
	/// </summary>
	public virtual void  SitTheVehicle ( Transform _car, bool _set_place, int _place, bool _engine_start  ){
		go_vehicle = _car;
		go_set_place = _set_place;
		go_place = _place;
		go_engine_start = _engine_start;
		doing = "go_to_vehicle";
	}
	
	/// <summary>
	/// Puts him on foot beside the car he sits in.
	/// </summary>
	public virtual void  GoOutVehicle (){
		if(vehicle){
			sc_vehicle car = (sc_vehicle)vehicle.GetComponent(typeof(sc_vehicle));
			if(car.driver == transform) car.driver = null;
			transform.parent = null;
			transform.position = vehicle.position + vehicle.right * -2;
			transform.rotation = Quaternion.Euler(0, vehicle.eulerAngles.y, 0);
		}
		vehicle = null;
		go_vehicle = null;
		doing = "";
	}
	
	/// <summary>
	/// The police hunt him: at least one wanted star.
	/// </summary>
	public virtual void  Danger (){
		if(wanted_score < 100) wanted_score = 100;
	}
	
	/// <summary>
	/// 100 wanted score makes a star.
	/// </summary>
	public virtual void  AddWantedScore ( int _score  ){
		wanted_score += _score;
	}
}
