/*
 * Offers a relic slot for a gear position, with the PanelParam index naming the gear. The diamond
 * price grows by 100 for each slot already opened beyond four. The buy button works only when the
 * player holds enough diamonds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;

public class PopupRelicSlotBuy : MonoBehaviour, IPopup
{

	public Text _tDesc;
	public Text _tCost;

	public Button _btnBuy;
	
	public PopupRelicSlotBuy()
	{
	
	}
	
	void Awake()
	{
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		
	}
	
	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam>();
		int equipGearIndex = pp.GetParamIndex();

		// Example: 6 opened slots give 100 + (6 - 4) * 100 = 300 diamonds.
		int cost = 100 + (BTGameController.Instance.m_relicC.GetCount_OpenedRelicSlots() - 4) * 100;
		_tCost.text = string.Format("{0}", cost);
		
		
		_tDesc.text = string.Format(BTDataManager.Instance.GetLocalizedString("relicSlotBuy"), BTDataManager.Instance.GetLocalizedString(string.Format("uiGear_{0}", equipGearIndex)), cost);
		
		bool isCanBuy = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, cost);
		if(isCanBuy){
			_tCost.color = Color.white; 

			_btnBuy.onClick.RemoveAllListeners();
			_btnBuy.interactable = true;
			// The cost is captured when the popup opens, and the diamonds are spent before BuySlot
			// runs.
			_btnBuy.onClick.AddListener(()=>{
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(cost));
				PopupManager.Instance.CloseLastPopup();
				
				BTGameController.Instance.m_relicC.BuySlot((Defs.GEAR_INDEX)equipGearIndex);
				
				Analytics.CustomEvent("UseDia", new Dictionary<string, object> {															{ "num_dia", cost},
					{ "timing", "buy_relic_deck_slot"}});		
			});
		}
		else{
			_tCost.color = Color.red; 

			_btnBuy.interactable = false;
		}
	}
}
