using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapon types a man holds, their ammunition, and the one in his hand.
/// </summary>
[System.Serializable]
public class sc_weapon:MonoBehaviour {
	public List<int> weapon = new List<int>();
	public List<int> ammo = new List<int>();
	public int weapon_select = -1;
	
	/// <summary>
	/// Adds weapon _type with _ammo rounds (at most _ammo_max when that is above 0), and puts it
	/// in his hand when _select.
	/// </summary>
	public virtual void  WeaponGive ( int _type, bool _select, int _ammo, int _ammo_max  ){
		int index = weapon.IndexOf(_type);
		if(index < 0){
			weapon.Add(_type);
			ammo.Add(0);
			index = weapon.Count - 1;
		}
		ammo[index] += _ammo;
		if(_ammo_max > 0 && ammo[index] > _ammo_max) ammo[index] = _ammo_max;
		if(_select) WeaponSelectType(_type);
	}
	
	public virtual void  WeaponSelectType ( int _type  ){
		if(weapon.Contains(_type)) weapon_select = _type;
	}
}
