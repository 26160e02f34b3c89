/*
 * Shows one row of the PvP ranking: position, name, rating and win and loss counts with localized
 * suffixes. The row is marked as the player's own when the local user id equals the ranking's uid.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellPvpRanking : TableViewCell{

    public Text _tRanking;
    public Text _tName;
    public Text _tRating;
    public Text _tWinNum;
    public Text _tLoseNum;
    public GameObject _goMine;

    private PvpRanking _ranking;

    private void Awake(){
    }

    public void Reset(PvpRanking ranking, int num){
        _ranking = ranking;
        ResetDisplay(num);
    }

    /// <summary>
    /// num is the zero-based row index, so 0 is shown as "1.".
    /// </summary>
    public void ResetDisplay(int num){
        _tRanking.text = string.Format("{0}.", num+1);
        _tName.text = _ranking._name;
        _tRating.text = string.Format("{0}", _ranking._rating);
        _tWinNum.text = string.Format("{0}{1}", _ranking._winNum, 
                                      BTDataManager.Instance.GetLocalizedString("uiWin"));
        _tLoseNum.text = string.Format("{0}{1}", _ranking._loseNum, 
                                       BTDataManager.Instance.GetLocalizedString("uiLose"));
        // The static string.Equals compares ids by value, and the marker object is shown only on
        // the local player's own row.
        if( string.Equals(BTLocalUser.Instance.GetUserId(), _ranking._uid) ){
            _goMine.SetActive(true);
        }else{
            _goMine.SetActive(false);
        }
    }
}
