/*
 * Freezes minions in an area around m_posTarget for m_duration. It uses the caster minion's attack
 * radius instead of the zone radius and acts only when both caster and target are minions.
 */
using UnityEngine;

public class BTZoneFreeze : BTZoneSkill
{
	public BTZoneFreeze()
	{
	}

	public override void	ApplyAttack()
	{
		BTMinion		tMinion = m_attacker as BTMinion;
		// Reads the radius only when the caster is a minion.
		float			rr = tMinion != null ? tMinion.m_radiusAttack : 0f;
		
		if ( tMinion != null )
		{
			if ( m_target != null )
			{
				BTMinion				tMinion2 = m_target as BTMinion;
				if ( tMinion2 != null )
				{
					BTAbility				t_ay = m_gc.ReuseAbility();
					if ( t_ay != null )
					{
						t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.FREEZE, 0, 0, 1 ) );
						// The target minion is passed with false here, whereas the shield zones
						// pass the caster with true.
						t_ay.RunAbility_Area( tMinion2, false, m_posTarget, rr, m_duration );
					}
				}
			}
		}	
		
	}
}
