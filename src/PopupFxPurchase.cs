/*
 * A purchase effect popup shows the shop item icon and a localized purchase message that names the
 * item, both chosen by the PanelParam index. It plays the purchase animation, then closes itself
 * after 1.8 seconds through a coroutine on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class PopupFxPurchase : MonoBehaviour, IPopup
{
	public Animator _aniFx;
	public Image _imgFrame;	
	public Text _tDesc;	
	
	void Awake()
	{
	}
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		_imgFrame.sprite = BTGameController.Instance.m_spriteProvider._iconShop[paramIndex];		
		_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiShopPurchaseDesc"), BTDataManager.Instance.GetLocalizedString(string.Format("shop{0}", paramIndex)));
		_aniFx.SetTrigger("purchase");

		//close popup		
		StartCoroutine(DelayClosePopup());
	}
		
	/// <summary>
	/// Unity stops this coroutine if the object is deactivated or destroyed first, so the close
	/// then never runs. Otherwise it closes FX_PURCHASE through ClosePopupIfAlive.
	/// </summary>
	private IEnumerator DelayClosePopup()
	{
		yield return new WaitForSeconds(1.8f);
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_PURCHASE);
	}

	public void GoActive(UnityAction action)
	{
	}
}
