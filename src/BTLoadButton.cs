/*
 * Wires a Button so each click deletes, resets or appends _ch through m_couponC, then reports 0
 * under key 13000 to the value change detector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BTLoadButton : MonoBehaviour 
{
	public char _ch;
	public bool _isBackKey;
	public bool _isResetKey;

	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener (delegate 
		{
			// If both flags are set, _isBackKey wins and reset is not run.
			if(_isBackKey)
			{
				BTGameController.Instance.m_couponC.Load_BackSpace();
			}
			else if(_isResetKey)
			{
				BTGameController.Instance.m_couponC.Load_Reset();	
			}
			else
			{
				BTGameController.Instance.m_couponC.Load_AppendChar(_ch);
			}

			BTValueChangeDetector.Instance.Detect_Value_Int(13000, 0);
		});
	}
}
