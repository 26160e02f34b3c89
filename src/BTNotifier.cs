/*
 * One-shot flag carrying an int: Notify sets it, and Check reports and clears it, giving -1 when
 * it is unset.
 */
using UnityEngine;

public class BTNotifier 
{
	private bool m_isOn = false;
	private int m_optionInt = 0;

	public void Notify(int option = 0)
	{
		m_optionInt = option;
		m_isOn = true;
	}

	public bool Check(out int option)
	{
		option = -1;
		if(m_isOn == true)
		{
			m_isOn = false;
			option = m_optionInt;
			return true;
		}
		return false;
	}

	public void ForceOff()
	{
		m_isOn = false;
	}
}
