/*
 * Runs countdowns keyed by integer id and reports their start, per-frame progress and completion
 * through three int events. StartUpgradeWithDuration adds a DegreeElem to _map. Each Update
 * subtracts the frame time from every unpaused element, fires the refresh event for elements still
 * running, and moves ended ones into _completeQueue. CleanCompleteQueue then drains that queue,
 * removing each element from _map and firing the completion event. Init must run before any other
 * method, since they all read the collections it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTDegreeController : MonoBehaviour
{
	private const int NUM_BASE_UPGRADE_ELELMENT = 3;
	private bool _isInited = false;
	[System.Serializable]
	public class myIntEvent : UnityEngine.Events.UnityEvent<int> {}

	[SerializeField]
	public BTDegreeController.myIntEvent _onStartedUpgrade;
	public BTDegreeController.myIntEvent _onRefreshedUpgrade;
	public BTDegreeController.myIntEvent _onCompletedUpgrade;

	/// <summary>
	/// Live countdowns by id; an id appears at most once, because StartUpgradeWithDuration ignores
	/// ids already present.
	/// </summary>
	private Dictionary<int, DegreeElem> _map;
	/// <summary>
	/// Ids of ended elements awaiting removal from _map; PushBackCompleteQueue adds each id at most
	/// once.
	/// </summary>
	private List<int> _completeQueue;
	/// <summary>
	/// Scratch list that CompleteUpgrade fills, so CleanCompleteQueue can drop ids after iterating
	/// _completeQueue rather than during it.
	/// </summary>
	private List<int> _tmpQueueForRemove;

	private bool _isAbsoluteTime = false;

	public void Init(bool isAbsulute = false, double interval = 0)
	{
		_isInited = true;

		_isAbsoluteTime = isAbsulute;

		_map = new Dictionary<int, DegreeElem>();
		_completeQueue = new List<int>();
		_tmpQueueForRemove = new List<int>();
	}
		
	void Update () 
	{
		if(!_isInited)
		{
			return;
		}
		if(_map.Count == 0)
		{
			return;
		}


		double dt = Time.deltaTime;
		// Absolute mode uses unscaled frame time so countdowns run in real time.
		if(_isAbsoluteTime == true)
		{
			dt = Time.unscaledDeltaTime;
		}
			
		// Ended elements are only queued here, because removing them from _map inside this foreach
		// would make the dictionary enumerator throw; CleanCompleteQueue removes them after the
		// loop. Paused elements keep their time but still get the refresh event.
		foreach(KeyValuePair<int, DegreeElem> kvp in _map)
		{
			DegreeElem elm = kvp.Value;
			if(!elm.IsPause())
			{
				elm.Refresh(dt);
			}

			// An element ends once its remaining time reaches zero or below, e.g. 0.01 left minus
			// a 0.016 frame gives -0.006.
			if(elm.IsEnd())
			{
				elm.Pause();
				PushBackCompleteQueue(elm);
			}
			else
			{
				_onRefreshedUpgrade.Invoke(elm.GetID());
			}
		}

		CleanCompleteQueue();
	}

	public void StartUpgradeWithDuration(int id, double dur)
	{
		DegreeElem elm = GetUpgradeElem(id);
		// An id already running is left unchanged, with no restart and no start event.
		if(elm == null)
		{
			// A zero or negative duration ends at the first Update after this call.
			elm = new DegreeElem(id, dur);
			_map[id] = elm;
			_onStartedUpgrade.Invoke(id);
		}
		else
		{
		}
	}

	public void ExpendUpgradeWithDuration(int id, double dur)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm != null)
		{
			// Adds to both duration and remaining time, e.g. 4 left of 10 plus 5 gives 9 left of
			// 15.
			elm.ExpendTime(dur);
		}
	}

	// for cheat
	public void ForceComplete(int id)
	{
		// remain : 완료처리
		DegreeElem elm = GetUpgradeElem(id);
		if(elm != null)
		{
			elm.Pause();
			// The element is queued and drained at once, so the completion event fires within this
			// call.
			PushBackCompleteQueue(elm);
		}
		CleanCompleteQueue();
	}

	// for test
	public void ForceClear(int id)
	{
		// remain : 그냥 제거
		DegreeElem elm = GetUpgradeElem(id);
		if(elm != null)
		{
			elm.Pause();
			// Removed without the completion event; the loop below drops any queued copy of the id
			// and stops right after the removal.
			_map.Remove(id);
		}
		foreach(int i in _completeQueue)
		{
			if(i == id)
			{
				_completeQueue.Remove(i);
				break;
			}
		}
	}

	public void ForceClearAll()
	{
		// Drops every element and queued id without firing any event.
		foreach(KeyValuePair<int, DegreeElem> kvp in _map)
		{
			DegreeElem elm = kvp.Value;
			elm.Pause();
		}
		_map.Clear();

		_completeQueue.Clear();
		_tmpQueueForRemove.Clear();
	}

	public void PauseUpgrade(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm == null)
		{
			return;
		}
		elm.Pause();
	}

	public void ResumeUpgrade(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm == null)
		{
			return;
		}
		elm.Resume();
	}

	public bool IsExist(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		// Ids still waiting in _completeQueue count as existing.
		return elm != null || FindFromCompleteQueue(id);
	}

	public bool IsUpgrading(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm == null)
		{
			return false;
		}
		// A paused element counts as not upgrading.
		return !elm.IsPause();
	}

	public bool IsEndedUpgrade(int id)
	{
		if(FindFromCompleteQueue(id))
		{
			return true;
		}
		DegreeElem elm = GetUpgradeElem(id);
		if(elm == null)
		{
			return false;
		}
		return elm.IsEnd();
	}

	// Minion
	public double GetRemainTime(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm != null)
		{
			return elm.GetRemainTime();
		}
		else
		{
			// Ended and unknown ids both report zero.
			if(FindFromCompleteQueue(id))
			{
				return 0;
			}
			return 0;
		}
	}

	public float GetPercentTime(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm == null)
		{
			return 0f;
		}
		double remain = elm.GetRemainTime();
		double dur = elm.GetDuration();
		// Guards the division for elements created with zero duration.
		if(dur == 0)
		{
			return 0f;
		}
		// Fraction of time remaining, not elapsed: 2.5 left of 10 gives 0.25, falling toward 0 as
		// the countdown runs.
		return (float) (remain / dur);
	}

	DegreeElem GetUpgradeElem(int id)
	{
		DegreeElem result = null;
		if(_map.ContainsKey(id))
		{
			result = _map[id];
		}
		return result;
	}
		
	void CompleteUpgrade(int id)
	{
		DegreeElem elm = GetUpgradeElem(id);
		if(elm != null)
		{
			// The id is only marked here; CleanCompleteQueue removes it from _completeQueue after
			// its own loop, since that loop is enumerating the list.
			foreach(int i in _completeQueue)
			{
				if(id == i)
				{
					_tmpQueueForRemove.Add(i);
					break;
				}
			}

			_map.Remove(id);

			_onCompletedUpgrade.Invoke(id);
		}
	}

	void PushBackCompleteQueue(DegreeElem el)
	{
		if(FindFromCompleteQueue(el.GetID()) == false)
		{
			_completeQueue.Add(el.GetID());
		}
	}

	bool FindFromCompleteQueue(int id)
	{
		foreach(int i in _completeQueue)
		{
			if(id == i)
			{
				return true;
			}
		}

		return false;
	}

	void CleanCompleteQueue()
	{
		_tmpQueueForRemove.Clear();
		foreach(int i in _completeQueue)
		{
			// CompleteUpgrade records the id in _tmpQueueForRemove only when its element is still
			// in _map.
			CompleteUpgrade(i);
		}

		foreach(int i in _tmpQueueForRemove)
		{
			_completeQueue.Remove(i);
		}
	}
}
	

class DegreeElem
{
	private int _id;
	private double _duration;
	private double _remainTime;
	private bool _isPause;

	public DegreeElem(int id, double dur)
	{
		_id = id;
		_duration = dur;
		_remainTime = dur;
	}

	public void Refresh(double dt)
	{
		_remainTime -= dt;
	}

	public void ExpendTime(double dur)
	{
			_duration += dur;
			_remainTime += dur;
	}

	public int GetID()					{	return _id;				}
	public double GetRemainTime()	{	return _remainTime;		}
	public double GetDuration()		{	return _duration;		}
	public bool IsEnd()				{	return _remainTime <= 0;}
	public bool IsPause()			{	return _isPause;		}

	public void Pause()
	{
		if(IsPause() == true)
		{
			return;
		}
		_isPause = true;
	}

	public void Resume()
	{
		if(IsPause() == false)
		{
			return;
		}
		_isPause = false;
	}
};
