/*
 * Shows a relic-revolution confirmation with the current relic and its revolution result side by
 * side, each in a Frame Relic instance, plus the diamond cost that Defs.COST_REVOLUTION_RELIC
 * gives for the current relic's rank. GoActive reads the relic index from PanelParam on every
 * call. It builds the two frames and the button listener only on the first call, guarded by
 * _isLoaded. On click the listener checks for inventory room, runs the revolution, closes two
 * popups, spends the diamonds, logs the spend and opens the revolution effect popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class PopupRelicRev : MonoBehaviour, IPopup
{
	
	public Text _tNameFrom;
	public Text _tNameTo;

	public Image _imgIconFrom;
	public Image _imgIconTo;


	public Text _revCost;
	
	public Button _btnRevolution;

	FrameRelic _frameFrom;
	FrameRelic _frameTo;
	bool _isLoaded;
	/// <summary>
	/// Relic index from PanelParam, refreshed on every GoActive, so the single button listener acts
	/// on the index of the latest opening.
	/// </summary>
	int _rIndex;

	public PopupRelicRev()
	{
	}

	void Awake(){
		_isLoaded = false;
	}

	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam> ();
		this._rIndex = pp.GetParamIndex ();
		if(!_isLoaded){
			GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent (_imgIconFrom.transform);
			go.transform.localScale = new Vector3(1f,1f,1f);
			
			Image img = go.GetComponent<Image>();
			// Stretches the frame to fill its parent icon with zero margins.
			img.rectTransform.anchorMin = new Vector2(0f, 0f);
			img.rectTransform.anchorMax = new Vector2(1f, 1f);
			img.rectTransform.offsetMin = new Vector2(0f, 0f);
			img.rectTransform.offsetMax = new Vector2(0f, 0f);
			this._frameFrom = go.GetComponent<FrameRelic>();

			GameObject go2 = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go2.transform.SetParent (_imgIconTo.transform);
			go2.transform.localScale = new Vector3(1f,1f,1f);
			
			Image img2 = go2.GetComponent<Image>();
			img2.rectTransform.anchorMin = new Vector2(0f, 0f);
			img2.rectTransform.anchorMax = new Vector2(1f, 1f);
			img2.rectTransform.offsetMin = new Vector2(0f, 0f);
			img2.rectTransform.offsetMax = new Vector2(0f, 0f);
			this._frameTo = go2.GetComponent<FrameRelic>();

			
			// Cleared first so the button carries only this listener.
			_btnRevolution.onClick.RemoveAllListeners();
			_btnRevolution.onClick.AddListener(()=>{
				//check avalilable inventory
				int invenCount = BTGameController.Instance.m_relicC.GetCountOnInven();
				// When the relic inventory count has reached the inventory size, a common popup
				// with object param 5 is shown instead and nothing is spent.
				if(invenCount >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC)){
					PopupManager.Instance.Show(POPUP.COMMON, (uint)0, (object)5, null);
					return;
				}
				
				
				BTGameController.Instance.m_relicC.Revolution();
				
				PopupManager.Instance.CloseLastPopup();
				PopupManager.Instance.CloseLastPopup();
				
				
				// The cost and the revolution target are looked up after Revolution() runs, using
				// _rIndex as set when the popup was opened.
				BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(this._rIndex);
				
				int diaCost = Defs.COST_REVOLUTION_RELIC[relicInfo.Rank];
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(diaCost));
				
				Analytics.CustomEvent("UseDia", new Dictionary<string, object> {															{ "num_dia", diaCost},
					{ "timing", "revolution_relic"}});				
				
				BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionRelicInfo(_rIndex);
				int revIndex = revInfo.RevIndex;
				// The popup's uint param carries the resulting relic index and its object param
				// carries the source index.
				PopupManager.Instance.Show(POPUP.FX_REV_RELIC, (uint)revIndex, (object)this._rIndex, null);
			});
			
			_isLoaded = true;
		}


		BT_DB.RelicParam data = BTDataManager.Instance.GetRelicInfo(_rIndex);
		BT_DB.RevParam revInfo2 = BTDataManager.Instance.GetRevolutionRelicInfo(_rIndex);
		int revIndex2 = revInfo2.RevIndex;

		_tNameFrom.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}",this._rIndex));
		_tNameTo.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}",revIndex2));

		_frameFrom.Reset(_rIndex, 0, true, null);
		_frameTo.Reset(revIndex2, 0, true, null);

		int revCost = Defs.COST_REVOLUTION_RELIC[data.Rank];
		_revCost.text = string.Format("{0}", revCost);
	}
	
	public void GoActive(UnityEngine.Events.UnityAction action){
		
	}
	
}
