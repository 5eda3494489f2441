using UnityEngine;
using System;

[System.Serializable]
public class sc_boat_point : MonoBehaviour
{
    public Transform[] near_point;//лодка проверяет есть ли около точки машина
    public ClassPointCar point;//передача координат и позиции в class.у объекта точки createpoint

    private sc_patches script_path;
    public virtual void  Start (){
        script_path = (sc_patches)GameObject.Find("Game").GetComponent(typeof(sc_patches));//взятие в переменную скрипта созданных точек
        // The delays keep AddPoint ahead of FindPoint, because FindPoint reads each neighbour's
        // index.
        Invoke("AddPoint",0.005f);//в основном скрипте создается массив где создаются все точки 
        Invoke("FindPoint",0.010f);//поиск соседних точек
    }
    public virtual void  OnDrawGizmos (){
        Gizmos.color = Color.green;
        // A radius 10 sphere marks the point in the scene view.
        Gizmos.DrawWireSphere(transform.position, 10);
    }
    public virtual void  OnDrawGizmosSelected (){
        Gizmos.color = Color.green;
        if(near_point != null && near_point.Length > 0) {
            foreach(Transform near in near_point){
                if(near)
                    Gizmos.DrawLine(near.position,transform.position);

            }
        }
    }
    public virtual void  AddPoint (){
        point._position = transform.position;
        point._rotation = transform.eulerAngles;
        point.boat = true;
        // The index is the list count before adding, so point_car[point.index] is this point.
        point.index  = script_path.point_car.Count;
        script_path.point_car.Add(point);
       
    }
    public virtual void  FindPoint (){
        // Each neighbour must carry sc_boat_point; its index is stored, not the Transform.
        foreach(Transform near in near_point){
            if(near)
                 script_path.point_car[point.index].near_point.Add(((sc_boat_point)near.GetComponent(typeof(sc_boat_point))).point.index);
        }
    }
    public virtual void  Main (){
    }
}
