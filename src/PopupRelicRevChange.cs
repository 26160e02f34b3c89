/*
 * Lets the player pick which owned copy of a relic to use as revolution material. Up to 12 Frame
 * Relic slots are built once, then on each GoActive they are filled from the ids that
 * GetIdsFromIndex returns for the PanelParam index. Picking a slot records the choice with
 * ChangeRevMaterial, recalculates medals, closes this popup and runs the callback passed to
 * GoActive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

using UnityEngine.UI;

public class PopupRelicRevChange : MonoBehaviour, IPopup
{
	public Image[] _imgs;

	FrameRelic[] _frameRelics;
	bool _isLoaded;

	public PopupRelicRevChange()
	{
	}

	void Awake(){
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		if(!_isLoaded){
			_frameRelics = new FrameRelic[12];
			for(int i=0; i<12; i++){
				GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
				go.transform.SetParent (_imgs[i].transform);
				go.transform.localScale = new Vector3(1f,1f,1f);

				Image img = go.GetComponent<Image>();
				img.rectTransform.anchorMin = new Vector2(0f, 0f);
				img.rectTransform.anchorMax = new Vector2(1f, 1f);
				img.rectTransform.offsetMin = new Vector2(0f, 0f);
				img.rectTransform.offsetMax = new Vector2(0f, 0f);
				this._frameRelics[i] = go.GetComponent<FrameRelic>();
			}

			_isLoaded = true;
		}


		PanelParam pp = GetComponent<PanelParam> ();
		int index = pp.GetParamIndex ();
		List<uint> idv = BTGameController.Instance.m_relicC.GetIdsFromIndex (index);

		for (int i=0; i<12; i++) {
			// Ids past the twelfth are not shown, and unused slots are hidden.
			if(i<idv.Count){
				uint id = idv[i];
				BTItem data = BTGameController.Instance.m_relicC.GetData (id);
				// rd is declared inside the loop, so each slot's click handler captures its own
				// relic.
				BTRelicData rd = data as BTRelicData;
				this._frameRelics[i].gameObject.SetActive(true);
				this._frameRelics[i].Reset(index, rd._reinforce.GetValue(), true, ()=>{
					BTGameController.Instance.m_relicC.ChangeRevMaterial(index, rd.GetId());
					BTGameController.Instance.m_relicC.CalcRevMedals();
					
					PopupManager.Instance.CloseLastPopup();
					action();
				});
				continue;
			}
			this._frameRelics[i].gameObject.SetActive(false);
		}
	}
	
	public void GoActive()
	{
		
	}


}
