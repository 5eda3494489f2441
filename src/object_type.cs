/*
 * Defines a serializable enum of four members: armor, health, weapon, parachute.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[Serializable]
public enum object_type {
 armor,
 health,
 weapon,
 parachute
}
