/*
 * Single tesla beam whose hit effect is loaded from resources. ResetInfo aims and stretches it at
 * the target's core and deals direct damage. It re-aims each frame until m_delayFinished elapses.
 * An alpha tween then ends by returning the beam to its trasher and hiding the hit.
 */
using UnityEngine;

[RequireComponent( typeof ( AudioSource ) )]
public class BTRayTesla : BTWeapon
{
	BTHit m_hit;
	Vector2 m_posStart;
	public float m_height;
	public float m_delayFinished;

	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );

		GameObject prefab1 = Instantiate(Resources.Load("hit_effect/hit_tesla")) as GameObject;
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
        // This check comes after the damage, so a target killed by this beam gets no hit effect.
        if (m_target != null && m_target.IsAlive())
        {
            Vector2 posTarget = m_target.GetPos_Core();
            m_hit.SetFXPos(posTarget);
            m_hit.gameObject.SetActive(true);
            m_hit.Hit(m_target, true);
        }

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
		m_trasher.TrashRangeWeapon( this );
		m_hit.gameObject.SetActive(false);
	}


	public override void ApplyAttack()
	{
		// Damage needs both a target and an attacker, and it goes through the controller singleton
		// rather than m_gc.
		if(m_target !=null && m_attacker != null){
			BTGameController.Instance.Attack_Direct( m_attacker, m_target,  m_value.m_atkF, m_value.m_atkJ,  m_attacker.IsMagicAtk()  );	
		}

	}

}
