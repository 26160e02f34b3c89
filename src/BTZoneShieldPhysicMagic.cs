/*
 * Runs a zone that follows its caster and grants both a physical and a magic shield. Reset shows
 * the zone at the attacker and clears the elapsed time and attack flag. UpdateZone moves the zone
 * with the attacker and applies both shields once after _delayAttack. It spawns pooled shots at
 * random offsets every intervalShot seconds and ends after m_duration.
 */
using UnityEngine;

public class BTZoneShieldPhysicMagic : BTZoneSkill
{
	public BTZoneShieldPhysicMagic()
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

	override public void	ApplyAttack()
	{
		BTMinion				tMinion = m_attacker as BTMinion;

		if ( tMinion != null )
		{
			if ( m_target != null )
			{
				BTMinion				tMinion2 = m_target as BTMinion;
				if ( tMinion2 != null )
				{
					BTAbility			t_ay = m_gc.ReuseAbility();
					if ( t_ay != null )
					{
						t_ay.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.SHIELD_PHYSIC, 0, 0, 1 ) );
						t_ay.RunAbility_Area( tMinion, true, m_posTarget, _radiusZone, m_duration );
					}
					// A second ability is reused for the magic shield. Each ability is checked on
					// its own, so one shield can still apply when only one ability is available.
					BTAbility			t_ayr = m_gc.ReuseAbility();
					if ( t_ayr != null )
					{
						t_ayr.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.SHIELD_MAGIC, 0, 0, 1 ) );
						// Both shields share the centre m_posTarget, the radius _radiusZone and
						// the time m_duration.
						t_ayr.RunAbility_Area( tMinion, true, m_posTarget, _radiusZone, m_duration );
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
		
		// Past m_duration the zone ends through ToExplosion, and the shot branch is skipped in
		// that frame.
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
				
				// The int Random.Range calls exclude the upper bound, so shots land from -80 to 79
				// and from -50 to 49 around the caster.
				int					x = Random.Range( -80, 80 );
				int					y = Random.Range( -50, 50 );
				tShot.gameObject.transform.localPosition = new Vector2( v.x+x, v.y+y );
				tShot.Shot();
			}
			
			_elapsedShotTime = 0;
		}
	}
	
}
