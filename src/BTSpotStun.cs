/*
 * Hits the target and stuns it for m_duration when reset, then returns itself to its trasher's
 * pool after a one-second timer. Both the hit and the stun need a minion attacker, and the stun
 * also needs a minion target.
 */
using UnityEngine;

public class BTSpotStun : BTWeapon
{
	public BTSpotStun()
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
		BTMinion	tMinion = m_attacker as BTMinion;
		if ( tMinion != null )
		{
			// Damage lands even on a target that is not a minion; only the stun below is limited
			// to minions.
			m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );
			
			if ( m_gc != null  &&  m_target != null )
			{
				BTMinion		tMinion2 = m_target as BTMinion;
				if ( tMinion2 != null )
				{
					BTAbility			t_ay = m_gc.ReuseAbility();
					if ( t_ay != null )
					{
						t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.STUN, 0, 0, m_duration ) );
						t_ay.RunAbility_Direct( tMinion2 );
					}
				}
			}
		}
	}

	void		DestroyDropedArrow()
	{
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1f, false, null );
		
	}

	protected void		DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
	}
	
}
