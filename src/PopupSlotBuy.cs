/*
 * Sells one extra deck slot, minion inventory slot or relic inventory slot for diamonds, chosen by
 * the PanelParam index read as a TYPE value. GoActive reads the current count from the matching
 * sub-token and sets a cap, a price and a description. It then enables the buy button only when
 * the cap is not reached and the player has enough diamonds. A click adds the sub-token, spends
 * the captured cost, closes the popup and logs the spend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PopupSlotBuy : MonoBehaviour, IPopup
{

	public Text _tDesc;
	public Text _tCost;

	public Button _btnBuy;
	
	public PopupSlotBuy()
	{
	
	}
	
	void Awake()
	{
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		
	}

	/// <summary>
	/// Values match the PanelParam index; MAX is not handled by either switch.
	/// </summary>
	public enum TYPE{
		MINION_DECK_SLOT,
		MINION_INVEN_SLOT,
		RELIC_INVEN_SLOT,
		
		MAX
	}
	
	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam>();
		int slotType = pp.GetParamIndex();
		
		bool isMax = false;
		int currCount = 0;
		int cost = 0;
		switch((PopupSlotBuy.TYPE)slotType){
		case PopupSlotBuy.TYPE.MINION_DECK_SLOT:
			currCount = BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION);
			if(currCount >= 5){
				isMax = true;
			}
			// Example: 2 deck slots already held give 100 + 2 * 100 = 300 diamonds.
			cost = 100 + currCount * 100;
			_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiMinionDeckSlotBuy"), cost);
			break;
		case PopupSlotBuy.TYPE.MINION_INVEN_SLOT:
			currCount = BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION);
			// The caps are 5 deck slots, 18 minion inventory slots and 23 relic inventory slots;
			// at the cap the price is hidden and the button is disabled.
			if(currCount >= 18){
				isMax = true;
			}
			cost = 50 + currCount * 50;
			_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiMinionInvenSlotBuy"), cost);
			break;
		case PopupSlotBuy.TYPE.RELIC_INVEN_SLOT:
			currCount = BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC);
			if(currCount >= 23){
				isMax = true;
			}
			cost = 50 + currCount * 50;
			_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiRelicInvenSlotBuy"), cost);
			break;
		default:
			break;
		}
		
		if(isMax){
			_tCost.text = string.Empty;
		}
		else{
			_tCost.text = string.Format("{0}", cost);
		}
		
		bool isCanBuy = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, cost);
		if(isCanBuy && !isMax){
			_tCost.color = Color.white; 

			_btnBuy.onClick.RemoveAllListeners();
			_btnBuy.interactable = true;
			switch((PopupSlotBuy.TYPE)slotType){
			case PopupSlotBuy.TYPE.MINION_DECK_SLOT:
				// The sub-token is raised before the diamonds are spent, and cost is the value
				// computed when the popup opened.
				_btnBuy.onClick.AddListener(()=>{
					BTLocalUser.Instance.AddSubToken(SUB_TOKEN.DECK_MINION);
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(cost));
					PopupManager.Instance.CloseLastPopup();

					Analytics.CustomEvent("UseDia", new Dictionary<string, object> {															{ "num_dia", cost},
						{ "timing", "buy_minion_deck_slot"}});
				});
				break;
			case PopupSlotBuy.TYPE.MINION_INVEN_SLOT:
				_btnBuy.onClick.AddListener(()=>{
					BTLocalUser.Instance.AddSubToken(SUB_TOKEN.INVEN_MINION);
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(cost));
					PopupManager.Instance.CloseLastPopup();

					Analytics.CustomEvent("UseDia", new Dictionary<string, object> {															{ "num_dia", cost},
						{ "timing", "buy_minion_inven_slot"}});
				});
				break;
			case PopupSlotBuy.TYPE.RELIC_INVEN_SLOT:
				_btnBuy.onClick.AddListener(()=>{
					BTLocalUser.Instance.AddSubToken(SUB_TOKEN.INVEN_RELIC);
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(cost));
					PopupManager.Instance.CloseLastPopup();

					Analytics.CustomEvent("UseDia", new Dictionary<string, object> {															{ "num_dia", cost},
						{ "timing", "buy_relic_inven_slot"}});
				});
				break;
			default:
				break;
			}
		}
		else{
			_tCost.color = Color.red; 

			_btnBuy.interactable = false;
		}
	}
}
