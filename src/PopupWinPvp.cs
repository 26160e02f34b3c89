/*
 * Shows the PvP-win popup: the reward comes from the PanelParam value, honor from its index, and
 * the rating is read from the PvP controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class PopupWinPvp : MonoBehaviour, IPopup {

	public Text _txtPvpReward;
	public Text _txtPvpRating;

	public Text _txtPvpDia;

	public Text _txtPvpHonor;

	
	public void GoActive(){

		PanelParam param = GetComponent<PanelParam>();


		int reward = (int) param.GetParam();
		int honor = param.GetParamIndex();
		int rank = BTGameController.Instance.m_pvpC._rating;

		_txtPvpReward.text = string.Format("+{0}", reward);
		_txtPvpRating.text = string.Format("{0} {1}", BTDataManager.Instance.GetLocalizedString("uiPvpCurrRating:"), rank);

		// The diamond line is a fixed 10 and does not depend on the param.
		_txtPvpDia.text = string.Format("{0}", 10);

		_txtPvpHonor.text = string.Format("{0}", honor);
		


	}

	/// <summary>
	/// This overload does nothing; only the parameterless GoActive fills texts.
	/// </summary>
	public void GoActive(UnityAction action)
	{

	}


 
}
