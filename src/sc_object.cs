/*
 * Pickup that spins its visual child and, when a player-controlled sc_man not sitting in a vehicle
 * enters its trigger, grants armor, full health, a weapon or a parachute by its type, then plays a
 * sound and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class sc_object : MonoBehaviour
{
    public object_type type;
    public Transform @object;
    public AudioClip[] sound;
    public int weapon_num;

    public virtual void Start()
    {
        
    }

    public virtual void Update()
    {
        if (@object)
        {
            Vector3 angles = @object.eulerAngles;
            // Turns the model 50 degrees per second around the vertical axis, scaled by frame time
            // so speed does not depend on frame rate.
            angles.y = (@object.eulerAngles.y + 50 * Time.deltaTime);
            @object.eulerAngles = angles;
        }
    }

    public virtual void OnTriggerEnter(Collider _collision)
    {
        if (_collision && _collision.GetComponent<sc_man>() && _collision.GetComponent<sc_man>().player && _collision.GetComponent<sc_man>().doing != "sit_vehicle")
        {
            sc_man _man = _collision.GetComponent<sc_man>();
            if (type == object_type.armor)
                _man.GiveArmor(500);
            else if (type == object_type.health)
                _man.health = _man.max_health;
            else if (type == object_type.weapon)
            {
                _collision.GetComponent<sc_weapon>().WeaponGive(weapon_num,false,0,0);
                _collision.GetComponent<sc_weapon>().WeaponSelectType(weapon_num);
            }
            else if (type == object_type.parachute)
                _man.GiveParachute();
            // Indexes sound by the enum's integer value, so the array needs a clip at each used
            // type's position.
            AudioSource.PlayClipAtPoint(sound[(int)type],transform.position,1);
            Destroy(gameObject);
        }
    }
}
