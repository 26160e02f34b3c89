/*
 * Runs a zone skill that is centred on its caster and follows it. On reset it plays its sound,
 * shows the zone under the attacker and clears the timers. Each UpdateZone frame moves the zone
 * with the attacker and applies area damage once after _delayAttack. It also fires a pooled
 * BTMageShot at a random offset around the caster every intervalShot seconds, and it ends through
 * ToExplosion after m_duration.
 */
using UnityEngine;

public class BTZoneDeath : BTZoneSkill
{
	public BTZoneDeath()
	{
	}
	
	override public void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		GetComponent<AudioSource>().Play();
		
		m_posTarget = attacker.GetPos();
		
		m_zone.gameObject.SetActive( true );
		m_zone.gameObject.transform.position = new Vector3( m_posTarget.x, m_posTarget.y, BTZOrderController.GetZOrderForUnder( m_posTarget ) );
		
		m_target = target;
		m_attacker = attacker;
		
		m_isMoving = true;
		
		_elapsedTime = 0;
		_isAttacked = false;
	}
	
	public override void	ApplyAttack()
	{
		if ( m_target != null )
		{
			BTMinion			tMinion = m_attacker as BTMinion;
			if ( tMinion != null )
			{
				if ( m_target != null )
				{
					BTAbility			t_ay = m_gc.ReuseAbility();
					if ( t_ay != null )
					{
						t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.DAMAGE, m_value.m_atkF, m_value.m_atkJ, 1 ) );
						// The ability receives m_posTarget, the attacker's position at reset,
						// which is not updated while the zone follows the caster.
						t_ay.RunAbility_Area( tMinion, true, m_posTarget, _radiusZone, m_duration );
					}
				}
			}
		}	
		
	}
	
	override protected void		UpdateZone()
	{
		Vector2			v = m_attacker.GetPos();
		m_zone.gameObject.transform.position = new Vector3( v.x, v.y, BTZOrderController.GetZOrderForUnder( v ) );
		
		_elapsedTime += Time.deltaTime;
		_elapsedShotTime += Time.deltaTime;
		
		if ( !_isAttacked  &&  _elapsedTime > _delayAttack )
		{
			ApplyAttack();
			_isAttacked = true;
		}
		
		// Once m_duration has passed the zone ends, and no shot is fired in that frame.
		if ( _elapsedTime > m_duration )
		{
			ToExplosion();
			m_isMoving = false;
		}
		else if ( _elapsedShotTime > intervalShot )
		{
			BTMageShot		tShot = m_rangePool.ReuseItem();
			if ( tShot != null )
			{
				tShot.gameObject.SetActive(true);
				
				// Random.Range with int bounds excludes the maximum, so offsets run from -80 to 79
				// and from -50 to 49.
				int					x = Random.Range( -80, 80 );
				int					y = Random.Range( -50, 50 );
				tShot.gameObject.transform.localPosition = new Vector2( v.x+x, v.y+y );
				tShot.Shot();
			}
			
			_elapsedShotTime = 0;
		}
	}
}
