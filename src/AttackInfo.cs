/*
 * Describes one attack as a Defs.TYPE_ATTACK kind plus three floats for value, duration and
 * interval. Each constructor has a matching ResetInfo overload that overwrites the same four
 * fields, so an existing instance can be refilled instead of a new one allocated.
 */
using UnityEngine;

public class AttackInfo {
	public Defs.TYPE_ATTACK m_type;

	public float m_value;
	public float m_duration;
	public float m_interval;
    
	public AttackInfo() {
	}

	public AttackInfo(Defs.TYPE_ATTACK ta, float v, float dur, float interval) {
		m_type = ta;
		
		m_value = v;
		m_duration = dur;
		m_interval = interval;
	}

	/// <summary>
	/// All four fields are an enum or floats, so after the copy, changing either object does not
	/// affect the other.
	/// </summary>
	public AttackInfo(AttackInfo atkInfo) {
		m_type = atkInfo.m_type;

		m_value = atkInfo.m_value;
		m_duration = atkInfo.m_duration;
		m_interval = atkInfo.m_interval;
	}

	public void ResetInfo(Defs.TYPE_ATTACK ta, float v, float dur, float interval) {
		m_type = ta;
		
		m_value = v;
		m_duration = dur;
		m_interval = interval;
	}

	public void ResetInfo(AttackInfo atkInfo) {
		m_type = atkInfo.m_type;

		m_value = atkInfo.m_value;
		m_duration = atkInfo.m_duration;
		m_interval = atkInfo.m_interval;
	}
}
