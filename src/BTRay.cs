/*
 * Instant beam. ResetInfo aims and stretches the sprite from the start point to the target's core,
 * deals direct damage at once and shows a hit effect that follows the target. Until
 * m_delayFinished elapses, Update re-aims the beam at the moving target each frame. A 0.1 s alpha
 * tween then ends in TrashRangeWeapon, which hides the hit and returns the beam.
 */
using UnityEngine;

[RequireComponent( typeof ( AudioSource ) )]
public class BTRay : BTWeapon
{
	BTHit m_hit;
	Vector2 m_posStart;
	public float m_height;
	public float m_delayFinished;
	public GameObject m_hitGO;

	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );

		GameObject prefab1 = Instantiate(m_hitGO) as GameObject;
		m_hit = prefab1.GetComponent<BTHit>();
		prefab1.transform.SetParent(BTGameController.Instance.m_allObjects.transform);
		prefab1.SetActive(false);
	}

	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		SetBulletPos(posStart );

		m_target = target;
		m_attacker = attacker;
		m_posStart = posStart;

		Vector2 posEnd = target.GetPos_Core();
		HeadFromTo(posStart, posEnd );
		LinkFromTo( m_height,  m_posStart, posEnd );

		m_isMoving = true;

		ApplyAttack();

		m_hit.gameObject.SetActive(true);
		m_hit.SetFXPos( posEnd );
		m_hit.Hit(m_target, true );

		// The timer calls delayFinished by name, so renaming either one breaks the cleanup.
		m_gc.Start_Timer(gameObject, "delayFinished", m_delayFinished, false, null);
	}

	protected override void Update ()
	{
		if( m_isMoving )
		{
			ToMove();
		}
	}

	void ToMove()
	{
		Vector2 posEnd = m_target.GetPos_Core();
		HeadFromTo(m_posStart, posEnd );
		LinkFromTo( m_height,  m_posStart, posEnd );
	}

	void delayFinished()
	{
		m_isMoving = false;
		iTween.ColorTo(this.gameObject, iTween.Hash("a", 1, "time", 0.1f, "onComplete", "TrashRangeWeapon", "oncompletetarget", gameObject));
	}


	void TrashRangeWeapon()
	{
		m_hit.gameObject.SetActive(false);
		m_trasher.TrashRangeWeapon( this );
	}


	public override void ApplyAttack()
	{
		if(m_gc !=null && m_target != null){
			m_gc.Attack_Direct( m_attacker, m_target,  m_value.m_atkF, m_value.m_atkJ,  m_attacker.IsMagicAtk()  );	
		}

	}

}
