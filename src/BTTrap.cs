/*
 * Runs a hidden trap actor that waits until an enemy minion is detected, then shows itself, shakes
 * and explodes with area damage. InitTrapInfo must run first, because it sets the controller,
 * stats and hit effect that Update and Explosion use. MakeDie then schedules Explosion through the
 * controller's timer 0.6 seconds later, to match the shake length.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTTrap : BTBaseActor 
{
	private BTHit m_hit;
	public float m_radius_multiDamage;

	protected Animator m_anim;

	public AudioClip m_sound_destroy;

	void Awake()
	{
		m_anim = GetComponent<Animator>();
	}
	public void InitTrapInfo(BTGameController gc, Defs.BTALLY_TYPE allyIndex)
	{
		m_gc = gc;
		m_allyIndex = allyIndex;

		InitActorInfo();

		// Both maximum and current HP are set to 50, so a trap starts at full health.
		m_hp.AssignIntNum(50);
		m_currentHp.AssignIntNum(50);

		Get_CurrentAtkFJ(out m_atkF, out m_atkJ);

		ResetInfo();


		// Initialized hit.
		GameObject resHit = Instantiate(Resources.Load("hit_effect/hit_cannon_4")) as GameObject;
		resHit.transform.SetParent(transform);
		m_hit = resHit.GetComponent<BTHit>();
		resHit.SetActive(false);
		iTween.ColorTo(gameObject, Color.clear, 0f);

		SetCloaking(true);
	}

	protected override void Update()
	{
		if (IsAlive())
		{
			BTBaseActor targetEnemy;
			// Polled every frame while the trap is alive. The detected enemy is not used here; any
			// detection sets off the trap.
			bool detected = m_gc.DetectEnemyMinion(this, out targetEnemy);
			if (detected)
			{
				MakeDie();
			}
		}
	}
	void MakeDie()
	{
		GetComponent<AudioSource>().PlayOneShot(m_sound_destroy);

		SetUnderPos(GetPos());

		SetCloaking(false);
		iTween.ColorTo(gameObject, Color.white, 0f);
		iTween.ShakeRotation(gameObject, iTween.Hash("time", 0.6f, "z",10f));

		// Make destroy trap.
		RealDie(2f);

		// Explosion
		m_gc.Start_Timer(gameObject, "Explosion", 0.6f, false);
	}
	void Explosion()
	{
		// The trap is hidden again at the moment of the blast, so only the hit effect is left
		// visible.
		iTween.ColorTo(gameObject, Color.clear, 0f);
		m_hit.SetBulletPos(GetPos());
		m_hit.gameObject.SetActive(true);
		m_hit.Hit(m_target, false);

		ApplyAttack();
	}
	public void ApplyAttack()
	{
		// Damage centres on the trap's own position, with m_radius_multiDamage as the radius. The
		// main camera gets a weak shake through SendMessage, which needs a receiver for
		// ShakeCamera_weak on that camera object.
		m_gc.Attack_Broad_object(this, m_atkF, m_atkJ, false, GetPos(), m_radius_multiDamage, true, false);
		Camera.main.gameObject.SendMessage("ShakeCamera_weak");
	}
}
