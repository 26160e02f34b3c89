/*
 * A magic effect popup shows the icon and localized name of the magic chosen by the PanelParam
 * index, and fires the magic animation trigger. It then closes itself through a named timer that
 * calls DelayClosePopup after 1.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupFxMagic : MonoBehaviour, IPopup
{
	public Animator _aniFx;
	public Image _imgMagic;
	public Text _tMagicName;
	
	void Awake()
	{

	}
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		// The same index selects both the icon array slot and the name key; for example, index 2
		// reads magic2.
		_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[paramIndex];		
		_tMagicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", paramIndex));
		_aniFx.SetTrigger("magic");

		//close popup	
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		// Stopping the earlier timer first means a repeated activation restarts the 1.3 second
		// countdown.
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", 1.3f);
	}
		
	public void DelayClosePopup()
	{
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_MAGIC);
	}
	
	public void GoActive(UnityAction action)
	{
	}
}
