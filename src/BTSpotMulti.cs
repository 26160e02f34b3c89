/*
 * Instant area hit centred on the attacker rather than the target. ResetInfo places the weapon and
 * deals area damage. It returns the weapon to its trasher after one second.
 */
using UnityEngine;

public class BTSpotMulti : BTWeapon 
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

		// An attacker that is not a minion deals no damage, because the centre and radius come
		// from the minion's attack position and m_radiusAttack.
		if(attacker !=null ){		
			Vector2 posAttack = attacker.GetPosAttack();
			m_gc.Attack_Broad_object( m_attacker,  m_value.m_atkF, m_value.m_atkJ, attacker.IsMagicAtk(),  posAttack, radiusAttack, true, false );				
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
