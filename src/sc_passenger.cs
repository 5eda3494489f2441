/*
 * Declares a MonoBehaviour whose Start and Update are empty virtual methods.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[System.Serializable]
public class sc_passenger : MonoBehaviour {
	public virtual void Start () {
	}
	public virtual void Update () {
	}
}
