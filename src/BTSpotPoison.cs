/*
 * Applies an instant hit and a poison effect to the target as soon as it is reset, then returns
 * itself to its owner's pool one second later. ResetInfo places the object, calls ApplyAttack, and
 * schedules DestroyDropedArrow2 by name through the controller's timer. No movement or collision
 * check takes place.
 */
using UnityEngine;

public class BTSpotPoison : BTWeapon
{
	public BTSpotPoison()
	{
	}

	public override void	InitInfo(int index, IWeapon trasher)
	{
		base.InitInfo( index, trasher );
	}

	override public void		ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		base.ResetInfo( target, attacker, posStart );
		
		SetBulletPos( posStart );

		ApplyAttack();

		DestroyDropedArrow();
	}

	override public void	ApplyAttack()
	{
		// Direct damage lands on any kind of target; only the poison below needs the target to be
		// a minion.
		m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );

		BTDouble	tAtt = new BTDouble( m_value.m_atkF, m_value.m_atkJ );
		int	dps = 0;
		// dps is (int)(1000/m_duration). A duration of 4 gives 250 and 3 gives 333 after
		// truncation. Zero or a negative duration leaves dps at 0, so the scaled poison values
		// become zero.
		if ( m_duration > 0 )
			dps = (int)(1000f/m_duration);

		tAtt.Multiple( dps );
		tAtt.ShiftUnitDown(1);
		int	tm_atkF, tm_atkJ;
		tAtt.GetIntNum_jiSu( out tm_atkF, out tm_atkJ );

		if ( m_gc != null  &&  m_target != null )
		{
			BTMinion			tMinion = m_target as BTMinion;
			if ( tMinion != null )
			{
				BTAbility			t_ay = m_gc.ReuseAbility();
				if ( t_ay != null )
				{
					t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.POISON, tm_atkF, tm_atkJ, m_duration ) );
					t_ay.RunAbility_Direct( tMinion );
				}
			}
		}
	}

	void		DestroyDropedArrow()
	{
		// The timer finds the method by its name string, so renaming DestroyDropedArrow2 stops the
		// return to the pool.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1f, false, null );
		
	}

	protected void		DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
	}
	
}
