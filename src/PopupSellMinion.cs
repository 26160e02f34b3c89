/*
 * Confirms selling a minion from the deck controller, identified by PanelParam's id. The medal
 * refund shown is the reinforcement cost from level 0 to the minion's level plus its rank's base
 * cost. The sell button sells the minion, closes this popup, reloads the main and inventory lists
 * and tables, and closes the minion detail popup if it is open.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;

public class PopupSellMinion : MonoBehaviour, IPopup
{
	public Text _tTitle;
	public Text _tQuestion;
	public Text _tDesc;

	public Text _tDo;
	public Text _tSellMedal;
	
	public Button _btnSell;
	
	bool _isLoaded;
	
	public PopupSellMinion()
	{
	}
	
	void Awake(){
	}

	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam> ();
		uint minionId = pp.GetParam ();

		_tTitle.text = BTDataManager.Instance.GetLocalizedString("uiSellMinion");
		_tQuestion.text = BTDataManager.Instance.GetLocalizedString("uiWillYouSellMinion");
		_tDesc.text = BTDataManager.Instance.GetLocalizedString("uiSellMinionDesc");

		_tDo.text = BTDataManager.Instance.GetLocalizedString("uiDoSell");

		BTItem item = BTGameController.Instance.m_myDeckC.GetData (minionId);
		BTMinionData md = item as BTMinionData;
		// Example: a rank cost of 50 and a reinforcement cost of 200 from level 0 to the current
		// level show 250.
		BTDouble sellMedal = BTDataManager.Instance.GetCostReinforce_from_to(0, md._reinforce.GetValue());

		int cost = Defs.COST_MINION[md._rank];
		sellMedal.Add(cost);
		_tSellMedal.text = sellMedal.GetStringNum();

		_btnSell.onClick.RemoveAllListeners();
		_btnSell.onClick.AddListener(()=>{
			BTGameController.Instance.m_myDeckC.SellItem(minionId);
			PopupManager.Instance.CloseLastPopup();
			
			BTGameController.Instance.m_myDeckC.ReloadMainList();
			BTGameController.Instance.m_myDeckC.ReloadMainTableV();
			
			BTGameController.Instance.m_myDeckC.ReloadInvenList();
			BTGameController.Instance.m_myDeckC.ReloadInvenTableV();
			
			PopupManager.Instance.ClosePopupIfAlive(POPUP.MINION_DETAIL);
		});
	}
	
	public void GoActive(UnityEngine.Events.UnityAction action){
		
	}
}
