/*
 * A slot-buy button: a click opens SLOT_BUY with a popup type chosen from _subToken, and the
 * button hides once the reported level for that sub token reaches its cap. Start registers the
 * GameObject through RegistDisplayLevel. Each later enable calls RequestResetSubToken, and
 * NotifyChangeSubToken receives the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotBuyF : MonoBehaviour 
{
	/// <summary>
	/// OnEnable runs before Start on the first enable, so this flag skips the request until Start
	/// has registered.
	/// </summary>
	private bool _isInit = false;

	private Button _btn;

	public SUB_TOKEN _subToken = SUB_TOKEN.NONE;

	void Awake()
	{
		_btn = GetComponent<Button>();
	}

	void Start()
	{
		BTLocalUser.Instance.RegistDisplayLevel( _subToken, gameObject);
		_isInit = true;

		_btn.gameObject.SetActive(true);
		_btn.onClick.RemoveAllListeners();

		// DECK_MINION and any unlisted sub token fall back to MINION_DECK_SLOT. The type is
		// captured once here, so changing _subToken later does not change the popup.
		PopupSlotBuy.TYPE type = PopupSlotBuy.TYPE.MINION_DECK_SLOT;

		if(_subToken == SUB_TOKEN.INVEN_MINION) 	  type = PopupSlotBuy.TYPE.MINION_INVEN_SLOT;
		else if(_subToken == SUB_TOKEN.INVEN_RELIC) type = PopupSlotBuy.TYPE.RELIC_INVEN_SLOT;

		_btn.onClick.AddListener 
		((delegate
			{
				PopupManager.Instance.Show (POPUP.SLOT_BUY, 0, (int)type);
			}));
	}

	void OnEnable()
	{
		if(_isInit)
		{
			BTLocalUser.Instance.RequestResetSubToken( _subToken, gameObject );
		}
	}

	public void NotifyChangeSubToken(int level)
	{
		
		bool isMax = false;

		// Caps are 5 for DECK_MINION, 18 for INVEN_MINION and 23 for INVEN_RELIC; other tokens
		// never hide the button. For example, INVEN_MINION at level 17 shows the button and at 18
		// hides it.
		if(_subToken == SUB_TOKEN.DECK_MINION)
		{
			if(level >= 5) 
				isMax = true;
		}
		else if(_subToken == SUB_TOKEN.INVEN_MINION)
		{
			if(level >= 18) 
				isMax = true;
		}
		else if(_subToken == SUB_TOKEN.INVEN_RELIC)
		{
			if(level >= 23) 
				isMax = true;
		}

		if(isMax)
		{
			_btn.gameObject.SetActive(false);
		}
		else
		{
			_btn.gameObject.SetActive(true);
		}
	}
}
