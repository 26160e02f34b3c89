/*
 * Instant area hit plus stun, both centred on the attacking minion's attack position and using its
 * attack radius. ResetInfo places the weapon and applies both. It returns the weapon to its
 * trasher after one second.
 */
using UnityEngine;

public class BTSpotMultiStun : BTWeapon 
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
		BTMinion attacker = m_attacker as BTMinion;
		// The radius is read only when the attacker is a minion; it is used inside the null check below.
		float radiusAttack = attacker != null ? attacker.m_radiusAttack : 0f;

		if(attacker !=null){			
			Vector2 posAttack = attacker.GetPosAttack();
			m_gc.Attack_Broad_object( m_attacker,  m_value.m_atkF, m_value.m_atkJ, attacker.IsMagicAtk(),  posAttack, radiusAttack, true, false );
			
			// The stun also needs a minion target and a pooled ability, but the damage above goes
			// ahead without them.
			if(m_gc !=null && m_target != null){
				
				BTMinion minion = m_target as BTMinion;
				if(minion != null){
					BTAbility abil = m_gc.ReuseAbility();
					if(abil !=null){
						// The stun length comes from m_duration in the effect data.
						abil.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.STUN , 0, 0, m_duration));			
						abil.RunAbility_Area(minion, false, posAttack, radiusAttack, 0);
					}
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
