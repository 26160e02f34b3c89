/*
 * Starts a global magic-shield ability for m_duration as soon as it is reset, without checking the
 * attacker's type. It then returns itself to the trasher's pool after a one-second timer.
 */
using UnityEngine;

public class BTSpotShieldMagicAll : BTWeapon
{
	public BTSpotShieldMagicAll()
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
		// If the controller has no ability to reuse, the shield is skipped silently, while the
		// trash timer still runs.
		if ( t_ay != null )
		{
			t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.SHIELD_MAGIC, 0, 0, m_duration ) );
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
