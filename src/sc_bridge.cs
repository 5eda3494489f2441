/*
 * Raises or lowers a bridge between local height 0 and 15, following a traffic light. State 1 sets
 * raising, state 2 sets lowering, and any other state keeps the last direction. Each frame, Up or
 * Down moves the bridge 2 units per second, snaps it back if it overshoots, and plays the sound
 * while it moves.
 */
using UnityEngine;
using System;

[System.Serializable]
public class sc_bridge : MonoBehaviour
{
    public Transform bridge;
    
    public sc_trafic_light traffic;
    
    public AudioSource sound;
    
    /// <summary>
    /// Kept across frames so that traffic states other than 1 or 2 don't change the direction.
    /// </summary>
    private  bool up;
    
    public virtual void  Start (){
    }
    public virtual void  Update (){
        if(traffic.num == 1)
            up = true;
        
        if(traffic.num == 2)
            up = false;
        
        if(up)
            Up();
        else
            Down();
    }
    public virtual void  Up (){
        if(bridge.localPosition.y >= 15)
        {
            // One frame's step can pass the top, for example 14.99 + 0.04 = 15.03, so the height
            // is set back to exactly 15.
            if(bridge.localPosition.y > 15)
            {
                Vector3 topPosition  = bridge.localPosition;
                topPosition.y = 15;
                bridge.localPosition = topPosition;
            }
        }
        else
        {
            Vector3 raisedPosition  = bridge.localPosition;
            raisedPosition.y += 2 * Time.deltaTime;
            bridge.localPosition = raisedPosition;
            
            // The clip is only started when it is silent, so it doesn't restart every frame;
            // nothing stops it at either end.
            if(!(sound.isPlaying))
                sound.Play();
        }
    }
    public virtual void  Down (){
        if(bridge.localPosition.y <= 0)
        {
            // Same snap as in Up, for a step that goes below 0.
            if(bridge.localPosition.y < 0)
            {
                Vector3 bottomPosition  = bridge.localPosition;
                bottomPosition.y = 0;
                bridge.localPosition = bottomPosition;
            }
        }
        else
        {
            Vector3 loweredPosition  = bridge.localPosition;
            loweredPosition.y -= 2 * Time.deltaTime;
            bridge.localPosition = loweredPosition;
            
            if(!(sound.isPlaying))
                sound.Play();
        }
    }
    public virtual void  Main (){
    }
}
