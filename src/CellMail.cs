/*
 * Shows one mail in a table cell: a title and text, up to two token rewards, a claim button and a
 * detail button. Reset stores the mail, fills the display and rebinds both buttons. The claim
 * button sends the mail id to the server call, and the detail button opens a popup with the title
 * and text currently shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Tacticsoft;

public class CellMail : TableViewCell{

	public Text _tTitle;
	public Text _tDesc;
	public Text _tVal0;
	public Text _tVal1;
	public Image _imgToken0;
	public Image _imgToken1;
	public Button _btnGet;
    private DisableButton _disBtnGet;
	public GameObject _goToken0;
	public GameObject _goToken1;
	public Button _btnDetail;

	private BTMail _mailData;

	private void Awake(){
	}	

	/// <summary>
	/// The DisableButton is looked up again on every Reset before ResetDisplay needs it.
	/// </summary>
	public void Reset(BTMail mailData){
		_disBtnGet = _btnGet.GetComponent<DisableButton>();
		_mailData = mailData;
		ResetDisplay();
		_btnGet.onClick.RemoveAllListeners();
		_btnGet.onClick.AddListener( ()=>{
			// The lambda reads the _mailData field when clicked, so it uses the mail from the
			// latest Reset.
			BTLambdaAPI.Instance.CallStartTakeMail(_mailData._mailId);
		});

		_btnDetail.onClick.RemoveAllListeners();
		_btnDetail.onClick.AddListener( ()=>{
			// Takes the texts as shown, so league mails pass their localized title and
			// description.
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("title", _tTitle.text);
			param.Add("msg", _tDesc.text);
			PopupManager.Instance.Show(POPUP.MAIL_DEAIL, 0, param);
		});
	}

	public void ResetDisplay(){
		// Type 1 mails get a localized title and body, with _lver inserted into the title. Every
		// other type shows the mail's own title and description.
		if( _mailData._typeMsg == 1 ){
			_tTitle.text = string.Format( BTDataManager.Instance.GetLocalizedString("uiLeagueMsgTitle"), _mailData._lver );
			_tDesc.text = BTDataManager.Instance.GetLocalizedString("uiLeagueMsgDesc");
		}else{
			_tTitle.text = _mailData._title;
			_tDesc.text = _mailData._desc;
		}

		// A reward slot is shown only with a real token and a positive amount. The token enum's
		// integer value indexes the icon array.
		if( _mailData._tokenReward1 != TOKEN.NONE && _mailData._valReward1 > 0 ){
			_goToken1.SetActive(true);
			_tVal1.text = string.Format( "{0}", _mailData._valReward1 );
			_imgToken1.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[ (int)_mailData._tokenReward1 ];
		}else{
			_goToken1.SetActive(false);
		}

		if( _mailData._tokenReward0 != TOKEN.NONE && _mailData._valReward0 > 0 ){
			_goToken0.SetActive(true);
			_tVal0.text = string.Format( "{0}", _mailData._valReward0 );
			_imgToken0.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[ (int)_mailData._tokenReward0 ];
		}else{
			_goToken0.SetActive(false);
		}

		// Mails marked deleted keep their display but cannot be claimed.
		if( _mailData._isDeleted ){
			_disBtnGet.Interactable(false);
		}else{
			_disBtnGet.Interactable(true);
		}
	}

}
