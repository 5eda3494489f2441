/*
 * Drives RoadBuilder the way the Unity editor does: public fields are set, a mouse is simulated
 * over the ground, and the builder's public methods are called. Setup builds the scene: a ground
 * box, a scene camera looking straight down, the sc_patches Game object, and a builder whose
 * prefabs are plain inactive objects. Drag is the step every test repeats. It presses at one
 * point, follows the mouse to another and places the road, returning the pieces of the last
 * selection. The tests then read lanes, sockets, links and sidewalk points through small
 * accessors. Later tests also rebuild meshes and the sc_patches network from what was placed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The road builder played as the Unity editor plays it: fields set, mouse over the ground, public calls.</summary>
public class RoadBuilderTests
{
	/// <summary>
	/// Setup fills both fields, and every test calls Setup before using Drag or the accessors.
	/// </summary>
	RoadBuilder rb;
	RoadBuilderObject ob;

	// Ground top at y 2; the scene view camera 100 above it looking down; the builder with plain prefabs.
	void Setup()
	{
		Engine.Reset();
		// The box is 1 thick and centred at y 1.5, so its top face is at y 2. That is the ground
		// height the later position asserts use.
		Scene.Make("Ground", new Vector3(0, 1.5f, 0), null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		// At y 102 the camera is 100 above the ground top, the distance Mouse divides by. Rotated
		// 90 about x, it looks straight down.
		GameObject cam = Scene.Make("Cam", new Vector3(0, 102, 0), null, typeof(Camera));
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera.current = cam.GetComponent<Camera>();
		Scene.Make("Game", Vector3.zero, null, typeof(sc_patches));
		GameObject b = Scene.Make("RoadBuilder", Vector3.zero, null, typeof(RoadBuilder), typeof(RoadBuilderObject));
		// These are the builder's child containers. Later asserts find lights and signs under
		// Detals, and hand-made sidewalk points moving from ManPatches to ManPatchesOld.
		foreach (string n in new[] { "RoadLine", "Detals", "ManPatches", "ManPatchesOld" }) Scene.Make(n, Vector3.zero, b.transform);
		rb = b.GetComponent<RoadBuilder>();
		ob = b.GetComponent<RoadBuilderObject>();
		ob.road_line = new[] { Prefab("road", typeof(sc_rb_roadline), typeof(sc_rb_road)) };
		ob.cross_line = new[] { Prefab("cross", typeof(sc_rb_roadline), typeof(sc_rb_cross)) };
		// The T crossing prefab differs from the cross prefab only by arm_count 3. A crossing
		// drawn while cross_T is set therefore gets three sockets.
		ob.cross_line_T = new[] { Prefab("T", typeof(sc_rb_roadline), typeof(sc_rb_cross)) };
		ob.cross_line_T[0].GetComponent<sc_rb_cross>().arm_count = 3;
		ob.traffic_light = new[] { Prefab("light") };
		// The order of the sign prefabs matters: the T crossing's signs are asserted as two "main"
		// clones and then one "give_way".
		ob.znak = new[] { Prefab("main"), Prefab("give_way") };
		// There is one material set, with two top materials and one side material; the mesh test
		// expects the top material "m1" next to "side".
		ob.material = new[] { new ClassRoadMaterial { material1 = new List<Material> { new Material("m0"), new Material("m1") }, material2 = new Material("side") } };
		// These settings give the placements asserted below. For example, with road_scale 10 a
		// drag of 35 yields three pieces and a drag of 45 yields four, while a drag shorter than
		// 10 places nothing.
		rb.road_scale = 10; rb.road_width = 4; rb.cross_width = 4; rb.motion = 2; rb.motion2 = 2;
		rb.motion_point1 = rb.motion_point2 = rb.motion_point2_1 = rb.motion_point2_2 = 1;
		rb.patch_step = 1; rb.ray_cast = 50; rb.ray_cast_down1 = 100; rb.ray_cast_down2 = 50; rb.road_height = 0.5f;
		rb.man_point_width = 2; rb.cmp_distance = 5;
		rb.create_man_point = rb.find_start_socket = rb.find_near_socket = true;
	}

	static Transform Prefab(string name, params System.Type[] components)
	{
		// Templates are inactive, so only the clones the builder instantiates, named like
		// "light(Clone)", are active.
		GameObject g = new GameObject(name, components);
		g.SetActive(false);
		return g.transform;
	}

	// The mouse over ground point (x, z): the inverse of RoadBuilder.TerrainPosition's ray.
	static void Mouse(float x, float z)
	{
		// tan(30°) is half of the default 60° vertical field of view. At 100 below the camera, the
		// visible half-height is 100·tan and the half-width is that times w/h. Dividing x and z by
		// these gives view coordinates in -1..1, which are then scaled to pixels. z is flipped
		// because GUI mouse y grows downward. For example, (0, 0) maps to x w/2 and y h/2 − 25.
		float tan = (float)System.Math.Tan(System.Math.PI / 6), w = Screen.width, h = Screen.height;
		Event.current.mousePosition = new Vector2((x / 100 / (tan * w / h) + 1) * w / 2, h - (z / 100 / tan + 1) * h / 2 - 25);
	}

	// Press at (x0, z0), drag to (x1, z1) while the scene view updates, then place.
	List<Transform> Drag(string build, float x0, float z0, float x1, float z1)
	{
		// now_build chooses what is drawn ("ROAD" or "CROSS").
		rb.now_build = build;
		// One UpdateScene before CreateRoad aims the press at the start point.
		Mouse(x0, z0); rb.UpdateScene(); rb.CreateRoad();
		// The eight updates let the dragged end follow the mouse to the end point before placing.
		Mouse(x1, z1); for (int i = 0; i < 8; i++) rb.UpdateScene();
		rb.CreateRoadLine(); rb.CreateRoadLine();
		// The result is the last entry of road_select, so a drag that places nothing returns the
		// previous drag's pieces.
		return rb.road_select[rb.road_select.Count - 1].road;
	}

	/// <summary>
	/// The tolerance is 0.01, and the failure message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " " + actual); }
	static sc_rb_roadline L(Transform piece) { return piece.GetComponent<sc_rb_roadline>(); }
	/// <summary>
	/// motion picks the lane (0 and 1 run in opposite directions), line picks the road line within
	/// a crossing, and j picks the point within the lane.
	/// </summary>
	static Transform Lane(Transform piece, int motion, int line = 0, int j = 0) { return L(piece).road_line[line].motion[motion].point[j]; }
	static List<Transform> Links(Transform point) { return point.GetComponent<sc_rb_point>().point; }
	static List<Transform> ManLinks(Transform point) { return point.GetComponent<sc_rb_man_point>().point; }

	[Fact]
	public void RoadDraggedBecomesOneWayLanesSocketsAndSidewalksOnTheGround()
	{
		Setup();
		List<Transform> a = Drag("ROAD", 0, 0, 0, 35);
		Assert.Equal(3, a.Count);
		// A finished placement leaves no road points in progress.
		Assert.Empty(rb.road_point);
		// With the default direction, lane 1 leads forward from a[0] to a[1] and lane 0 leads
		// back, so a[0]'s lane 0 has no link.
		Assert.Equal(new[] { Lane(a[1], 1) }, Links(Lane(a[0], 1)));
		Assert.Equal(new[] { Lane(a[0], 0) }, Links(Lane(a[1], 0)));
		Assert.Empty(Links(Lane(a[0], 0)));
		Assert.Equal(-1, L(a[0]).road_line[0].motion[0].direction);
		Assert.Equal(1, L(a[0]).road_line[0].motion[1].direction);
		Assert.Equal(6, rb.patch.Count);
		// Only the two open ends stay free. Pieces join socket[0] to the next piece's socket[1],
		// so the free ends are a[0].socket[1] and a[2].socket[0].
		Assert.Equal(new[] { L(a[0]).socket[1], L(a[2]).socket[0] }, rb.socket);
		// Joined pieces share their edge points.
		Assert.Equal(L(a[1]).socket[1].road_point[2].position, L(a[0]).socket[0].road_point[2].position);
		// road_point1 is raised by road_height 0.5 above the ground at 2, giving 2.5, while
		// road_point2 stays on the ground.
		Assert.Equal(2.5f, L(a[1]).socket[0].road_point1[0].position.y, 3);
		Assert.Equal(2f, L(a[1]).socket[0].road_point2[1].position.y, 3);
		Assert.Equal(6, rb.patch_man.Count);
		Assert.Contains(L(a[1]).point_man[0], ManLinks(L(a[0]).point_man[0]));

		List<Transform> b = Drag("ROAD", 0, 30, 0, 65);
		Assert.Equal(3, b.Count);
		// With find_start_socket set, the new road starts at a's free end, and its first piece
		// links to a's last piece both ways.
		Near(new Vector3(0, 2.5f, 30), b[0].position);
		Assert.Contains(Lane(b[0], 1), Links(Lane(a[2], 1)));
		Assert.Contains(Lane(a[2], 0), Links(Lane(b[0], 0)));
		Assert.Same(b[0], L(a[2]).socket[0].near_road);
		// The two joined sockets leave the free list; only the outer ends of the combined road
		// remain.
		Assert.Equal(new[] { L(a[0]).socket[1], L(b[2]).socket[0] }, rb.socket);

		// Placed within one road_scale of its start, a road is one point: nothing is placed.
		rb.find_start_socket = false;
		Drag("ROAD", 100, 0, 100, 5);
		// The short drag added no selection and left no points in progress, and building is back
		// to 0.
		Assert.Equal(2, rb.road_select.Count);
		Assert.Empty(rb.road_point);
		Assert.Equal(0, rb.building);

		// A road of two lanes from the end of a road of one: the lane they share is joined.
		rb.motion = 1;
		Transform one = Drag("ROAD", 100, 0, 100, 25)[1];
		rb.motion = 2;
		rb.find_start_socket = true;
		Transform two = Drag("ROAD", 100, 20, 100, 45)[0];
		// The one-lane road's single lane becomes the only link of the two-lane road's lane 0.
		Assert.Same(Lane(one, 0), Assert.Single(Links(Lane(two, 0))));
	}

	[Fact]
	public void CrossingsAtASocketLinkLanesThroughWithLightsOrSigns()
	{
		Setup();
		Transform end = Drag("ROAD", 0, 0, 0, 35)[2];
		rb.create_traffic = true;
		// create_traffic is set, so the crossing gets lights. Near shows the crossing lies on the
		// road's axis at ground height 2, ignoring the mouse's x of 5.
		Transform x = Drag("CROSS", 0, 30, 5, 70)[0];
		Near(new Vector3(0, 2, 42), x.position);
		// The crossing's socket[1] meets the road end's socket[0] at a shared edge point.
		Assert.Equal(L(end).socket[0].road_point[1].position, L(x).socket[1].road_point[1].position);
		Assert.Contains(Lane(x, 1, 1), Links(Lane(end, 1)));
		Assert.Contains(Lane(x, 1, 0), Links(Lane(x, 1, 1)));
		Assert.Contains(Lane(end, 0), Links(Lane(x, 0, 1)));
		Assert.Contains(Lane(x, 0, 3), Links(Lane(x, 0, 2)));
		Assert.DoesNotContain(L(x).socket[1], rb.socket);
		Assert.Contains(L(end).point_man[0], ManLinks(L(x).point_man[2]));
		// There are four traffic entries, all clones of the light prefab, placed under Detals.
		Transform[] lights = x.GetComponent<sc_rb_cross>().traffic;
		Assert.Equal(4, lights.Length);
		Assert.All(lights, t => Assert.Equal("light(Clone)", t.name));
		Assert.All(lights, t => Assert.Same(rb.transform.Find("Detals"), t.parent));

		rb.create_traffic = false;
		rb.cross_T = true;
		// With create_traffic off, the T crossing gets signs instead of lights.
		Transform t3 = Drag("CROSS", 0, 54, 5, 90)[0];
		Assert.Equal(3, L(t3).socket.Count);
		Assert.Contains(Lane(t3, 1, 1), Links(Lane(x, 1, 0)));
		string[] signs = System.Array.ConvertAll(t3.GetComponent<sc_rb_cross>().traffic, t => t.name);
		Assert.Equal(new[] { "main(Clone)", "main(Clone)", "give_way(Clone)" }, signs);
		Assert.Contains(L(t3).point_man[2], ManLinks(L(t3).point_man[0]));
	}

	[Fact]
	public void MeshesRecordedDeformedMaterialledAndCombined()
	{
		Setup();
		Transform m = Prefab("mesh", typeof(sc_rb_road_mesh));
		// A box over a road 4 wide and 10 long: the top in sub-mesh 0, the sides in 1.
		Vector3[] v = new Vector3[8];
		// The eight vertices are ±4 in x, with y −1 or 0, and z 0 for the first four and 10 for
		// the rest. v1, v2, v5 and v6 form the top at y 0.
		for (int i = 0; i < 8; i++) v[i] = new Vector3(i % 4 < 2 ? -4 : 4, i % 4 == 0 || i % 4 == 3 ? -1 : 0, i < 4 ? 0 : 10);
		Mesh box = new Mesh { vertices = v, subMeshCount = 2 };
		box.SetTriangles(new[] { 1, 5, 6, 1, 6, 2 }, 0);
		box.SetTriangles(new[] { 0, 4, 5, 0, 5, 1, 2, 6, 7, 2, 7, 3 }, 1);
		Scene.Make("road", Vector3.zero, m, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().sharedMesh = box;
		ob.road_mesh = new[] { m };
		ob.road = m;
		Transform model = (Transform)Object.Instantiate(ob.road_line[0]);
		model.GetComponent<sc_rb_road>().GetWidth(4, 10);
		m.GetComponent<sc_rb_road_mesh>().road_line = model;
		rb.RecVertices();
		// RecVertices maps the vertices at z 0 to 4–7 and those at z 10 to 0–3.
		Assert.Equal(new[] { 4, 5, 6, 7, 0, 1, 2, 3 }, m.GetComponent<sc_rb_road_mesh>().vertex_point);

		rb.road_width = 6;
		// The built mesh is deformed to the placed road, not to the width of 4 the model was
		// recorded with.
		rb.izgib = 5;
		List<Transform> a = Drag("ROAD", 0, 0, 0, 35);
		rb.CreateRoadMesh();
		// There is one mesh per piece.
		Assert.Equal(3, rb.road_mesh.Count);
		Transform r = L(a[1]).road_mesh.Find("road");
		// Vertex 6 (4, 0, 10) ends up on the piece's socket[0] road_point[2], while the template
		// box itself is left unchanged.
		Assert.Equal(L(a[1]).socket[0].road_point[2].position, r.TransformPoint(r.GetComponent<MeshFilter>().sharedMesh.vertices[6]));
		Assert.Equal(new Vector3(-4, 0, 10), box.vertices[5]);
		Assert.Equal(new[] { "m1", "side" }, System.Array.ConvertAll(r.GetComponent<Renderer>().sharedMaterials, x => x.name));

		// CreateOneMesh combines the meshes per material under RoadMesh/road_mesh, empties
		// road_mesh, and marks each piece one_mesh.
		rb.CreateOneMesh();
		Assert.Empty(rb.road_mesh);
		Transform one = GameObject.Find("RoadMesh").transform.Find("road_mesh");
		Assert.Same(one, L(a[2]).road_mesh);
		Assert.True(L(a[2]).one_mesh);
		Assert.Equal(2, one.childCount);
		foreach (Transform c in one)
		{
			Mesh mesh = c.GetComponent<MeshFilter>().sharedMesh;
			// Each combined mesh has 24 vertices, 8 from each of the 3 pieces. The top holds 3×6 =
			// 18 triangle indices and the sides hold 3×12 = 36.
			Assert.Equal(24, mesh.vertices.Length);
			Assert.Equal(c.GetComponent<Renderer>().material.name == "m1" ? 18 : 36, mesh.triangles.Length);
		}

		// A mesh deleted by hand is left out when meshes are combined again, and the meshes of
		// roads deleted with their meshes kept (the default) are still combined.
		rb.find_start_socket = false;
		Drag("ROAD", 50, 0, 50, 35);
		rb.CreateRoadMesh();
		Object.DestroyImmediate(rb.road_mesh[0].gameObject);
		rb.DeleteRoad();
		rb.CreateOneMesh();
		Assert.Empty(rb.road_mesh);
		Transform two = GameObject.Find("RoadMesh").transform.GetChild(1);
		Assert.Equal(2, two.childCount);
		// Of the second road's three meshes, one was destroyed by hand. Each combined part
		// therefore holds 2×8 = 16 vertices.
		foreach (Transform c in two) Assert.Equal(16, c.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	[Fact]
	public void RecPatchWritesLanesJoinedAcrossTheCrossingAndSidewalks()
	{
		Setup();
		List<Transform> a = Drag("ROAD", 0, 0, 0, 35);
		Transform end = a[2];
		Transform x = Drag("CROSS", 0, 30, 5, 70)[0];
		Transform corner = L(x).point_man[1];
		// The hand point is 3 from the crossing's corner, which is inside cmp_distance 5.
		sc_rb_man_point hand = Scene.Make("hand", corner.position + new Vector3(3, 0, 0), rb.transform.Find("ManPatches"), typeof(sc_rb_man_point)).GetComponent<sc_rb_man_point>();
		// Links to destroyed objects are added, so ConnectManPatch can be seen to drop them.
		for (int i = 0; i < 2; i++)
		{
			GameObject gone = new GameObject("gone");
			hand.point.Add(gone.transform);
			Object.DestroyImmediate(gone);
		}
		rb.ConnectManPatch();
		// Only the corner is left: the dead links are gone and the nearby corner is linked both
		// ways.
		Assert.Equal(new[] { corner }, hand.point);
		Assert.Contains(hand.transform, ManLinks(corner));

		rb.RecPatch();
		sc_patches p = GameObject.Find("Game").GetComponent<sc_patches>();
		Assert.Equal(14, p.point_car.Count);
		int i1 = p.point_car[Lane(end, 1).GetComponent<sc_rb_point>().index].near_point[0];
		Assert.Equal(Lane(x, 1, 1).position, p.point_car[i1]._position);
		Assert.Contains(Lane(x, 1, 0).GetComponent<sc_rb_point>().index, p.point_car[i1].near_point);
		Assert.Equal(11, p.point_man.Count);
		// After recording, the hand point moves to ManPatchesOld, and its link becomes the
		// corner's index.
		Assert.Same(rb.transform.Find("ManPatchesOld"), hand.transform.parent);
		Assert.Equal(new[] { corner.GetComponent<sc_rb_man_point>().index }, p.point_man[hand.index].near_point);

		// A piece deleted by hand leaves its points out, and the others' links still fit.
		Object.DestroyImmediate(a[0].gameObject);
		rb.RecPatch();
		// Removing a[0] drops its two car points and two sidewalk points, yet the renumbered links
		// still resolve.
		Assert.Equal(12, p.point_car.Count);
		i1 = p.point_car[Lane(end, 1).GetComponent<sc_rb_point>().index].near_point[0];
		Assert.Equal(Lane(x, 1, 1).position, p.point_car[i1]._position);
		Assert.Equal(9, p.point_man.Count);
		Assert.Equal(new[] { corner.GetComponent<sc_rb_man_point>().index }, p.point_man[hand.index].near_point);
	}

	[Fact]
	public void SelectFreezeDeleteAndCrossingDetails()
	{
		Setup();
		// motion_point1 2 gives this road two points per lane, and the crossing has one. This is
		// why a crossing lane later has two links into the road.
		rb.motion_point1 = 2;
		List<Transform> a = Drag("ROAD", 0, 0, 0, 35);
		rb.motion_point1 = 1;
		Transform x = Drag("CROSS", 0, 30, 5, 70)[0];
		// UpdateInspector counts one material set and one traffic light prefab.
		rb.UpdateInspector();
		Assert.Equal(1, rb.material_length);
		Assert.Equal(1, rb.traffic_length);
		// The vector moves the crossing by x 1 and z 2, from (0, 2, 42) to (1, 2, 44).
		rb.CrossPosition(new Vector2(1, 2));
		Near(new Vector3(1, 2, 44), x.position);

		rb.select = rb.select_mouse = true;
		// Selection follows road_select order: the mouse over the crossing gives 1, while the road
		// would give 0.
		Mouse(0, 44); rb.UpdateScene();
		Assert.Equal(1, rb.select_num);
		Transform sign = x.GetComponent<sc_rb_cross>().traffic[0];
		// CreateTrafficLight replaces the selected crossing's signs with lights. The old sign is
		// destroyed, so Unity's == reports it as null.
		rb.CreateTrafficLight();
		Assert.True(sign == null);
		Assert.Equal("light(Clone)", x.GetComponent<sc_rb_cross>().traffic[3].name);
		rb.CreateZnak();
		Assert.Equal("give_way(Clone)", x.GetComponent<sc_rb_cross>().traffic[3].name);

		Mouse(0, 0); rb.UpdateScene();
		// CreateRoadLine with a selection freezes it, so moving the mouse back over the crossing
		// keeps the road selected (select_num 0).
		rb.CreateRoadLine();
		Assert.True(rb.select_freez);
		Mouse(0, 44); rb.UpdateScene();
		Assert.Equal(0, rb.select_num);
		Assert.Equal(2, Links(Lane(x, 0, 1)).Count);
		// DeleteRoad removes only the selected road. Its pieces are destroyed, the crossing's
		// socket becomes free again, and the crossing's links into the deleted lanes are dropped.
		rb.DeleteRoad();
		Assert.True(a[0] == null && a[2] == null);
		Assert.Equal(new[] { x }, rb.road);
		Assert.Contains(L(x).socket[1], rb.socket);
		Assert.Empty(Links(Lane(x, 0, 1)));
		rb.RecPatch();
		// Only the crossing's sidewalk points remain to be recorded: 4.
		Assert.Equal(4, GameObject.Find("Game").GetComponent<sc_patches>().point_man.Count);

		rb.select = false;
		// With select off, DeleteRoad removes every road, so no free sockets remain.
		rb.DeleteRoad();
		Assert.True(x == null);
		Assert.Empty(rb.socket);
	}

	[Fact]
	public void SocketsOfTheSameNumMeetMirroredWithTheShorterLaneRepeating()
	{
		Setup();
		rb.motion_point1 = 2;
		List<Transform> a = Drag("ROAD", 0, 0, 0, 25);
		// Both roads start at z 0, so each one's start socket (socket[1]) meets the other's. Their
		// edge points mirror: b's point j equals a's point 3 − j.
		Transform b = Drag("ROAD", 0, 0, 0, -25)[0];
		for (int j = 0; j < 4; j++) Assert.Equal(L(a[0]).socket[1].road_point[3 - j].position, L(b).socket[1].road_point[j].position);
		// Each of the two points in b's lane 0 links to a's lane 1, and the reverse direction is
		// joined the same way.
		for (int j = 0; j < 2; j++) Assert.Contains(Lane(a[0], 1), Links(Lane(b, 0, 0, j)));
		for (int j = 0; j < 2; j++) Assert.Contains(Lane(b, 1), Links(Lane(a[0], 0, 0, j)));
		Assert.Contains(L(a[0]).point_man[1], ManLinks(L(b).point_man[0]));

		// End to end: the second road's end finds the first one's free end ahead.
		rb.find_start_socket = false;
		// c is drawn toward a, so its end socket (socket[0]) finds a[1]'s free end ahead.
		Transform c = Drag("ROAD", 0, 60, 0, 25)[2];
		Assert.Same(a[1], L(c).socket[0].near_road);
		for (int j = 0; j < 2; j++) Assert.Contains(Lane(c, 0, 0, j), Links(Lane(a[1], 1)));
		for (int j = 0; j < 2; j++) Assert.Contains(Lane(a[1], 0, 0, j), Links(Lane(c, 1)));
	}

	[Fact]
	public void APieceWithoutSidewalksJoinsOneWithThem()
	{
		Setup();
		rb.create_man_point = false;
		// d is built without sidewalk points. e is built with them and joins d's socket, and
		// building returns to 0.
		Transform d = Drag("ROAD", 0, 0, 0, 25)[1];
		rb.create_man_point = true;
		List<Transform> e = Drag("ROAD", 0, 20, 0, 45);
		Assert.Equal(0, rb.building);
		Assert.Same(e[0], L(d).socket[0].near_road);
		Assert.Contains(Lane(e[0], 1), Links(Lane(d, 1)));
		Assert.Null(L(d).point_man[0].GetComponent<sc_rb_man_point>());
		// e's sidewalk gets no links to anything under d.
		Assert.Empty(ManLinks(L(e[0]).point_man[0]).FindAll(p => p.parent == d));
	}

	[Fact]
	public void DirectionMinusOneRunsTheLeftLaneOn()
	{
		Setup();
		rb.direction = -1;
		List<Transform> a = Drag("ROAD", 0, 0, 0, 25);
		Transform b = Drag("ROAD", 0, 20, 0, 45)[0];
		// direction −1 makes lane 0 run forward: a[0]'s lane 0 leads to a[1], and lane 1 leads
		// back.
		Assert.Equal(1, L(a[0]).road_line[0].motion[0].direction);
		Assert.Equal(new[] { Lane(a[1], 0) }, Links(Lane(a[0], 0)));
		Assert.Equal(new[] { Lane(a[0], 1) }, Links(Lane(a[1], 1)));
		Assert.Contains(Lane(b, 0), Links(Lane(a[1], 0)));
		Assert.Contains(Lane(a[1], 1), Links(Lane(b, 1)));
	}

	[Fact]
	public void RoadEndJoinsAFreeSocketAheadOnlyWithinTwentyDegrees()
	{
		Setup();
		rb.find_start_socket = false;
		// a is placed first with its start socket free, 3 to the side of b's line.
		Transform a = Drag("ROAD", 3, 50, 3, 85)[0];
		List<Transform> b = Drag("ROAD", 0, 0, 0, 45);
		// b's last piece (b[3], from a drag of 45) joins a ahead, and a's start socket leaves the
		// free list.
		Assert.Same(a, L(b[3]).socket[0].near_road);
		Assert.DoesNotContain(L(a).socket[1], rb.socket);
		Assert.Contains(Lane(a, 1), Links(Lane(b[3], 1)));

		Transform c = Drag("ROAD", 45, 50, 45, 85)[0];
		List<Transform> d = Drag("ROAD", 40, 0, 40, 45);
		// At an x offset of 5 no join is made, and c's start socket stays free.
		Assert.Null(L(d[3]).socket[0].near_road);
		Assert.Contains(L(c).socket[1], rb.socket);
	}
}
