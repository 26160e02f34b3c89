/*
 * Fills the dungeon-win popup from its PanelParam: the numeric param picks the token icon and
 * localized name, and the object param is a dictionary with "reward" and "bonus" amounts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;


public class PopupWinDungeon : MonoBehaviour, IPopup {

	public Image _ImgDungeonRewardToken;
	public Text _txtDugeonReward;
	public Text _txtDugeonRewardName;

	
	public void GoActive(){

		PanelParam param = GetComponent<PanelParam>();

		// The same int is used as the TOKEN value, the icon array index and the name key, e.g.
		// token 3 reads icon 3 and "token_3".
		TOKEN token = (TOKEN)(int) param.GetParam();
        object paramObj = param.GetParamObj();
        System.Collections.IDictionary result = (System.Collections.IDictionary)paramObj;

        // With no dictionary nothing is written, so the popup keeps its previous texts.
        if (result != null)
        {
            BTDouble tokenNum = (BTDouble)result["reward"];
            BTDouble bonus = (BTDouble)result["bonus"];


            _ImgDungeonRewardToken.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];
            // The bonus appears as a green suffix only when greater than zero.
            if (bonus.IsBigger(new BTDouble(0)))
            {
                _txtDugeonReward.text = string.Format("{0} <color=#68ff40>+ {1}</color>", tokenNum.GetStringNum(), bonus.GetStringNum());
            }
            else
            {
                _txtDugeonReward.text = string.Format("{0}", tokenNum.GetStringNum());
            }

            _txtDugeonRewardName.text = BTDataManager.Instance.GetLocalizedString(string.Format("token_{0}", (int) token));
            
           
        }

	}

	public void GoActive(UnityAction action)
	{

	}


}
