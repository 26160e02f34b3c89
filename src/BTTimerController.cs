/*
 * Schedules callbacks on GameObjects using pooled BTTimer objects, ticked each frame with scaled
 * delta time. Start_Timer takes a timer from the pool and stages it in m_timerAppendList. Update
 * first returns timers marked for removal to the pool, then moves staged timers into m_timerList,
 * then ticks every active one and marks those that finish. Stopping a running timer only marks it,
 * so it is pooled at the start of the next Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BTTimerController : MonoBehaviour 
{	
	private List<BTTimer> m_timerList;
	private List<BTTimer> m_timerAppendList;
	private List<BTTimer> m_timerRemoveList;
	private Stack<BTTimer> m_poolTimer;

	void Awake()
	{
		m_timerList = new List<BTTimer>();
		m_timerAppendList = new List<BTTimer>();
		m_timerRemoveList = new List<BTTimer>();
		m_poolTimer = new Stack<BTTimer>();

		// Starts with 100 pooled timers; Start_Timer adds 50 more whenever the pool runs out.
		for(int i = 0; i < 100; i++)
		{
			m_poolTimer.Push(new BTTimer(this));
		}
	}

	void Update()
	{
		// Marked timers are pooled here, before ticking, so a stopped or finished timer is not
		// ticked again.
		if(m_timerRemoveList.Count > 0)
		{
			for(int i = 0; i < m_timerRemoveList.Count; i++)
			{
				BTTimer timer = m_timerRemoveList[i];
				TrashTimer(timer);
			}
			m_timerRemoveList.Clear();
		}

		if(m_timerAppendList.Count > 0)
		{
			for(int i = 0; i < m_timerAppendList.Count; i++)
			{
				BTTimer timer = m_timerAppendList[i];
				m_timerList.Add(timer);
			}
			m_timerAppendList.Clear();
		}

		for(int i = 0; i < m_timerList.Count; i++)
		{
			BTTimer timer = m_timerList[i];
			timer.UpdateTimer(Time.deltaTime);

			// Contains keeps a timer from being marked twice, since a done timer stays in
			// m_timerList until the next frame.
			if(timer._isDone == true && m_timerRemoveList.Contains(timer) == false)
			{
				m_timerRemoveList.Add(timer);			
			}
		}
	}

	public void Start_Timer(GameObject target, string func, float dur, bool isRepeat = false, System.Object obj = null)
	{
		if(m_poolTimer.Count <= 0)
		{
			for(int i = 0; i < 50; i++)
			{
				m_poolTimer.Push(new BTTimer(this));
			}
		}

		BTTimer timer = m_poolTimer.Pop();
		timer.ResetTimer(target, func, dur, isRepeat, obj);
		m_timerAppendList.Add(timer);
	}

	public void Stop_TimerAll()
	{
		if(m_timerRemoveList.Count > 0)
		{
			for(int i = 0; i < m_timerRemoveList.Count; i++)
			{
				BTTimer timer = m_timerRemoveList[i];
				TrashTimer(timer);
			}
			m_timerRemoveList.Clear();
		}

		if(m_timerAppendList.Count > 0)
		{
			for(int i = 0; i < m_timerAppendList.Count; i++)
			{
				BTTimer timer = m_timerAppendList[i];
				m_timerList.Add(timer);
			}
			m_timerAppendList.Clear();
		}

		// Unlike the other stops, this pools every timer at once; the Contains check avoids
		// pushing a timer that is already in the pool.
		for(int i = 0; i < m_timerList.Count; i++)
		{
			BTTimer timer = m_timerList[i];
			timer.Pause();
			if(m_poolTimer.Contains(timer) == false)
			{
				m_poolTimer.Push(timer);
			}
		}
		m_timerList.Clear();
	}

	public void Stop_TimerAll(GameObject target)
	{
		StopPending(target, null, null);

		for(int i = 0; i < m_timerList.Count; i++)
		{
			BTTimer timer = m_timerList[i];
			if(timer.m_target == target)
			{
				if(m_timerRemoveList.Contains(timer) == false)
				{
					m_timerRemoveList.Add(timer);
				}
			}
		}
	}


	public void Stop_Timer(GameObject target, string func, System.Object obj = null)
	{
		StopPending(target, func, obj);

		for(int i = 0; i < m_timerList.Count; i++)
		{
			BTTimer timer = m_timerList[i];
			if(timer.m_target == target && timer.m_doneFunc == func)
			{
				// With obj null, any attached object matches; otherwise the timer's object must be
				// Equal to it.
				if(obj != null)
				{
					if(Equals(timer.m_obj, obj))
					{
						if(m_timerRemoveList.Contains(timer) == false)
						{
							m_timerRemoveList.Add(timer);
						}
					}
				}
				else
				{
					if(m_timerRemoveList.Contains(timer) == false)
					{
						m_timerRemoveList.Add(timer);
					}
				}
			}
		}
	}

	// Timers started this frame have not joined the list yet, so they are pooled at once. A null func
	// matches any.
	void StopPending(GameObject target, string func, System.Object obj)
	{
		for(int i = m_timerAppendList.Count - 1; i >= 0; i--)
		{
			BTTimer pending = m_timerAppendList[i];
			if(pending.m_target == target && (func == null || pending.m_doneFunc == func) && (obj == null || Equals(pending.m_obj, obj)))
			{
				pending.Pause();
				m_timerAppendList.RemoveAt(i);
				m_poolTimer.Push(pending);
			}
		}
	}

	public void TrashTimer(BTTimer timer)
	{
		timer.Pause();
		m_poolTimer.Push(timer);
		m_timerList.Remove(timer);
	}
}
