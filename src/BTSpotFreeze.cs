/*
 * Instant freeze with no damage. ResetInfo places the weapon at the start point and freezes the
 * target for m_duration seconds. It returns the weapon to its trasher after one second.
 */
using UnityEngine;

public class BTSpotFreeze : BTWeapon 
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
			// A target that is not a minion gets no freeze, but the weapon is still returned on
			// schedule.
			if(minion != null){
				BTAbility abil = m_gc.ReuseAbility();
				if(abil !=null){
					abil.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.FREEZE , 0, 0, m_duration));			
					abil.RunAbility_Direct(minion);
				}
			}
		}
	}
	
	void DestroyDropedArrow()
	{
		BTGameController.Instance.Start_Timer(gameObject, "DestroyDropedArrow2", 1f,false,null);		
	}
	
	protected void DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );					
	}
	
	
}
