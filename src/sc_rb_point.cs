using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A lane point of the road builder: point holds the lane points a car goes on to from here,
/// index is its slot in sc_patches.point_car once written.
/// </summary>
[System.Serializable]
public class sc_rb_point:MonoBehaviour {
	public List<Transform> point = new List<Transform>();
	public int index;
	public bool Crossing;
	public bool Exit;
}
