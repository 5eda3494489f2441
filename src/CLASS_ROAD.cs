using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An open end of a road piece. num 0 sits at the far end (+z, or +x for a crossing's side arms)
/// and num 1 at the near end; road_point runs across the end from left to right (left-down,
/// left-up, right-up, right-down), road_point1 holds the two top edges and road_point2 the two
/// points under them. road_line picks the piece's lane sets and man_point its left and right
/// sidewalk points; near_road and near_socket name the socket it is joined to.
/// </summary>
[System.Serializable]
public class ClassRoadSocket{
	public Transform socket;
	public Transform road;
	public int index;
	public int num;
	public int road_line;
	public List<Transform> road_point = new List<Transform>();
	public List<Transform> road_point1 = new List<Transform>();
	public List<Transform> road_point2 = new List<Transform>();
	public Transform near_road;
	public int near_socket;
	public int[] man_point = new int[2];
}

/// <summary>
/// One placed road or crossing: its pieces, the piece that picks it by distance, and its free ends.
/// </summary>
[System.Serializable]
public class ClassRoadSelect{
	public List<Transform> road = new List<Transform>();
	public Transform road_ob;
	public List<ClassRoadSocket> socket = new List<ClassRoadSocket>();
}

/// <summary>
/// The lanes of one piece (or one arm of a crossing), one lane set per half of the road.
/// </summary>
[System.Serializable]
public class ClassRoadLine{
	public List<ClassRoadMotion> motion = new List<ClassRoadMotion>();
}

/// <summary>
/// A lane set: its lane points from left to right, and direction 1 (runs on) or -1 (runs back).
/// </summary>
[System.Serializable]
public class ClassRoadMotion{
	public List<Transform> point = new List<Transform>();
	public int direction;
}

/// <summary>
/// A material set: material1 by lane layout for the road top, material2 for the sides,
/// material_cross for the top of a crossing.
/// </summary>
[System.Serializable]
public class ClassRoadMaterial{
	public List<Material> material1 = new List<Material>();
	public Material material2;
	public Material material_cross;
}
