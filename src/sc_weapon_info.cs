/*
 * Holds a public ClassWeapon array filled in the inspector; its Start and Main do nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class sc_weapon_info : MonoBehaviour
{
    public ClassWeapon[] weapon;
    public virtual void  Start (){}
    public virtual void  Main (){}
}
