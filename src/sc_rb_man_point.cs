using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sidewalk point of the road builder: point holds the sidewalk points a walker goes on to,
/// index is its slot in sc_patches.point_man once written; distance, create and door are copied
/// into that slot.
/// </summary>
[System.Serializable]
public class sc_rb_man_point:MonoBehaviour {
	public List<Transform> point = new List<Transform>();
	public int index;
	public bool Crossing;
	public bool Exit;
	public float distance;
	public bool create;
	public bool door;
}
