/*
 * Runs integer-indexed states, each with optional enter, update and exit callbacks. TransferState
 * runs the old state's exit at once, and the next UpdateState runs the new state's enter instead
 * of its update. Later UpdateState calls run the update callback, held back by any SetDelayUpdate
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTStateMachine : MonoBehaviour
{
    public int m_currState = -1;

    public List<BTStateRecord> m_table = new List<BTStateRecord>();
    private bool m_isFirstUpdate;

    private float m_delayTime;
    private float elapsedTime;
    public void AddState(int state, System.Action enterState = null, System.Action updateState = null, System.Action exitState = null)
    {
        // The record is appended, so its index is the count of earlier AddState calls and the
        // state argument is ignored. States must therefore be added in order from 0.
        BTStateRecord r = new BTStateRecord();
        r.m_EnterState = enterState;
        r.m_UpdateState = updateState;
        r.m_ExitState = exitState;

        m_table.Add(r);
    }

    public void TransferState(int state)
    {
        // Transferring to the current state does nothing, and exit is skipped while the state is
        // still -1.
        if (m_currState != state)
        {
            if (m_currState >= 0 && m_table[m_currState].m_ExitState != null)
            {
                m_table[m_currState].m_ExitState();

            }

            m_currState = state;

            m_delayTime = 0.0f;
            elapsedTime = 0.0f;
            m_isFirstUpdate = true;
        }

    }

    public void UpdateState()
    {
        if (m_isFirstUpdate)
        {
            m_isFirstUpdate = false;
            if (m_table[m_currState].m_EnterState != null)
            {
                m_table[m_currState].m_EnterState();
            }
        }
        else
        {
            if (m_table[m_currState] == null)
            {
                Debug.Log(" m_currState :" + m_currState);
            }
            if (m_currState >= 0 && m_table[m_currState].m_UpdateState != null)
            {
                elapsedTime += Time.deltaTime;
                // The delay clears after each run, so it postpones only the next update: 0.5 at 60
                // fps waits about 30 frames.
                if (elapsedTime >= m_delayTime)
                {
                    m_delayTime = 0.0f;
                    elapsedTime = 0.0f;
                    m_table[m_currState].m_UpdateState();
                }

            }
        }
    }

    public void SetDelayUpdate(float delayTime)
    {
        m_delayTime = delayTime;
        elapsedTime = 0.0f;
    }
    public int GetState()
    {
        return m_currState;
    }
}
