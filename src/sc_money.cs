/*
 * A pickup that removes itself after 20 seconds, or sooner once the player comes within one unit
 * and collects its money plus a random bonus.
 */
using UnityEngine;

[System.Serializable]
public class sc_money:MonoBehaviour {

	public int money = 100;
	private sc_player player_sc;
	public virtual void  Start (){
		player_sc = (sc_player)GameObject.Find("Game").GetComponent(typeof(sc_player));

		Destroy(gameObject, 20);
	}
	
	public virtual void  Update (){
		float Distance = Vector3.Distance (player_sc.player.position, transform.position);

		if (Distance < 1f) {
			// Integer Range excludes its top, so with money 100, money / 3 is 33 and the player
			// gets 100 to 132.
			player_sc.MoneyAdd (money + Random.Range (0, money / 3));
			Destroy (gameObject);
		}
	}
	
	public virtual void  Main (){
	}
}
