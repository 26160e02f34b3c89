/*
 * Keeps the effects currently on an actor and derives totals from them: heal and damage per
 * second, net speed steps, and counts of shields, stuns and freezes. Init must run once before
 * Reset or any apply call. Every add or removal rebuilds all totals in CalcEffects.
 * CalcPostEffects then lets cleanse effects strip their matching effects from the list and send
 * each one back to the pool. Cleanse effects stay listed until they expire, so they keep removing
 * any matching effect applied while they last.
 */
using System.Collections.Generic;
using UnityEngine;

public class BTEffectApplier {
	protected List<BTEffect> m_effectList;

	/// <summary>
	/// Net speed steps: plus one per SPEED_UP and minus one per SPEED_DOWN that survives cleansing.
	/// </summary>
	protected int m_additional_indexSpeed;

	protected BTDouble m_heal_per_sec;
	protected BTDouble m_damage_per_sec;

	protected int m_shield_Physic;
	protected int m_shield_Magic;

	/// <summary>
	/// Stun and freeze are counts, not flags, so when one of two stuns ends the actor stays
	/// stunned.
	/// </summary>
	protected int m_isState_Stun;
	protected int m_isState_Freeze;

	public BTEffectApplier() {
	}

	public void Init() {
		m_effectList = new List<BTEffect>();
	}

	public void Reset() {
		m_effectList.Clear();

		m_heal_per_sec = new BTDouble(0);
		m_damage_per_sec = new BTDouble(0);

		m_shield_Physic = 0;
		m_shield_Magic = 0;

		m_isState_Stun = 0;
		m_isState_Freeze = 0;
	}

	public void ApplyEffect(BTEffect effect) {
		// Adding an effect that is already listed is ignored and does not recalculate.
		if(!m_effectList.Contains(effect)) {
			m_effectList.Add(effect);

			CalcEffects();
		}
	}

	public void DisApplyEffect(BTEffect effect) {
		BTEffect delEffect = null;
		int cnt = 0;
		foreach(BTEffect aEffect in m_effectList) {
			if(aEffect == effect) {
				delEffect = aEffect;
				cnt++;
			}
		}

		if(delEffect != null) {
			m_effectList.Remove(delEffect);
		}

		// Totals are rebuilt even when the effect was not in the list.
		CalcEffects();
	}

	public BTEffect GetEffectFromId(int idAbility) {
		foreach(BTEffect effect in m_effectList) {
			if(effect.GetIdAbility() == idAbility) {
				return effect;
			}
		}
		return null;
	}

	public bool Is_Healing() {
		if(m_heal_per_sec.IsBigger(new BTDouble(0)))
			return true;
		return false;
	}

	public BTDouble GetHPS() {
		return m_heal_per_sec;
	}

	public bool Is_DamagedEffect() {
		if(m_damage_per_sec.IsBigger(new BTDouble(0)))
			return true;
		return false;
	}

	public BTDouble GetDPS() {
		return m_damage_per_sec;
	}

	public bool Is_Shield_Physic() {
		if(m_shield_Physic > 0) {
			return true;
		}
		return false;
	}

	public bool Is_Shield_Magic() {
		if(m_shield_Magic > 0) {
			return true;
		}
		return false;
	}

	public bool Is_Stun() {
		if(m_isState_Stun > 0) {
			return true;
		}
		return false;
	}

