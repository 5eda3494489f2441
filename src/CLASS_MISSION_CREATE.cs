/*
 * Plain serializable records for spawning a car, person or object, each pairing a Transform with a
 * point Transform. They have no constructors, so class-typed fields such as sit_car are not
 * created here.
 */
using UnityEngine;

[System.Serializable]
public class ClassCarCreate {
	public bool draw;
	public bool health_bar;
	public bool racer;
	
	public Transform car;
	public Transform point;
	public int health;
	public MisMiniMapIcon minimap_icon;	
}

[System.Serializable]
public class ClassManCreate {
	public bool draw;
	
	public Transform man;
	
	public Transform point;
	public bool player_boss;
	public bool AI;	
	public ClassManSitCar sit_car;
	public ClassManSitCar go_to_car;
	
	public int health;
	
	public MisMiniMapIcon minimap_icon;	
	public MisWeapon weapon;
}

[System.Serializable]
public class ClassObjectCreate {
	public bool draw;
	
	public Transform @object;
	
	public Transform point;
	
	public MisMiniMapIcon minimap_icon;	
}
