/*
 * Holds inspector-assigned arrays of transforms, ClassMan and ClassVehicleDoor entries; Start and
 * Main do nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class sc_info : MonoBehaviour
{
	public Transform[] man_ob;
	public Transform[] car_ob;
	public Transform[] boat_ob;
	public Transform[] car_shop;
	public ClassMan[] man;
	public ClassVehicleDoor[] vehicle_door;

	public virtual void  Start (){}
	public virtual void Main (){}
}
