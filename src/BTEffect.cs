/*
 * A pooled visual and timer for one effect on one target. ResetEffectInfo loads the data, Run
 * plays the animation and registers the effect with the target, and Update moves it along with the
 * target until its duration ends. InitInfo must run once first, because it caches the Animator and
 * creates the value holder that ResetEffectInfo writes into. When an area ability refreshes the
 * effect, Continue_NearEffect restarts its timer.
 */
using UnityEngine;

public class BTEffect : MonoBehaviour {
	BTGameController m_gc;

	int m_idAbility;
	IEffectable m_target;

	Animator m_anim;

	Transform m_transform;

	Defs.TYPE_EFFECT m_type;

	float m_duration;
	WValue m_value;

	float m_elapsedTime;

	bool m_isRunning;

	public BTEffect() {
	}

	public void InitInfo() {
        m_anim = GetComponent<Animator>();
		m_transform = transform;
		m_value = new WValue(0, 0);
	}

	public void ResetEffectInfo(BTGameController gc, int idAbility, IEffectable target, BTEffectData m_effectData) {
		m_gc = gc;
		m_idAbility = idAbility;
		m_target = target;

		m_type = m_effectData.m_typeEffect;

		m_duration = m_effectData.m_duration;
		m_value.m_atkF = m_effectData.m_f;
		m_value.m_atkJ = m_effectData.m_j;

		m_elapsedTime = 0;

		m_transform.position = Vector3.zero;

		// Update stays idle until Run succeeds in applying the effect.
		m_isRunning = false;
	}

	public void Run() {
		string animText = Defs.STR_TYPE_EFFECT[(int)m_type];
		// A target whose GetEffectSize is above zero gets the boss versions of the shield
		// animations.
		if(m_type == Defs.TYPE_EFFECT.SHIELD_PHYSIC && m_target.GetEffectSize() > 0) {
			m_anim.SetTrigger("SHIELD_PHYSIC_BOSS");
        }
        else if (m_type == Defs.TYPE_EFFECT.SHIELD_MAGIC && m_target.GetEffectSize() > 0)
        {
            m_anim.SetTrigger("SHIELD_MAGIC_BOSS");
        }
        else {
			m_anim.SetTrigger(animText);
		}
		// If the target rejects the effect, it goes straight back to the pool.
		bool isSuccess = m_target.ApplyEffect(this);
		if(isSuccess) {
			m_isRunning = true;
			Vector2 pos = m_target.GetPos();
			Vector2 local;
			// Heal, stun, poison, damage and shield visuals sit at the target's core; speed
			// visuals sit above its HP bar.
			if(m_type == Defs.TYPE_EFFECT.HEAL 
            || m_type == Defs.TYPE_EFFECT.STUN 
            || m_type == Defs.TYPE_EFFECT.POISON 
            || m_type == Defs.TYPE_EFFECT.DAMAGE
            || m_type == Defs.TYPE_EFFECT.SHIELD_MAGIC
            || m_type == Defs.TYPE_EFFECT.SHIELD_PHYSIC) {
				local = m_target.GetLocalPos_Core();
			} else if(m_type == Defs.TYPE_EFFECT.SPEED_UP 
            || m_type == Defs.TYPE_EFFECT.SPEED_DOWN) {
				local= m_target.GetLocalPos_HpBar();
				local.y += 50;
			}else {
				local = Vector2.zero;
			}
			m_transform.position = new Vector3(pos.x + local.x, pos.y + local.y, BTZOrderController.GetZOrderForGroundObject(new Vector2(local.x, local.y - 1.0f)));
		} else {
			TrashEffect();
		}
	}

	public void Continue_NearEffect() {
		// Restarting the timer keeps the effect alive while an area ability keeps refreshing it.
		m_elapsedTime = 0;
	}

	public void TrashEffect() {
		m_isRunning = false;
		m_gc.TrashEffect(this);
	}

	void Update() {
		if(!m_isRunning) 
			return;

		m_elapsedTime += Time.deltaTime;
		// On expiry the effect is removed from the target before it returns to the pool; for a
		// dead target it is only returned to the pool.
		if(m_duration <= m_elapsedTime) {
			m_target.DisApplyEffect(this);
			m_gc.TrashEffect(this);
			return;
		}
		if(m_target == null || !m_target.IsAlive()) {
			m_gc.TrashEffect(this);
			return;
        }

		Vector2 pos = m_target.GetPos();
		Vector2 local = Vector2.zero;
		switch(m_type) {
		case Defs.TYPE_EFFECT.HEAL:
        case Defs.TYPE_EFFECT.SHIELD_PHYSIC:
        case Defs.TYPE_EFFECT.SHIELD_MAGIC:
        case Defs.TYPE_EFFECT.STUN:
        case Defs.TYPE_EFFECT.POISON:
        case Defs.TYPE_EFFECT.DAMAGE:
            {
				local = pos + m_target.GetLocalPos_Core();
			}
			break;
        case Defs.TYPE_EFFECT.FREEZE:
            {
                local = pos;
            }
            break;
            case Defs.TYPE_EFFECT.SPEED_UP:
        case Defs.TYPE_EFFECT.SPEED_DOWN:
            {
				local = pos + m_target.GetLocalPos_HpBar();
				local.y += 30;
			}
			break;
		}
		m_transform.position = new Vector3(local.x, local.y, BTZOrderController.GetZOrderForGroundObject(new Vector2(pos.x, pos.y - 1.0f)));
	}

	public Defs.TYPE_EFFECT GetEffectType() {
		return m_type;
	}

	public WValue GetValue() {
		return m_value;
	}

	public int GetIdAbility() {
		return m_idAbility;
	}
}
