/*
 * After the base area damage, stuns minions around the landing point for m_duration seconds, using
 * the same radius, when the target is a minion.
 */
using UnityEngine;

public class BTMeteoStun : BTMeteo 
{
	public override void ApplyAttack()
	{
		base.ApplyAttack();

		BTMinion minion = m_target as BTMinion;
		if(minion){
			BTAbility abil = BTGameController.Instance.ReuseAbility();
			if(abil !=null){
                abil.Reset_Ability(BTGameController.Instance, m_attacker, BTGameController.Instance.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.STUN , 0, 0, m_duration));				
                abil.RunAbility_Area(minion, false, m_posEnd, m_radius_multiDamage, m_duration);
			}
		}
	}

}
