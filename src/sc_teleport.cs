/*
 * Trigger zone that, when a player-controlled sc_man not in a vehicle enters, moves it to a target
 * point and switches one object on and one off.
 */
using UnityEngine;

[System.Serializable]
public class sc_teleport : MonoBehaviour
{
    public Transform point;
    public Transform object_activate;
    public Transform object_deactivate;

    public virtual void OnTriggerEnter(Collider _collision)
    {
        if (_collision && _collision.GetComponent<sc_man>() && _collision.GetComponent<sc_man>().player && _collision.GetComponent<sc_man>().doing != "sit_vehicle")
        {
            // Each step is optional: unset references are skipped, so the zone can toggle objects
            // without moving anyone.
            if (point)
            {
                _collision.transform.position = point.position;
                _collision.transform.eulerAngles = point.eulerAngles;
            }
            if (object_activate)
                object_activate.gameObject.SetActive(true);
            if (object_deactivate)
                object_deactivate.gameObject.SetActive(false);
        }
    }
}
