/*
 * Declares an empty serializable MonoBehaviour with no fields or methods.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[System.Serializable]
public class sc_doorControlle : MonoBehaviour {
}