	public bool Is_Freeze() {
		if(m_isState_Freeze > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Every total starts from zero, so the result depends only on the current list.
	/// </summary>
	void CalcEffects() {
		m_heal_per_sec.AssignIntNum(0);
		m_additional_indexSpeed = 0;
		m_isState_Stun = 0;
		m_isState_Freeze = 0;

		m_shield_Physic = 0;
		m_shield_Magic = 0;

		m_damage_per_sec.AssignIntNum(0);

		for(int i=0; i<m_effectList.Count; i++) {
			BTEffect effect = m_effectList[i];
			switch(effect.GetEffectType()) {
			case Defs.TYPE_EFFECT.HEAL:
				{
					WValue num = effect.GetValue();
					// Heal amounts are rebuilt from the two integer parts stored in the effect's
					// value.
					m_heal_per_sec.Add(new BTDouble(num.m_atkF, num.m_atkJ));
				}
				break;
			case Defs.TYPE_EFFECT.SHIELD_PHYSIC:
				{
					m_shield_Physic ++;
				}
				break;
			case Defs.TYPE_EFFECT.SHIELD_MAGIC:
				{
					m_shield_Magic ++;
				}
				break;
			case Defs.TYPE_EFFECT.SPEED_UP:
				{
					m_additional_indexSpeed ++;
				}
				break;
			case Defs.TYPE_EFFECT.SPEED_DOWN:
				{
					m_additional_indexSpeed --;
				}
				break;
			case Defs.TYPE_EFFECT.STUN:
				{
					m_isState_Stun ++;
                }
				break;
			case Defs.TYPE_EFFECT.POISON:
				{
					WValue num = effect.GetValue();
					m_damage_per_sec.Add(new BTDouble(num.m_atkF, num.m_atkJ));
				}
				break;
			// DAMAGE adds into the same per-second total as POISON.
			case Defs.TYPE_EFFECT.DAMAGE:
				{
					WValue num = effect.GetValue();
					m_damage_per_sec.Add(new BTDouble(num.m_atkF, num.m_atkJ));
				}
				break;
			case Defs.TYPE_EFFECT.FREEZE:
				{
					m_isState_Freeze ++;
				}
				break;
			case Defs.TYPE_EFFECT.UNSPEED_DOWN:
			case Defs.TYPE_EFFECT.UNSTUN:
			case Defs.TYPE_EFFECT.UNPOISON:
			case Defs.TYPE_EFFECT.UNFREEZE:
				break;
			default:
				break;
			}
		}

		CalcPostEffects();
	}

	void CalcPostEffects() {
		List<BTEffect> trashEffects = new List<BTEffect>();

		for(int i=0; i<m_effectList.Count; i++) {
			BTEffect effect = m_effectList[i];
			switch(effect.GetEffectType()) {
			// Example: two SPEED_DOWN, one SPEED_UP and one UNSPEED_DOWN give -1 after
			// CalcEffects. Each slow-down found adds one back, so the result is +1 and both
			// slow-downs go back to the pool. The Contains check stops a second UNSPEED_DOWN from
			// counting them again.
			case Defs.TYPE_EFFECT.UNSPEED_DOWN:
				{
					for(int j=0; j<m_effectList.Count; j++) {
						BTEffect aEffect = m_effectList[j];
						if(aEffect.GetEffectType() == Defs.TYPE_EFFECT.SPEED_DOWN && !trashEffects.Contains(aEffect)) {
							trashEffects.Add(aEffect);
							m_additional_indexSpeed ++;
						}
					}
				}
				break;
			case Defs.TYPE_EFFECT.UNSTUN:
				{
					// The count is zeroed because every STUN in the list is about to be removed.
					m_isState_Stun = 0;
					for(int j=0; j<m_effectList.Count; j++) {
						BTEffect aEffect = m_effectList[j];
						if(aEffect.GetEffectType() == Defs.TYPE_EFFECT.STUN) {
							trashEffects.Add(aEffect);
						}
					}
				}
				break;
			case Defs.TYPE_EFFECT.UNPOISON:
				{
					// POISON and DAMAGE share this total, so it is rebuilt from DAMAGE alone.
					m_damage_per_sec = new BTDouble(0);
					for(int j=0; j<m_effectList.Count; j++) {
						BTEffect aEffect = m_effectList[j];
						if(aEffect.GetEffectType() == Defs.TYPE_EFFECT.POISON) {
							trashEffects.Add(aEffect);
						} else if(aEffect.GetEffectType() == Defs.TYPE_EFFECT.DAMAGE) {
							WValue num = aEffect.GetValue();
							m_damage_per_sec.Add(new BTDouble(num.m_atkF, num.m_atkJ));
						}
					}
				}
				break;
			case Defs.TYPE_EFFECT.UNFREEZE:
				{
					m_isState_Freeze = 0;
					for(int j=0; j<m_effectList.Count; j++) {
						BTEffect aEffect = m_effectList[j];
						if(aEffect.GetEffectType() == Defs.TYPE_EFFECT.FREEZE) {
							trashEffects.Add(aEffect);
						}
					}
				}
				break;
			default:
				break;
			}
		}

		// Removal waits until the scan ends, so the loops above never see the list change under
		// them.
		foreach(BTEffect effect in trashEffects) {
			effect.TrashEffect();
			m_effectList.Remove(effect);
		}
	}
}
