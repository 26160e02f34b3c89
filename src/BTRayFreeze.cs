/*
 * Beam that, after dealing its damage, freezes the target for m_duration seconds when the target
 * is a minion.
 */
using UnityEngine;

public class BTRayFreeze : BTRay 
{
	
	public override void ApplyAttack()
	{
		base.ApplyAttack();

		BTMinion minion = m_target as BTMinion;
		if(minion){
			BTAbility abil = BTGameController.Instance.ReuseAbility();
			if(abil !=null){
				abil.Reset_Ability(BTGameController.Instance, m_attacker, BTGameController.Instance.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.FREEZE , 0, 0, m_duration));				
				abil.RunAbility_Direct(minion);
			}
		}
	}
}
