/*
 * Stores a flag and four Transform lists on a MonoBehaviour for editing in the Unity inspector,
 * with no methods using them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ListPoints : MonoBehaviour
{
	/// <summary>
	/// Defaults to false; nothing in this class reads it.
	/// </summary>
	public bool Reverse = false;
	/// <summary>
	/// Each list starts empty, not null, so it can be iterated without a null check.
	/// </summary>
	public List<Transform> Car_Points_Left = new List<Transform>();
	public List<Transform> Car_Points_Right = new List<Transform>();
	public List<Transform> Man_Points_Left = new List<Transform>();
	public List<Transform> Man_Points_Right = new List<Transform>();
}
