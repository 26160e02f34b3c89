/*
 * Offers a magic slot unlock. Awake sets the shown cost once, and the button, rebound on each
 * GoActive, calls UnlockMagicSlot and closes the popup only when IsFullToken passes for 500
 * diamonds, else opens the common popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupMagicUnlock : MonoBehaviour, IPopup {

	public CenterTokenNumber _tokenBuyMagicSlot;
	public Button _btnMagicSlot;
	
	void Awake()
	{
		_tokenBuyMagicSlot.Reset(TOKEN.DIAMOND, 500);
	}

	public void GoActive()
	{
		//------------------- 버튼
		_btnMagicSlot.onClick.RemoveAllListeners();
		_btnMagicSlot.onClick.AddListener(() => {

			if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 500)) {
				BTGameController.Instance.m_magicC.UnlockMagicSlot();
				PopupManager.Instance.CloseLastPopup();
			}else {
				PopupManager.Instance.Show(POPUP.COMMON,0,0);
				return;
			}
		});
	}

	public void GoActive(UnityAction action)
	{
	}
}
