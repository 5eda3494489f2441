/*
 * Waypoint data: each car or pedestrian point holds a position, its own index and neighbour
 * indices, while sc_patches holds the shared lists that point scripts fill at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClassPointCar{
	
	public bool use  = false;
	/// <summary>
	/// Slot of this point in the list it was added to, so other points' near_point entries can
	/// refer to it.
	/// </summary>
	public int index = 0;
	public Vector3 _position = new Vector3(0, 0, 0);
	public Vector3 _rotation = new Vector3(0, 0, 0);
	/// <summary>
	/// Indices of linked points within the same list.
	/// </summary>
	public List<int> near_point = new List<int>();
	public bool stop  = false;
	public bool boat  = false;
}

[System.Serializable]
public class ClassPointMan{
	
	public bool use  = false;
	public int index = 0;
	public Vector3 _position = new Vector3(0, 0, 0);
	public Vector3 rotation = new Vector3(0, 0, 0);
	public int distance;
	public int doing;
	public bool door  = false;
	public bool create  = false;
	public bool car  = false;
	
	public List<int> near_point = new List<int>();
	public List<int> controll_point = new List<int>();
}

[System.Serializable]
public class sc_patches:MonoBehaviour {
	
	public List<ClassPointCar> point_car = new List<ClassPointCar>();
	public List<ClassPointMan> point_man = new List<ClassPointMan>();
	public List<ClassPointMan> point_man_build = new List<ClassPointMan>();
	/// <summary>
	/// Holds the same objects that were also added to point_car, not copies.
	/// </summary>
	public List<ClassPointCar> point_police = new List<ClassPointCar>();
	
	public virtual void  Main (){}
}
