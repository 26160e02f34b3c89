/*
 * Instant direct hit. ResetInfo places the weapon at the start point and damages the target at
 * once. After one second it returns the weapon to its trasher through a timer that calls
 * DestroyDropedArrow2 by name.
 */
using UnityEngine;

public class BTSpot : BTWeapon 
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
		m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );	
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
