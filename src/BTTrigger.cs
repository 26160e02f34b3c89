using UnityEngine;

/// <summary>
/// A notice a minion gets (BTMinion.NotifyTo) and reads in its guard states. SetOn holds one kind
/// for the given seconds of game time; Check reports it until SetOff takes it or the time runs out.
/// A later SetOn replaces the earlier notice.
/// </summary>
public class BTTrigger : MonoBehaviour {

	bool m_isOn;
	Defs.KIND_NOTIFY m_kind;
	float m_endTime;

	public void SetOn(Defs.KIND_NOTIFY kind, float duration) {
		m_kind = kind;
		m_endTime = Time.time + duration;
		m_isOn = true;
	}

	public bool Check(out Defs.KIND_NOTIFY kind) {
		kind = m_kind;
		if (m_isOn && Time.time > m_endTime) {
			m_isOn = false;
		}
		return m_isOn;
	}

	public void SetOff() {
		m_isOn = false;
	}
}
