/*
 * Registers a police waypoint in the shared car list on the Game object and links it to its
 * neighbours. AddPoint runs at 0.1 s and FindPoint at 0.2 s, so every point has its index before
 * any neighbour reads it.
 */
using UnityEngine;

[System.Serializable]
public class sc_police_point:MonoBehaviour {
	public Transform[] near_point;
	public ClassPointCar point;
	
	private sc_patches script_path;
	
	public virtual void  Start (){
		script_path = (sc_patches) GameObject.Find("Game").GetComponent(typeof(sc_patches));
		
		Invoke("AddPoint", 0.1f);
		Invoke("FindPoint", 0.2f);
	}
	
	public virtual void  OnDrawGizmos (){
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, 5f);
	}
	
	public virtual void  OnDrawGizmosSelected (){
		Gizmos.color = Color.cyan;
		
		if(near_point != null)if(near_point.Length > 0){
		foreach(Transform i in near_point) if(i) Gizmos.DrawLine(i.position, transform.position);
		}
	}
	
	public virtual void  AddPoint (){
		point._position = transform.position;
		// The count before adding becomes the slot: with 5 points listed, this one gets index 5.
		point.index = script_path.point_car.Count;
		script_path.point_car.Add(point);
	}
	
	public virtual void  FindPoint (){
		// Each neighbour needs an sc_police_point, and its index is read from it.
		foreach(Transform i in near_point) if(i) script_path.point_car[point.index].near_point.Add(((sc_police_point) i.GetComponent(typeof(sc_police_point))).point.index);

		script_path.point_police.Add(script_path.point_car[point.index]);
	}
	
	public virtual void  Main (){}
}
