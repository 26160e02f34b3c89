/*
 * Floats a change label: callers set a baseline with Assign or AssignInt, then RunEffect or
 * RunEffectInt compares a new value to it, shows the difference in red with a minus or yellow with
 * a plus, moves the text up 10 units in one second from its start position and keeps the new value
 * as baseline. Update then fades the alpha until it falls to 0.3, where it jumps to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEffect: MonoBehaviour {

	public Text _effectT;
	private bool isRun = false;
	private Vector3 _startPos;


	private int _preInt = 0;
	private BTDouble _preNum = new BTDouble(0);


	
	void Awake()
	{
		_effectT.color = Color.clear;
		_startPos = _effectT.transform.localPosition;
	}

	public void Assign(BTDouble num)
	{
		_preNum.AssignNumer(num);
	}

	public void AssignInt(int intNum)
	{
		_preInt = intNum;
	}

	public void RunEffect (BTDouble diffNum)
	{
		// Equal values return early, with no animation and the baseline kept; e.g. baseline 50,
		// new 30 shows "-20" in red.
		if ( _preNum.IsBigger(diffNum) )
		{
			BTDouble subVal = new BTDouble(_preNum);
			subVal.Sub(diffNum);

			_effectT.text = string.Format("-{0}", subVal.GetStringNum());
			_effectT.color = Color.red;

		}else if ( _preNum.IsLess(diffNum) ){

			BTDouble addVal = new BTDouble(diffNum);
			addVal.Sub(_preNum);

			_effectT.text = string.Format("+{0}", addVal.GetStringNum());
			_effectT.color = Color.yellow;

		}
		else
		{
			return;
		}
		
		// Stopping and resetting the position first keeps quick repeats from stacking moves.
		iTween.Stop(_effectT.gameObject);
		_effectT.transform.localPosition = _startPos;
		iTween.MoveBy(_effectT.gameObject, iTween.Hash("y",  10, "easeType",  "linear", "time", 1));

		isRun = true;

		_preNum.AssignNumer(diffNum);
	}

	public void RunEffectInt(int intNum)
	{		
		if (_preInt > intNum)
		{
			int subVal = _preInt - intNum;

			// The int variant formats the difference with GetFormatedTimeHMS, not as a plain
			// number.
			_effectT.text = string.Format("-{0}", BTFormatter.GetFormatedTimeHMS(subVal) );
			_effectT.color = Color.red;
		}
		else if (_preInt < intNum)
		{
			int addVal = intNum - _preInt;

			_effectT.text = string.Format("+{0}", BTFormatter.GetFormatedTimeHMS(addVal) );
			_effectT.color = Color.yellow;
		} else
		{
			return;
		}

		iTween.Stop(_effectT.gameObject);
		_effectT.transform.localPosition = _startPos;
		iTween.MoveBy(_effectT.gameObject, iTween.Hash("y",  10, "easeType",  "linear", "time", 1));

		isRun = true;
		
		_preInt = intNum;
	}

	void Update ()
	{
		if (isRun == true) 
		{
			Color revColor = _effectT.color;
		
			// At 60 fps each frame removes about 1.2% of the alpha, so from 1 it reaches 0.3 after
			// about 100 frames, near 1.7 seconds.
			float a = Mathf.Lerp(revColor.a, 0, Time.deltaTime * 0.7f);
			revColor.a = a;

			if (revColor.a <= 0.3f)
			{
				revColor.a = 0;
				isRun = false;
			}

		
			_effectT.color = revColor;

		}
	}
	



}
