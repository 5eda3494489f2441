/*
 * Lets a player on foot start sailing from this trigger zone, but only while TraderHotdogs stands
 * within one unit on x and z of where it was at Start. When such a player enters, they get this
 * zone's CostZone and CorruptCop values and ButtonSail is shown. On leaving, the player's cost is
 * reset to zero and the button is hidden.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ZoneSailing : MonoBehaviour
{
	public  Button ButtonSail;
	public  GameObject TraderHotdogs;
	public  int CostZone;
	
	public  bool CorruptCop;
	
	/// <summary>
	/// Recorded once in Start, so moving the trader back into place reopens the zone.
	/// </summary>
	private Vector3 positionTraderHotdogs;
	private Vector3 plusPositionTraderHotdogs;
	private Vector3 minusPositionTraderHotdogs;
	
	public virtual void  Start (){
		positionTraderHotdogs = TraderHotdogs.transform.position;
	}
	public virtual void  Update (){
	}
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject != TraderHotdogs)
		{
			// These four nested checks form a box around the start position, for example start x
			// 10 accepts 9 to 11. The y axis is ignored.
			if(TraderHotdogs.transform.position.x <= positionTraderHotdogs.x + 1)
			{
				if(TraderHotdogs.transform.position.z <= positionTraderHotdogs.z + 1)
				{
					if(TraderHotdogs.transform.position.x >= positionTraderHotdogs.x - 1)
					{
						if(TraderHotdogs.transform.position.z >= positionTraderHotdogs.z - 1)
						{
							sc_man script_man  = (sc_man)other.GetComponent(typeof(sc_man));
							// Players sitting in a vehicle are refused.
							if(script_man && (script_man.player && (script_man.vehicle == null)))
							{
								script_man.player_sc.CostZone = CostZone;
								script_man.player_sc.CorruptCop = CorruptCop;
								
								if(ButtonSail)
									ButtonSail.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}
	}
	public virtual void  OnTriggerExit ( Collider other  ){
		sc_man script_man  = (sc_man)other.GetComponent(typeof(sc_man));
		if(script_man && script_man.player)
		{
			// Exit skips the vehicle check and leaves CorruptCop as it was set.
			script_man.player_sc.CostZone = 0;
			if(ButtonSail)
				ButtonSail.gameObject.SetActive(false);
		}
	}
	public virtual void  Main (){
	}
}
