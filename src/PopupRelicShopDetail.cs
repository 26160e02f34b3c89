/*
 * Shows a shop relic's detail: a Frame Relic built once under _imgFrame, the localized relic name
 * and the max-level label, all keyed by the PanelParam index. GoActive must run before
 * RefreshDisplayAll, since the frame and _itemIndex are only set there.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRelicShopDetail : MonoBehaviour, IPopup
{
	public Image _imgFrame;
	FrameRelic _frameRelic;

	public Text _tRelicName;
	
	public Text _tMaxLevel;
	
	int _itemIndex;
	
	bool isLoaded;
	
	
	public PopupRelicShopDetail()
	{
	}
	
	void Awake(){
	}

	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam>();
		_itemIndex = pp.GetParamIndex();
		
		if(!isLoaded){
			GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent (_imgFrame.transform);
			go.transform.localScale = new Vector3(1f,1f,1f);
			
			Image img = go.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0f, 0f);
			img.rectTransform.anchorMax = new Vector2(1f, 1f);
			img.rectTransform.offsetMin = new Vector2(0f, 0f);
			img.rectTransform.offsetMax = new Vector2(0f, 0f);
			_frameRelic = go.GetComponent<FrameRelic>();
			this.isLoaded = true;
		}
	
		// The frame is drawn at reinforcement 0 here and again in RefreshDisplayAll, which repeats
		// the same Reset.
		_frameRelic.Reset(_itemIndex, 0, true, null);
		_tRelicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", _itemIndex));
		_tMaxLevel.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString("uiMaxRelicLevel"));
		RefreshDisplayAll();
	}
	
	public void RefreshDisplayAll(){
		_frameRelic.Reset(_itemIndex, 0, true, null);
	}
	
	public void GoActive(UnityEngine.Events.UnityAction action){
		
	}
}
