/*
 * Hides its text, then registers under _category. Each int or string notification shows "+value"
 * and fires the Animator's GET trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class FXGetToken : BTValueReciever 
{
	public Animator	_anim;
	public Text		_tToken;

	void Start()
	{
		_subKey = 0;

		_tToken.enabled = false;

		BTValueChangeDetector.Instance.Regist((int)_category, this);
	}

	public override void Notify(int value) 
	{
		_tToken.enabled = true;
		_tToken.text = string.Format( "+{0}", value);
		_anim.SetTrigger( "GET" );
	}

	public override void NotifyString(string value) 
	{
		_tToken.enabled = true;
		_tToken.text = string.Format( "+{0}", value);
		_anim.SetTrigger( "GET" );
	}
}
