/*
 * Defines a serializable enum with three members: Front, Back and All.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[Serializable]
public enum JWheelDrive {
 Front,
 Back,
 All
}
