using UnityEngine;

/// <summary>
/// The prefabs and materials that RoadBuilder places: road_line[0] is the straight piece,
/// cross_line[0] and cross_line_T[0] the crossings, road_mesh the meshes picked by each piece's
/// road_mesh_ob, traffic_light and znak (0: main road, 1: give way) what stands at a crossing,
/// and road the template mesh whose vertices RecVertices records.
/// </summary>
[System.Serializable]
public class RoadBuilderObject:MonoBehaviour {
	public Transform[] road_line;
	public Transform[] cross_line;
	public Transform[] cross_line_T;
	public Transform[] road_mesh;
	public Transform[] traffic_light;
	public Transform[] znak;
	public ClassRoadMaterial[] material;
	public Transform road;
}
