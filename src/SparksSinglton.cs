using UnityEngine;

/// <summary>
/// The one sparks effect of the scene, reached through instance.
/// </summary>
[System.Serializable]
public class SparksSinglton:MonoBehaviour {
	public static SparksSinglton instance;
	public Transform sparks;
	
	public virtual void  Awake (){
		instance = this;
	}
	
	public virtual void  StartSparks (){
		sparks.gameObject.SetActive(true);
	}
	
	public virtual void  StopSparks (){
		sparks.gameObject.SetActive(false);
	}
	
	public virtual void  PointSparks ( Vector3 _point  ){
		sparks.position = _point;
	}
	
	public virtual void  DirectionSparks ( Vector3 _angles  ){
		sparks.eulerAngles = _angles;
	}
}
