/*
 * A slot-buy button: a click opens SLOT_BUY with a popup type picked by _subToken, and the button
 * hides once the level reported for that sub token reaches its cap. Start registers with
 * RegistDisplayLevel. Later enables call RequestResetSubToken, and NotifyChangeSubToken takes the
 * resulting level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotBuy_relicInven : MonoBehaviour 
{
	/// <summary>
	/// Unity calls OnEnable before Start on the first enable, so this flag holds back the request
	/// until registration is done.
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


		// Any sub token other than INVEN_MINION or INVEN_RELIC uses MINION_DECK_SLOT. The click
		// captures this value once, here.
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

		// The button hides at level 5 for DECK_MINION, 18 for INVEN_MINION and 23 for INVEN_RELIC;
		// other tokens always show it. For example, INVEN_RELIC at 22 shows the button and at 23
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
