/*
 * Applies area poison carrying the zone's attack values around m_posTarget, with radius
 * _radiusZone, for m_duration. It is anchored on the target, which must be a minion; the caster's
 * type is not checked.
 */
using UnityEngine;

public class BTZonePoison : BTZoneSkill
{
	public BTZonePoison()
	{
	}
	public override void	ApplyAttack()
	{
		if ( m_target != null )
		{
			BTMinion			tMinion = m_target as BTMinion;
			if ( tMinion != null )
			{
				BTAbility			t_ay = m_gc.ReuseAbility();
				if ( t_ay != null )
				{
					t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.POISON, m_value.m_atkF, m_value.m_atkJ, 1 ) );
					t_ay.RunAbility_Area( tMinion, false, m_posTarget, _radiusZone, m_duration );
				}
			}
		}	
		
	}
}
