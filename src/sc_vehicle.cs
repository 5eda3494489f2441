using UnityEngine;

/// <summary>
/// A vehicle: health, engine, seats (place[0] is the driver's), and its wreck.
/// </summary>
[System.Serializable]
public class sc_vehicle:MonoBehaviour {
	public int health = 1000;
	public int invoke_damage;
	public bool death;
	public bool dellete;
	public bool health_bar;
	public bool engine;
	public float throttle;
	public Transform driver;
	public Transform sirena;
	public Transform[] place;
	
	public virtual void  InvokeDamage (){
		health -= invoke_damage;
		if(health <= 0) Death();
	}
	
	/// <summary>
	/// Wrecks it: the engine stops and everyone inside gets out.
	/// </summary>
	public virtual void  Death (){
		death = true;
		health = 0;
		engine = false;
		throttle = 0;
		foreach(sc_man man in GetComponentsInChildren<sc_man>())
			if(man.vehicle == transform) man.GoOutVehicle();
	}
	
	public virtual void  EngineStart (){
		engine = true;
	}
}
