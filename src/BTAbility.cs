/*
 * Applies one effect to minions in one of three ways: to a single target, to every eligible minion
 * at once, or over and over inside a circle that can track an actor. Reset_Ability must run before
 * any RunAbility_* call. The direct and global variants hand the object back to the game
 * controller right away. The area variant stays active, and Update re-checks its circle every half
 * second until its duration runs out or its followed actor dies. Each hit spawns a pooled BTEffect
 * tagged with this ability's id, which lets later ticks find and refresh it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BTAbility : MonoBehaviour {
	/// <summary>
	/// Seconds between the area re-checks done in Update.
	/// </summary>
	const float TIME_DOT_UPDATE = 0.5f;

	BTGameController m_gc;
	BTBaseActor m_owner;

	Defs.TYPE_ABILIY m_typeAbility;
	int m_idAbility;
	BTEffectData m_effectData;

	/// <summary>
	/// Minions already hit by the current area, so later ticks refresh their existing effect
	/// instead of stacking a new one.
	/// </summary>
	List<BTMinion> m_effectedActors;

	float m_radius;
	float m_duration;
	float m_elapsedTime;

	bool m_isFollow;
	BTBaseActor m_targetFollow;

	Transform m_transfrom;

	float m_dotUpdate_elapsedTime;

	public BTAbility() {
	}

	void Awake() {
		m_effectedActors = new List<BTMinion>();
		m_transfrom = transform;
	}

	public void Reset_Ability(BTGameController gc, BTBaseActor owner, int id, BTEffectData effectData) {
		m_gc = gc;
		m_owner = owner;
		// Type NONE keeps Update idle until RunAbility_Area sets AREA, so a pooled instance does
		// nothing between reuse and launch.
		m_typeAbility = Defs.TYPE_ABILIY.NONE;
		m_idAbility = id;
		m_radius = 0;
		m_duration = 0;
		m_effectData = effectData;
		m_effectedActors.Clear();
		m_duration = 0;
		m_elapsedTime = 0;
		m_isFollow = false;
		m_targetFollow = null;
		m_dotUpdate_elapsedTime = 0;
	}

	public void RunAbility_Direct(BTMinion target) {
		m_typeAbility = Defs.TYPE_ABILIY.TARGET;
		// A target on the wrong side is only logged; the effect is still applied to it.
		if(!IsEffectableActor(target)) {
			Debug.LogError("좋은건 아군에, 나쁜건 적군에 적용해야함. 잘못옴. owner:" + m_owner + " target :" + target);
		}
		RunAbility(target);
		m_gc.TrashAbility(this);
	}

	public void RunAbility_Area(BTBaseActor target, bool isFollow, Vector2 pos, float radius = 0f, float duration = 0f) {
		m_typeAbility = Defs.TYPE_ABILIY.AREA;
		m_isFollow = isFollow;
		m_radius = radius;
		m_duration = duration;
		if(isFollow) {
			m_targetFollow = target;
			m_transfrom.position = target.GetPos();
		} else {
			m_transfrom.position = new Vector3(pos.x, pos.y, 0);
		}

		// This first pass hits every eligible minion overlapping at launch; Update picks up those
		// that enter later.
		List<BTMinion> minions = m_gc.Get_AllAliveMinions();
		for(int i=0; i<minions.Count; i++) {
			BTMinion minion = minions[i];
			if(!IsEffectableActor(minion))
				continue;
			if(Formula.OverlapCircle_inCircle(new Vector2(m_transfrom.position.x, m_transfrom.position.y), m_radius, minion.GetPos(), minion.m_radiusSelf)) {
				RunAbility(minion);
				m_effectedActors.Add(minion);
			}
		}
	}

	public void RunAbility_Global() {
		m_typeAbility = Defs.TYPE_ABILIY.GLOBAL;
		List<BTMinion> minions = m_gc.Get_AllAliveMinions();
		for(int i=0; i<minions.Count; i++) {
			BTMinion minion = minions[i];
			if(!IsEffectableActor(minion))
				continue;
			RunAbility(minion);
		}
		m_gc.TrashAbility(this);
	}

	void Update() {
		if(m_typeAbility != Defs.TYPE_ABILIY.AREA)
			return;

		m_elapsedTime += Time.deltaTime;
		// A duration of 0, the default, ends the area on its first frame, so only the launch pass
		// takes effect.
		if(m_duration <= m_elapsedTime) {
			m_gc.TrashAbility(this);
			return;
		}
		if(m_isFollow && !m_targetFollow.IsAlive()) {
			m_gc.TrashAbility(this);
			return;
		}
		if(m_isFollow && m_targetFollow.IsAlive()) {
			m_transfrom.position = m_targetFollow.GetPos();
		}

		m_dotUpdate_elapsedTime += Time.deltaTime;
		if(m_dotUpdate_elapsedTime < TIME_DOT_UPDATE)
			return;
		// Resetting to zero rather than subtracting drops the leftover time, so scans are at least
		// 0.5 seconds apart.
		m_dotUpdate_elapsedTime = 0;

		List<BTMinion> minions = m_gc.Get_AllAliveMinions();
		for(int i=0; i<minions.Count; i++) {
			BTMinion minion = minions[i];
			if(!IsEffectableActor(minion))
				continue;
			if(Formula.OverlapOval_inCircle(new Vector2(m_transfrom.position.x, m_transfrom.position.y), m_radius, minion.GetPos(), minion.m_radiusSelf)) {
				// If the minion no longer holds an effect with this ability id, because it expired
				// or was cleansed, the minion is dropped from the list and gets a fresh effect on
				// the next scan. Otherwise its timer is reset, so the effect lasts as long as the
				// minion stays inside.
				if(m_effectedActors.Contains(minion)) {
					BTEffect effect = minion.GetEffectFromId(m_idAbility);
					if(effect == null) {
						m_effectedActors.Remove(minion);
					} else {
						effect.Continue_NearEffect();
					}
				} else {
					RunAbility(minion);
					m_effectedActors.Add(minion);
				}
			}
		}
	}

	/// <summary>
	/// Beneficial types are heal, both shields, speed-up and the four cleanses; every other type
	/// counts as harmful.
	/// </summary>
	bool IsGoodAbility() {
		if(m_effectData.m_typeEffect == Defs.TYPE_EFFECT.HEAL
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.SHIELD_PHYSIC
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.SHIELD_MAGIC
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.SPEED_UP
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.UNSPEED_DOWN
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.UNSTUN
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.UNPOISON
		|| m_effectData.m_typeEffect == Defs.TYPE_EFFECT.UNFREEZE) {
			return true;
		}
		return false;
	}

	void RunAbility(BTMinion target) {
		if(target.IsAlive()) {
			// ReuseEffect may return null, and then this hit is skipped without notice.
			BTEffect effect = m_gc.ReuseEffect();
			if(effect != null) {
				effect.ResetEffectInfo(m_gc, m_idAbility, target, m_effectData);
				effect.Run();
			}
		}
	}

	/// <summary>
	/// Harmful abilities affect only enemies of the owner, and beneficial ones affect only minions
	/// that are not its enemies.
	/// </summary>
	bool IsEffectableActor(BTMinion target) {
		if(m_gc.IsEnemy(m_owner, target)) {
			if(!IsGoodAbility())
				return true;
		} else if(IsGoodAbility()) {
			return true;
		}
		return false;
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(m_transfrom.position, m_radius);
	}
}
