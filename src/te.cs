/*
 * A serializable Unity component that holds one public flag, perdew.
 */
using UnityEngine;

[System.Serializable]
public class te:MonoBehaviour {
	public bool perdew;
}
