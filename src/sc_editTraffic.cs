/*
 * Builds a waypoint graph for car and pedestrian traffic from an ordered list of road segments,
 * each holding scene objects for car and pedestrian points on its right and left sides. BuildLines
 * fills each point's sc_rb_point or sc_rb_man_point link list with transforms from the
 * neighbouring segments. StoringData then copies every point into the Patches lists under a
 * sequential index, writes that index back onto the point's component, and turns the transform
 * links into lists of indices. BuildLines must therefore run before StoringData, and the
 * components' index and point fields are the state the two methods share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


	[Serializable]
	public class sc_editTraffic : MonoBehaviour
	{
		/// <summary>
		/// Ordered road segments. BuildLines links only segments at positions i-1 and i+1, and
		/// StoringData numbers points in this same order.
		/// </summary>
		public List<ListPoints> Points;

		/// <summary>
		/// Receives the flattened point_car and point_man lists. If it is unset, StoringData looks
		/// it up on the "Game" object.
		/// </summary>
		public sc_patches Patches;

		private Transform startPointForGizmos;

		private Transform endPointForGizmos;

		/// <summary>
		/// Scratch value shared by the loops in StoringData. It holds the index just assigned or
		/// just read and means nothing between calls.
		/// </summary>
		private int index = 0;

		/// <summary>
		/// Scratch component reference, reused by the second pass of StoringData. rb_man below
		/// plays the same part for pedestrian points.
		/// </summary>
		private sc_rb_point rb_car;

		private sc_rb_man_point rb_man;

		/// <summary>
		/// Creates the list up front so that Points.Count and Points.Clear work even before any
		/// segment is added.
		/// </summary>
		public sc_editTraffic()
		{
			Points = new List<ListPoints>();
		}

		/// <summary>
		/// Runs in two passes from the component's context menu. The first pass numbers every
		/// non-null point and the second converts its links to those numbers. Null entries are
		/// skipped, so they take no index.
		/// </summary>
		[ContextMenu("Storing data")]
		public virtual void StoringData()
		{
			if (Patches == null)
			{
				// If no object named "Game" exists, or it lacks sc_patches, this throws and
				// nothing is cleared.
				Patches = (sc_patches)GameObject.Find("Game").GetComponent(typeof(sc_patches));
			}
			// Clearing first means the indices restart at 0 on each run and overwrite any index
			// left on the components from earlier runs.
			Patches.point_car.Clear();
			Patches.point_man.Clear();
			// Within each segment the order is car right, car left, pedestrian right, pedestrian
			// left. With two right and two left car points per segment, segment 0 gets car indices
			// 0–1 (right) and 2–3 (left), and segment 1 starts at 4.
			for (int i = 0; i < Points.Count; i++)
			{
				for (int j = 0; j < Points[i].Car_Points_Right.Count; j++)
				{
					if (Points[i].Car_Points_Right[j] != null)
					{
						ClassPointCar car_point = new ClassPointCar();
						car_point._position = Points[i].Car_Points_Right[j].transform.position;
						Patches.point_car.Add(car_point);
						// Count - 1 is the slot of the point just added, so each entry's stored
						// index equals its position in the list.
						index = Patches.point_car.Count - 1;
						Patches.point_car[index].index = index;
						((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).index = index;
					}
				}
				for (int j = 0; j < Points[i].Car_Points_Left.Count; j++)
				{
					if (Points[i].Car_Points_Left[j] != null)
					{
						ClassPointCar car_point = new ClassPointCar();
						car_point._position = Points[i].Car_Points_Left[j].transform.position;
						Patches.point_car.Add(car_point);
						index = Patches.point_car.Count - 1;
						Patches.point_car[index].index = index;
						((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).index = index;
					}
				}
				for (int j = 0; j < Points[i].Man_Points_Right.Count; j++)
				{
					if (Points[i].Man_Points_Right[j] != null)
					{
						ClassPointMan man_point = new ClassPointMan();
						man_point._position = Points[i].Man_Points_Right[j].transform.position;
						Patches.point_man.Add(man_point);
						index = Patches.point_man.Count - 1;
						Patches.point_man[index].index = index;
						// Every pedestrian point gets the same fixed distance of 3 and create set
						// to true. Neither value comes from the scene object.
						Patches.point_man[index].distance = 3;
						Patches.point_man[index].create = true;
						((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).index = index;
					}
				}
				for (int j = 0; j < Points[i].Man_Points_Left.Count; j++)
				{
					if (Points[i].Man_Points_Left[j] != null)
					{
						ClassPointMan man_point = new ClassPointMan();
						man_point._position = Points[i].Man_Points_Left[j].transform.position;
						Patches.point_man.Add(man_point);
						index = Patches.point_man.Count - 1;
						Patches.point_man[index].index = index;
						Patches.point_man[index].distance = 3;
						Patches.point_man[index].create = true;
						((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).index = index;
					}
				}
			}
			// The links are resolved only after every index is assigned, because a link can target
			// a point in a later segment that the first pass had not yet numbered.
			for (int i = 0; i < Points.Count; i++)
			{
				for (int j = 0; j < Points[i].Car_Points_Right.Count; j++)
				{
					if (Points[i].Car_Points_Right[j] != null)
					{
						rb_car = (sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point));
						index = rb_car.index;
						for (int k = 0; k < rb_car.point.Count; k++)
						{
							if (rb_car.point[k] != null)
							{
								// The linked transform is turned into the index the first pass
								// wrote on its sc_rb_point. Null links are skipped.
								Patches.point_car[index].near_point.Add(((sc_rb_point)rb_car.point[k].GetComponent(typeof(sc_rb_point))).index);
							}
						}
					}
				}
				for (int j = 0; j < Points[i].Car_Points_Left.Count; j++)
				{
					if (Points[i].Car_Points_Left[j] != null)
					{
						rb_car = (sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point));
						index = rb_car.index;
						for (int k = 0; k < rb_car.point.Count; k++)
						{
							if (rb_car.point[k] != null)
							{
								Patches.point_car[index].near_point.Add(((sc_rb_point)rb_car.point[k].GetComponent(typeof(sc_rb_point))).index);
							}
						}
					}
				}
				for (int j = 0; j < Points[i].Man_Points_Right.Count; j++)
				{
					if (Points[i].Man_Points_Right[j] != null)
					{
						rb_man = (sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point));
						index = rb_man.index;
						for (int k = 0; k < rb_man.point.Count; k++)
						{
							if (rb_man.point[k] != null)
							{
								Patches.point_man[index].near_point.Add(((sc_rb_man_point)rb_man.point[k].GetComponent(typeof(sc_rb_man_point))).index);
							}
						}
					}
				}
				for (int j = 0; j < Points[i].Man_Points_Left.Count; j++)
				{
					if (Points[i].Man_Points_Left[j] != null)
					{
						rb_man = (sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point));
						index = rb_man.index;
						for (int k = 0; k < rb_man.point.Count; k++)
						{
							if (rb_man.point[k] != null)
							{
								Patches.point_man[index].near_point.Add(((sc_rb_man_point)rb_man.point[k].GetComponent(typeof(sc_rb_man_point))).index);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Empties only the segment list. Patches and the links already stored on the point
		/// components stay as they are.
		/// </summary>
		[ContextMenu("Clear")]
		public virtual void ClearPoints()
		{
			Points.Clear();
		}

		/// <summary>
		/// Links points between adjacent segments. Car points on the right side link only to
		/// segment i-1, car points on the left side only to segment i+1, and pedestrian points to
		/// both. There are no null checks here, and a neighbour's list is indexed by the same j, so
		/// each neighbour needs at least as many points on that side.
		/// </summary>
		[ContextMenu("Build Lines")]
		public virtual void BuildLines()
		{
			for (int i = 0; i < Points.Count; i++)
			{
				for (int j = 0; j < Points[i].Car_Points_Right.Count; j++)
				{
					// Because the links point back to i-1, the right car points of segment 0 are
					// neither cleared nor linked.
					if (i - 1 >= 0)
					{
						sc_rb_point rb_point = (sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point));
						// Crossing points are not cleared first. An exit point gains a link to the
						// same lane of the previous segment, and a non-exit crossing point keeps
						// whatever links it already has.
						if (rb_point.Crossing)
						{
							if (rb_point.Exit)
							{
								((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Right[j].transform);
							}
						}
						else
						{
							((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Clear();
							if (Points[i].Reverse)
							{
								if (Points[i - 1].Reverse)
								{
									// When both segments are reversed and there are two lanes, the
									// lanes swap: j = 0 links to Left[1] and j = 1 to Left[0].
									// With three or more lanes, every j from 1 up links to
									// Left[0].
									if (Points[i].Car_Points_Right.Count > 1)
									{
										if (j == 0)
										{
											((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Left[1].transform);
										}
										else
										{
											((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Left[0].transform);
										}
									}
									else
									{
										((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Left[j].transform);
									}
								}
								else
								{
									((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Right[j].transform);
								}
							}
							else
							{
								((sc_rb_point)Points[i].Car_Points_Right[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i - 1].Car_Points_Right[j].transform);
							}
						}
					}
				}
				// Pedestrian points are treated for every segment, including the first and the
				// last, since each neighbour link is guarded separately.
				for (int j = 0; j < Points[i].Man_Points_Right.Count; j++)
				{
					sc_rb_man_point rb_man = (sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point));
					// At a crossing, an exit point links forward to segment i+1 and any other
					// crossing point links back to i-1.
					if (rb_man.Crossing)
					{
						if (rb_man.Exit)
						{
							if (i + 1 < Points.Count)
							{
								((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Right[j].transform);
							}
						}
						else if (i - 1 >= 0)
						{
							((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Right[j].transform);
						}
					}
					else
					{
						((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Clear();
						if (i + 1 < Points.Count)
						{
							// As on the left side, the right side switches to the neighbour's left
							// side only when both this segment and the neighbour are reversed.
							if (Points[i].Reverse && Points[i + 1].Reverse)
							{
								((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Left[j].transform);
							}
							else
							{
								((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Right[j].transform);
							}
						}
						// This is the backward link, chosen by the same rule as the forward one
						// above. A middle segment's point ends up with two links: next first, then
						// previous.
						if (i - 1 >= 0)
						{
							if (Points[i].Reverse && Points[i - 1].Reverse)
							{
								((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Left[j].transform);
							}
							else
							{
								((sc_rb_man_point)Points[i].Man_Points_Right[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Right[j].transform);
							}
						}
					}
				}
				for (int j = 0; j < Points[i].Car_Points_Left.Count; j++)
				{
					// Left car lanes link only forward, so the last segment's left car points are
					// skipped and keep their old links.
					if (i + 1 >= Points.Count)
					{
						continue;
					}
					sc_rb_point rb_point = (sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point));
					if (rb_point.Crossing)
					{
						if (rb_point.Exit)
						{
							((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Left[j].transform);
						}
						continue;
					}
					((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Clear();
					if (Points[i].Reverse)
					{
						if (Points[i + 1].Reverse)
						{
							// Mirrors the right side: with two lanes, j = 0 links to the next
							// segment's Right[1] and j = 1 to Right[0].
							if (Points[i].Car_Points_Left.Count > 1)
							{
								if (j == 0)
								{
									((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Right[1].transform);
								}
								else
								{
									((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Right[0].transform);
								}
							}
							else
							{
								((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Right[j].transform);
							}
						}
						else
						{
							((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Left[j].transform);
						}
					}
					else
					{
						((sc_rb_point)Points[i].Car_Points_Left[j].GetComponent(typeof(sc_rb_point))).point.Add(Points[i + 1].Car_Points_Left[j].transform);
					}
				}
				// Mirrors the right-side pedestrian loop, with the sides swapped when a segment
				// and its neighbour are both reversed.
				for (int j = 0; j < Points[i].Man_Points_Left.Count; j++)
				{
					sc_rb_man_point rb_man = (sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point));
					if (rb_man.Crossing)
					{
						if (rb_man.Exit)
						{
							if (i + 1 < Points.Count)
							{
								((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Left[j].transform);
							}
						}
						else if (i - 1 >= 0)
						{
							((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Left[j].transform);
						}
					}
					else
					{
						((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Clear();
						if (i + 1 < Points.Count)
						{
							// The link switches to the neighbour's right side only when this
							// segment and segment i+1 are both reversed. In every other case it
							// stays on the left side.
							if (Points[i].Reverse)
							{
								if (Points[i + 1].Reverse)
								{
									((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Right[j].transform);
								}
								else
								{
									((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Left[j].transform);
								}
							}
							else
							{
								((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i + 1].Man_Points_Left[j].transform);
							}
						}
						if (i - 1 >= 0)
						{
							if (Points[i].Reverse)
							{
								if (Points[i - 1].Reverse)
								{
									((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Right[j].transform);
								}
								else
								{
									((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Left[j].transform);
								}
							}
							else
							{
								((sc_rb_man_point)Points[i].Man_Points_Left[j].GetComponent(typeof(sc_rb_man_point))).point.Add(Points[i - 1].Man_Points_Left[j].transform);
							}
						}
					}
				}
			}
		}

		public virtual void Main()
		{
		}
	}
