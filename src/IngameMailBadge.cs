/*
 * Registers under key 11000 and shows its Image white for notified values above zero, clear
 * otherwise. Register asks m_mailC.NotifyMailNum to push a value.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameMailBadge : BTValueReciever
{
	private Image _imgBadge;

	void Start()
	{
		_imgBadge = GetComponent<Image>();
		BTValueChangeDetector.Instance.Regist(11000, this);
	}
		
	public void Register()
	{
		BTGameController.Instance.m_mailC.NotifyMailNum();
	}

	public override void Notify(int value)
	{
		if(value > 0) _imgBadge.color = Color.white;
		else _imgBadge.color = Color.clear;
	}
}
