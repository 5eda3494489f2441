/*
 * Calls sc_editTraffic's menu actions on ListPoints segments. Seg builds a segment with n points
 * in each of its two car lanes and two sidewalks, and Editor registers the segments in order.
 * BuildLines then links each segment's points to the next segment's. StoringData copies those
 * links into the Game object's sc_patches as indexed points, and ClearPoints empties the segment
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>sc_editTraffic's context menu items, called as the Unity editor calls them.</summary>
public class TrafficEditorTests
{
	// A ListPoints segment with n waypoints in each of its four lists.
	static ListPoints Seg(int n, bool reverse = false)
	{
		ListPoints s = Scene.Make("seg", Vector3.zero, null, typeof(ListPoints)).GetComponent<ListPoints>();
		s.Reverse = reverse;
		for (int j = 0; j < n; j++)
		{
			s.Car_Points_Right.Add(Scene.Make("cr", Vector3.zero, s.transform, typeof(sc_rb_point)).transform);
			s.Car_Points_Left.Add(Scene.Make("cl", Vector3.zero, s.transform, typeof(sc_rb_point)).transform);
			s.Man_Points_Right.Add(Scene.Make("mr", Vector3.zero, s.transform, typeof(sc_rb_man_point)).transform);
			s.Man_Points_Left.Add(Scene.Make("ml", Vector3.zero, s.transform, typeof(sc_rb_man_point)).transform);
		}
		return s;
	}

	static sc_editTraffic Editor(params ListPoints[] segments)
	{
		sc_editTraffic e = Scene.Make("Traffic", Vector3.zero, null, typeof(sc_editTraffic)).GetComponent<sc_editTraffic>();
		// The segments are linked in list order.
		e.Points.AddRange(segments);
		return e;
	}

	static List<Transform> Car(Transform t) { return t.GetComponent<sc_rb_point>().point; }
	static List<Transform> Man(Transform t) { return t.GetComponent<sc_rb_man_point>().point; }

	[Fact]
	public void BuildLinesThenStoringDataFillsPatchesAndClearEmpties()
	{
		Engine.Reset();
		sc_patches p = Scene.Make("Game", Vector3.zero, null, typeof(sc_patches)).GetComponent<sc_patches>();
		ListPoints a = Seg(1), b = Seg(1);
		sc_editTraffic e = Editor(a, b);
		e.BuildLines();
		// For unreversed segments the right lane runs from b back to a and the left lane from a to
		// b. a's right lane therefore gets no link, and sidewalks link from a to b.
		Assert.Equal(new[] { a.Car_Points_Right[0] }, Car(b.Car_Points_Right[0]));
		Assert.Equal(new[] { b.Car_Points_Left[0] }, Car(a.Car_Points_Left[0]));
		Assert.Empty(Car(a.Car_Points_Right[0]));
		Assert.Equal(new[] { b.Man_Points_Right[0] }, Man(a.Man_Points_Right[0]));

		e.StoringData();
		// Calling StoringData twice still gives 4 points, so the second call replaces the stored
		// data rather than adding to it.
		e.StoringData();
		Assert.Same(p, e.Patches);
		Assert.Equal(4, p.point_car.Count);
		// Indices follow segment order and then lane: a right 0, a left 1, b right 2, b left 3. So
		// 2 links to 0, and 1 links to 3.
		Assert.Equal(new[] { 0 }, p.point_car[2].near_point);
		Assert.Equal(new[] { 3 }, p.point_car[1].near_point);
		Assert.Equal(new[] { 2 }, p.point_man[0].near_point);
		Assert.Equal(3, p.point_man[3].distance);
		Assert.True(p.point_man[3].create);

		e.ClearPoints();
		Assert.Empty(e.Points);
	}

	[Fact]
	public void BuildLinesSwapsLanesAndSidesBetweenReversedSegments()
	{
		Engine.Reset();
		ListPoints a = Seg(2, true), b = Seg(2, true);
		Editor(a, b).BuildLines();
		// Between reversed segments the lanes and sides swap and the point order runs backward.
		// For example, b's right[0] links to a's left[1].
		Assert.Equal(new[] { a.Car_Points_Left[1] }, Car(b.Car_Points_Right[0]));
		Assert.Equal(new[] { a.Car_Points_Left[0] }, Car(b.Car_Points_Right[1]));
		Assert.Equal(new[] { b.Car_Points_Right[1] }, Car(a.Car_Points_Left[0]));
		Assert.Equal(new[] { b.Man_Points_Left[0] }, Man(a.Man_Points_Right[0]));
		Assert.Equal(new[] { b.Man_Points_Right[1] }, Man(a.Man_Points_Left[1]));

		// Into a reversed segment from an unreversed one, each sidewalk keeps to its own side.
		ListPoints c = Seg(1), d = Seg(1, true);
		Editor(c, d).BuildLines();
		// Going into a reversed segment from an unreversed one, c's right sidewalk links only to
		// d's right sidewalk.
		Assert.Same(d.Man_Points_Right[0], Assert.Single(Man(c.Man_Points_Right[0])));
	}
}
