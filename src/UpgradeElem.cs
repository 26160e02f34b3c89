/*
 * Tracks a countdown against the clock value from Formula.GetUnixTimeStampUTC, storing an end time
 * rather than subtracting frame deltas. Start derives duration and remaining time from the end
 * time. Pause freezes the remaining time, and Resume moves the end time forward so paused time is
 * not counted.
 */
using UnityEngine;

class UpgradeElem
{
	private int _id;
	private double _endTime;	// save 값
	private double _remainTime;
	private double _duration;
	private bool _isPause;

	private bool _isAutoRestart = false;  // TokenEvent 옵션

	public UpgradeElem(int id, double endTime = 0, bool autoRestart = false)
	{
		_id = id;
		_endTime = endTime;
		// Remaining time stays 0 until Start, SetEndTimeForce or Refresh runs, so IsEnd reports
		// true before then.
		_isAutoRestart = autoRestart;
	}

	public void SetElem(int id, double endTime, bool autoRestart = false)
	{
		_id = id;
		_endTime = endTime;
		_isAutoRestart = autoRestart;
	}

	public void SetEndTimeForce(double endTime)
	{
		_endTime = endTime;
		_remainTime = _endTime - Formula.GetUnixTimeStampUTC();
	}

	public void Start(double endTime)
	{
		_endTime = endTime;
		_duration = _endTime - Formula.GetUnixTimeStampUTC();
		_remainTime = _duration;
		_isPause = false;
	}

	public void Restart()
	{
		// Reuses the last duration: a duration of 60 restarted at clock 1000 ends at 1060.
		Start(_duration + Formula.GetUnixTimeStampUTC());
	}

	public void Refresh()
	{
		_remainTime = _endTime - Formula.GetUnixTimeStampUTC();
	}

	public bool IsPause()
	{
		return _isPause;
	}

	public int GetID()
	{
		return _id;
	}
	public double GetRemainTime()
	{
		return _remainTime;
	}
	public double GetEndTime()
	{
		return _endTime;
	}
	public double GetDuration()
	{
		return _duration;
	}

	public bool IsEnd()
	{
		return _remainTime <= 0;
	}

	//TokenEvent
	public void SetAutoRestart(bool autoRestart)
	{
		_isAutoRestart = autoRestart;
	}

	public bool IsAutoRestart()
	{
		return _isAutoRestart;
	}

	public void Pause()
	{
		if(IsPause() == true)
		{
			return;
		}

		this.Refresh();

		_isPause = true;
	}

	public void Resume()
	{
		if(IsPause() == false)
		{
			return;
		}

		// E.g. paused with 100 left and resumed at 950, the countdown now ends at 1050.
		_endTime = Formula.GetUnixTimeStampUTC() + _remainTime;
		_isPause = false;
	}
};
