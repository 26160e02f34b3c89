/*
 * Shows a badge image white for values above zero and clear otherwise, listening under key 12000
 * plus _subKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameShopIcon : BTValueReciever
{
	private Image _imgBadge;

	void Start()
	{
	}

	/// <summary>
	/// Must run before any Notify, since Start is empty and the Image is fetched only here.
	/// </summary>
	public void Register()
	{
		_imgBadge = GetComponent<Image>();

		BTValueChangeDetector.Instance.Regist(12000 + _subKey, this);
		BTGameController.Instance.m_shopC.NotifyIngameHyogwa();
	}
		
	public override void Notify(int value)
	{
		if(value > 0) _imgBadge.color = Color.white;
		else _imgBadge.color = Color.clear;
	}
}
