/*
 * Starts a global stun ability lasting m_duration the moment it is reset, with no check on the
 * attacker or target type. It then recycles itself after one second through the controller's named
 * timer.
 */
using UnityEngine;

public class BTSpotStunAll : BTWeapon
{
	public BTSpotStunAll()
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
		BTAbility			t_ay = m_gc.ReuseAbility();
		// If no ability can be reused, no stun is applied, but the object is still trashed on
		// schedule.
		if ( t_ay != null )
		{
			t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.STUN, 0, 0, m_duration ) );
			t_ay.RunAbility_Global();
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
