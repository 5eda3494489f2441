using UnityEngine;

/// <summary>
/// Lives on the "Game" object: the player, his money, and the zone he stands in.
/// </summary>
[System.Serializable]
public class sc_player:MonoBehaviour {
	public Transform player;
	public int money = 0;
	public int CostZone;
	public bool CorruptCop;
	
	public virtual void  MoneyAdd ( int _money  ){
		money += _money;
	}
}
