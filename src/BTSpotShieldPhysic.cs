/*
 * Follows the same steps as the magic-shield spot: on reset it applies a physical shield for
 * m_duration to the attacker if that attacker is a minion, then returns itself to its trasher
 * after one second.
 */
using UnityEngine;

public class BTSpotShieldPhysic : BTWeapon
{
	public BTSpotShieldPhysic()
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
		BTMinion			tMinion = m_attacker as BTMinion;
		if ( tMinion != null )
		{
			BTAbility			t_ay = m_gc.ReuseAbility();
			if ( t_ay != null )
			{
				t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.SHIELD_PHYSIC, 0, 0, m_duration ) );
				t_ay.RunAbility_Direct( tMinion );
			}
		}
	}

	void		DestroyDropedArrow()
	{
		// The one-second timer names DestroyDropedArrow2 as a string, so the method name must stay
		// in step with it.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1f, false, null );
		
	}

	protected void		DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
	}
	
}
