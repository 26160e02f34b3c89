/*
 * Heals through a pooled ability. ResetInfo places the weapon at the start point and fires the
 * heal at once. One second later it returns the weapon to its trasher.
 */
using UnityEngine;

public class BTHealAll : BTWeapon 
{
	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );
	}

	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		base.ResetInfo( target, attacker,  posStart );
		SetBulletPos( posStart );
		ApplyAttack();
		DestroyDropedArrow();
	}

	public override void ApplyAttack()
	{
		if(m_gc !=null && m_target != null){
			
			BTMinion minion = m_target as BTMinion;
			// The target must be a minion for anything to happen, but the ability then runs
			// globally rather than on this target alone.
			if(minion != null){
				BTAbility abil = m_gc.ReuseAbility();
				if(abil !=null){
					abil.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.HEAL , m_value.m_atkF, m_value.m_atkJ, m_duration));			
					abil.RunAbility_Global();
				}
			}
		}
	}

	void DestroyDropedArrow()
	{
		// The timer calls DestroyDropedArrow2 by name, so the string and the method name must stay
		// in step.
		BTGameController.Instance.Start_Timer(gameObject, "DestroyDropedArrow2", 1f,false,null);
	}

	protected void DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );		
	}

}
