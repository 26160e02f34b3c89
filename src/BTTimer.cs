/*
 * Countdown that calls a named method on a target GameObject through Unity's SendMessage once its
 * accumulated time reaches the duration. ResetTimer must run before UpdateTimer, which is fed each
 * frame's delta. A one-shot timer then sets _isDone, while a repeating one restarts from zero. The
 * controller passed to the constructor is kept only to hand the timer back through TrashTimer.
 */
using UnityEngine;

public class BTTimer {
    private BTTimerController m_tc;

    private float m_duration;
    private float m_elapsedTime;

    public GameObject m_target;
    public string m_doneFunc;

    private bool m_isRepeat;

    private bool m_hasObj;
    public object m_obj;

    private bool _isPause = false;
    public bool _isDone = false;

	public BTTimer(BTTimerController tc) {
		m_tc = tc;
	}

	/// <summary>
	/// Sets every per-use field, including the pause and done flags, so a recycled timer keeps
	/// nothing from its previous run; a null obj selects the argument-free SendMessage call.
	/// </summary>
	public void ResetTimer(GameObject target, string doneFunc, float dur, bool isRepeat, object obj) {
		m_target = target;
        
        _isPause = false;
        _isDone = false;

		m_doneFunc = doneFunc;
		m_duration = dur;	// 지속시간
		m_isRepeat = isRepeat;
		m_elapsedTime = 0;	// 경과된 시간

        if(obj != null) {
            m_obj = obj;
            m_hasObj = true;
        }
        else {
            m_obj = null;
            m_hasObj = false;
        }
	}

    /// <summary>
    /// Only ResetTimer clears this flag, so a paused timer stays frozen until it is reset.
    /// </summary>
    public void Pause() {
        _isPause = true;
    }

	public void UpdateTimer(float dt) {
        if(_isPause) {
            return;
        }

		// With a duration of 0 the message fires on the first update. For a repeating 1.0 timer
		// sitting at 0.9, a 0.3 delta gives 1.2, fires, and resets to 0, so the 0.2 overshoot is
		// dropped.
		m_elapsedTime += dt;
		if(m_duration <= m_elapsedTime) {

            if(m_hasObj) {
                if(m_target != null) {
				    m_target.SendMessage(m_doneFunc, m_obj);
                }
			}
			else {
                if(m_target != null) {
				    m_target.SendMessage(m_doneFunc);
                }
			}

			// A finished one-shot timer only raises _isDone for its owner to poll; its elapsed
			// time is left as is.
			if(!m_isRepeat) {
                _isDone = true;
                return;
            }

            m_elapsedTime = 0;
		}
	}

	/// <summary>
	/// Returns this instance to the controller given to the constructor.
	/// </summary>
	private void TrashTimer() {
		m_tc.TrashTimer(this);
	}
}
