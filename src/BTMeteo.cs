/*
 * Drops a meteor onto a target. It starts 400 units above the start point and flies at m_speed
 * toward the target's position taken at launch. On arrival it shows the hit effect, deals area
 * damage with a camera shake and turns transparent at once. It returns to its trasher 2 s later.
 */
using UnityEngine;

[RequireComponent( typeof ( AudioSource ) )]
public class BTMeteo : BTWeapon
{	
	protected Animator m_anim;
	public float m_speed;
	bool _isOverlaped = false;
	public bool m_fixRotate = false;
	BTHit m_hit;
	public float m_radius_multiDamage;
	public GameObject m_hitGO;
	protected Vector2 m_posEnd;


	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );

		GameObject prefab1 = Instantiate(m_hitGO) as GameObject;
		m_hit = prefab1.GetComponent<BTHit>();
		// The hit effect lives under the shared object root, not under this weapon.
		prefab1.transform.SetParent(BTGameController.Instance.m_allObjects.transform);
		prefab1.SetActive(false);
	}

	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		posStart.y += 400;
		SetBulletPos(posStart );

		m_target = target;
		m_attacker = attacker;
		m_posEnd = target.GetPos();
		if( ! m_fixRotate )
		{
			HeadFromTo(posStart, m_posEnd );
		}

		m_isMoving = true;
		_isOverlaped = false;
		iTween.ColorTo(this.gameObject, Color.white, 0);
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
		Vector2 thisPos = GetPos();
		if( ! m_fixRotate )
		{
			HeadFromTo(thisPos, m_posEnd );
		}

		float move_dist = m_speed * Time.deltaTime;

		// After arrival, _isOverlaped holds the meteor at m_posEnd each frame, so the impact runs
		// only once even though m_isMoving stays true.
		if( _isOverlaped )
		{
			SetBulletPos(m_posEnd);
		}
		else if( Formula.LengthDoubleVector2( m_posEnd, thisPos ) < move_dist * move_dist )
		{		
			_isOverlaped = true;
			ToExplosion();
			ApplyAttack();
			DestroyDropedArrow();
		}
		else
		{
			Vector2 dir = m_posEnd - thisPos;
			dir.Normalize();
			Vector2 nextPos = new Vector2( thisPos.x + dir.x * move_dist, thisPos.y + dir.y * move_dist );
			SetBulletPos(nextPos);
		}
	}


	public override void ApplyAttack()
	{
		m_gc.Attack_Broad_object( m_attacker,  m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(),  GetPos(), m_radius_multiDamage, true, false );
		Camera.main.gameObject.SendMessage("ShakeCamera_normal");
	}

	void DestroyDropedArrow()
	{
		iTween.ColorTo(this.gameObject, iTween.Hash("a", 0,"time",0f));
		BTGameController.Instance.Start_Timer(gameObject, "DestroyDropedArrow2", 2,false,null);
	}

	protected void DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
		m_hit.gameObject.SetActive(false);
	}

	protected override void ToExplosion()
	{
		m_hit.gameObject.SetActive(true);
		m_hit.SetBulletPos( m_posEnd );
		m_hit.Hit(m_target, false );
	}

	void Delay_bolt()
	{		
		m_isMoving = false;
		Trash();
	}

}
