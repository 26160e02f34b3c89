/*
 * Shows a relic's base spec. On the first call it builds a Frame Relic under _imgItem. Then, for
 * the PanelParam index, it fills the localized name, draws the frame at reinforcement 0 and writes
 * the effect name with its base value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRelicSpec : MonoBehaviour, IPopup
{

	public Image _imgItem;

	public Text _tItemName;
	public Text _tItemDesc;

	FrameRelic _frameRelic;
	
	bool _isLoaded;


	public PopupRelicSpec()
	{
	}

	void Awake(){
		_isLoaded = false;
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		
	}
	
	public void GoActive()
	{
		if(!_isLoaded){
			GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent (_imgItem.transform);
			go.transform.localScale = new Vector3(1f,1f,1f);
			
			Image img = go.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0f, 0f);
			img.rectTransform.anchorMax = new Vector2(1f, 1f);
			img.rectTransform.offsetMin = new Vector2(0f, 0f);
			img.rectTransform.offsetMax = new Vector2(0f, 0f);
			_frameRelic = go.GetComponent<FrameRelic>();
			_isLoaded = true;
		}


		
		PanelParam pp = GetComponent<PanelParam> ();		
		int paramIndex = pp.GetParamIndex();

		_tItemName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", paramIndex));

		
		_frameRelic.Reset(paramIndex, 0, true, null);
		

		BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(paramIndex);
		string effectName = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", relicInfo.Effect));
		// Only EffectV is used, with no EffectUp term, so the value shown is the unreinforced one,
		// passed through GetDisplayEffectValue for the relic's effect type before the percent sign
		// is added.
		int effectValue = relicInfo.EffectV;
		string desc = string.Format("{0}: <color=#ffffff>{1}%</color>", effectName, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)relicInfo.Effect, effectValue));
		this._tItemDesc.text = desc;

	}
}
