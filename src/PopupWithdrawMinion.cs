/*
 * Sets up the minion-withdraw popup through the callback overload: it finds the minion by the uid
 * in PanelParam, shows the medal cost of its reinforcement counted from zero, and binds the
 * caller's action to the sell button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupWithdrawMinion : MonoBehaviour, IPopup {

	public Text _tCost;

	public Text _tSellMedal;

	public Button _btnSell;



	private bool _isLoaded;
	void Awake () {
	
	}


	public void GoActive()
	{

	}
	
	public void GoActive (UnityAction action) {

		PanelParam param = GetComponent<PanelParam>();
		uint uid = param.GetParam();

		_tCost.text = string.Format("{0}", 100);

		BTItem targetItem = BTGameController.Instance.m_myDeckC.GetData(uid);
		// If the item is not a BTMinionData, md is null and the next line throws.
		BTMinionData md = targetItem as BTMinionData;

		BTDouble reinfornceMedal =  BTDataManager.Instance.GetCostReinforce_from_to(0, md._reinforce.GetValue() );

		_tSellMedal.text = reinfornceMedal.GetStringNum();


		// Clearing first stops repeated opens from stacking earlier actions.
		_btnSell.onClick.RemoveAllListeners();
		_btnSell.onClick.AddListener(action);
	}
}
