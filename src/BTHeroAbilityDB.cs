/*
 * Holds an Inspector-editable array of hero stat rows; TableHeroAbility is serializable, so each
 * row shows its five values there.
 */
using UnityEngine;

public class BTHeroAbilityDB : MonoBehaviour {

	public float a;

	[System.Serializable]
	public class TableHeroAbility{
		public float hp;
		
		public float power;
		
		public float agility;
		
		public float physicResist;
		
		public float magicResist;
	}

	public TableHeroAbility[] DBHeroAbiliy;
}
