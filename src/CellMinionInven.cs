/*
 * Lays out owned-minion slots in an inventory table row. Each CellPartMinionInven creates a minion
 * frame from a Resources prefab the first time it is used and stretches it over its image. SetItem
 * then shows the minion, with a tap opening its detail by id, and Clear empties the slot and hides
 * the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellMinionInven : TableViewCell{

	public CellPartMinionInven[] _parts;
}

public class CellPartMinionInven : MonoBehaviour{
	public BTMinionData _item;
	public Image _img;
	private FrameMinion _frameMinion;
	private bool isLoaded = false;

	/// <summary>
	/// The frame prefab is created once per slot, with zero offsets and full anchors so it fills
	/// _img. Later calls reuse it through isLoaded. item must be non-null, because RefreshDisplay
	/// reads its fields.
	/// </summary>
	public void SetItem(BTMinionData item){
		_item = item;
		if( isLoaded == false ){
            GameObject prefab = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
			prefab.transform.SetParent(_img.transform);
			prefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Image img = prefab.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0, 0);
			img.rectTransform.anchorMax = new Vector2(1, 1);
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			_frameMinion = prefab.GetComponent<FrameMinion>();
			isLoaded = true;
		}
		RefreshDisplay();
	}

	/// <summary>
	/// The frame is created here too when it does not exist yet, so a slot that starts empty is
	/// ready for a later SetItem. Clearing only hides the frame.
	/// </summary>
	public void Clear(){
		_item = null;
		if( isLoaded == false ){
			GameObject prefab = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
			prefab.transform.SetParent(_img.transform);
			prefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Image img = prefab.GetComponent<Image>();
			img.rectTransform.anchorMin = new Vector2(0, 0);
			img.rectTransform.anchorMax = new Vector2(1, 1);
			img.rectTransform.offsetMin = new Vector2(0, 0);
			img.rectTransform.offsetMax = new Vector2(0, 0);
			_frameMinion = prefab.GetComponent<FrameMinion>();
			isLoaded = true;
		}
		_frameMinion.gameObject.SetActive(false);
	}

	private void RefreshDisplay(){
		_frameMinion.gameObject.SetActive(true);
		// The callback reads _item when tapped, so it opens the detail for the slot's current
		// minion.
		_frameMinion.Reset(_item._index, _item._reinforce.GetValue(), true, ()=>{
			BTGameController.Instance.m_myDeckC.ShowDetail(_item.GetId());
		});
	}
}
