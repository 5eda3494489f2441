/*
 * Switches its own GameObject off one second after Start, through a delayed Invoke of
 * ActivateFalse by name.
 */
using UnityEngine;
using System;

[System.Serializable]
public class sc_active_false : MonoBehaviour
{
    public virtual void  Start (){
        Invoke("ActivateFalse",1.0f);
    }
    public virtual void  ActivateFalse (){
        this.gameObject.SetActive(false);
    }
    public virtual void  Main (){
    }
}
