using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A racing car's route, filled by its mission.
/// </summary>
[System.Serializable]
public class sc_racer:MonoBehaviour {
	public sc_mission script_mission;
	public List<Transform> points = new List<Transform>();
}
