/*
 * Shows one relic slot in an inventory row. SetItem creates a relic frame from a Resources prefab
 * once, stretches it over _img and refreshes the slot. RefreshDisplay shows the relic's name, an
 * effect line whose value grows with reinforcement, and a frame that opens the relic's inventory
 * detail when tapped. Clear forgets the item and hides the main button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellPartRelicInven : MonoBehaviour{
	public BTRelicData _item;
	public Image _img;
	public Button _btnMain;
	public Text _tName;
	public Text _tDesc0;
	private FrameRelic _frame;
	private bool isLoaded = false;

	private void Awake(){
	}

	/// <summary>
	/// The frame is created only once per slot; isLoaded stops later calls from adding more copies
	/// under _img.
	/// </summary>
	public void SetItem(BTRelicData item){
		_item = item;
		if( isLoaded == false ){
			GameObject prefab = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			prefab.transform.SetParent(_img.transform);
			prefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Image img = prefab.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0, 0);
			img.rectTransform.anchorMax = new Vector2(1, 1);
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			_frame = prefab.GetComponent<FrameRelic>();
			isLoaded = true;
		}
		RefreshDisplay();
	}

	/// <summary>
	/// The frame is prepared even when emptying the slot, so later SetItem calls only refresh. The
	/// main button is hidden, not the frame.
	/// </summary>
	public void Clear(){
		_item = null;
		if( isLoaded == false ){
			GameObject prefab = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			prefab.transform.SetParent(_img.transform);
			prefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Image img = prefab.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0, 0);
			img.rectTransform.anchorMax = new Vector2(1, 1);
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			_frame = prefab.GetComponent<FrameRelic>();
			isLoaded = true;
		}
		_btnMain.gameObject.SetActive(false);
	}

	private void RefreshDisplay(){
		_btnMain.gameObject.SetActive(true);
		// The main button is shown even for a null item, but no text or frame is updated then.
		if( _item != null ){
			_tName.text = BTDataManager.Instance.GetLocalizedString( string.Format("r{0}", _item._index) );
			BT_DB.RelicParam param = BTDataManager.Instance.GetRelicInfo(_item._index);
			string effectName = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", param.Effect) );
			int effectValue = param.EffectV;
			int effectVUp = param.EffectUp;
			// The effect grows linearly with reinforcement: EffectV 10, EffectUp 2 and reinforce 3
			// give 10 + 6 = 16. The relic controller then turns that into the displayed
			// percentage.
			effectValue += (effectVUp * _item._reinforce.GetValue());
			string desc = string.Format("<color=#DDA65FFF>{0}:</color> {1}%", effectName, 
				BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)param.Effect, effectValue));
			_tDesc0.text = desc;
			_frame.Reset(_item._index, _item._reinforce.GetValue(), true, ()=>{
				// Reads _item when tapped, so the detail follows the slot's current relic.
				BTGameController.Instance.m_relicC.ShowDetailFromInven(_item.GetId());
			});
		}
	}
}
