/*
 * Drives the shared sparks effect from this car's collisions. Update samples the rigidbody speed.
 * A collision whose root is not tagged "man" starts sparks only when that speed is above
 * SparksSpeed. While a collision lasts, each contact moves and turns the sparks, and any collision
 * ending stops them.
 */
using UnityEngine;
using System;

[System.Serializable]
public class sc_SparksFriction : MonoBehaviour
{
    
    public Collider ColliderCar;
    private Rigidbody CarRigid;
    
    private float speed;
    
    public float SparksSpeed;
    
    private SparksSinglton sparksSingltonCsScript;
    
    public virtual void  Awake (){
        sparksSingltonCsScript = (SparksSinglton)GetComponent("SparksSinglton");
        CarRigid = (Rigidbody)GetComponent(typeof(Rigidbody));
    }
    public virtual void  Update (){
        speed = CarRigid.velocity.magnitude;
    }
    public virtual void  OnCollisionEnter ( Collision other  ){
        // Speed comes from the last Update, and a speed exactly equal to SparksSpeed does not
        // start sparks.
        if(other.transform.root.gameObject.tag != "man" && !(speed <= SparksSpeed))
            SparksSinglton.instance.StartSparks();
    }
    public virtual void  OnCollisionStay ( Collision other  ){
        foreach(ContactPoint contact in other.contacts){
            SparksSinglton.instance.PointSparks(contact.point);
            // Faces the sparks opposite the car's heading; with several contacts, the last one in
            // the loop wins.
            SparksSinglton.instance.DirectionSparks(new Vector3(0,transform.eulerAngles.y - 180,0));
        }
    }
    public virtual void  OnCollisionExit ( Collision other  ){
        SparksSinglton.instance.StopSparks();
    }
    public virtual void  Main (){
    }
}
