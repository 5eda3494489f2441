/*
 * Shows every entry of objects while a sc_man flagged player stays in this trigger, and hides them
 * when it exits; both handlers skip a sc_man whose doing is "sit_vehicle".
 */
using System;
using UnityEngine;

[System.Serializable]
public class sc_hitarea : MonoBehaviour
{
	public Transform[] objects;
	public virtual void  Start (){}
	public virtual void  Update (){}
	public virtual void  OnTriggerStay ( Collider _collision  ){
		if (_collision && (sc_man)_collision.GetComponent(typeof(sc_man))
			&& (((sc_man)_collision.GetComponent(typeof(sc_man))).player && ((sc_man)_collision.GetComponent(typeof(sc_man))).doing != "sit_vehicle"))
		{
			foreach (Transform ob in objects) {
				if(ob.gameObject.active == false)
					ob.gameObject.SetActive(true);	
			}
		} 
	}
	/// <summary>
	/// An exit while doing is "sit_vehicle" leaves the objects shown, since the same test gates
	/// hiding.
	/// </summary>
	public virtual void  OnTriggerExit ( Collider _collision  ){
		if (_collision && (sc_man)_collision.GetComponent(typeof(sc_man))
			&& (((sc_man)_collision.GetComponent(typeof(sc_man))).player && ((sc_man)_collision.GetComponent(typeof(sc_man))).doing != "sit_vehicle"))
		{
			foreach (Transform ob in objects) {
				if(ob.gameObject.active == true)
					ob.gameObject.SetActive(false);	
			}
		} 
	}
	
	public virtual void Main (){}
}
