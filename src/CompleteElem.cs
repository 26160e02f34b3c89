/*
 * Pairs an id with an auto-restart flag; both can be changed after construction.
 */
using UnityEngine;

class CompleteElem
{
	private int _id;
	private bool _isAutoRestart = false;

	public CompleteElem(int id, bool autoRestart = false)
	{
		_id = id;
		_isAutoRestart = autoRestart;
	}

	public int GetID()
	{
		return _id;
	}

	public void SetID(int id)
	{
		_id = id;
	}

	public void SetAutoRestart(bool autoRestart)
	{
		_isAutoRestart = autoRestart;
	}

	public bool IsAutoRestart()
	{
		return _isAutoRestart;
	}
}
