/*
 * Empty MonoBehaviour component; its only member, Main, does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class sc_menu : MonoBehaviour
{
	public virtual void Main (){}
}
