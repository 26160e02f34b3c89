/*
 * Bolt that, on reaching a minion target, runs a heal directly on it using the bolt's attack
 * values.
 */
using UnityEngine;

public class BTHealBolt : BTBolt 
{
	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );
	}

	/// <summary>
	/// Heal length in seconds, used instead of m_duration; the default is 3.
	/// </summary>
	public float _healDuration = 3f;

	public override void ApplyAttack()
	{
		if(m_gc !=null && m_target != null){

			BTMinion minion = m_target as BTMinion;
			if(minion != null){
				BTAbility abil = m_gc.ReuseAbility();
				if(abil !=null){
					abil.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.HEAL , m_value.m_atkF, m_value.m_atkJ, _healDuration));			
					abil.RunAbility_Direct(minion);
				}
			}
		}

	}

}
