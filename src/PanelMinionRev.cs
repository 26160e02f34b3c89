/*
 * Shows the evolution ("revolution") view for an owned minion: one target frame, five material
 * frames with owned counts, and the diamond cost. RefreshDisplay builds the frames once, reads the
 * item id from the owner's PanelParam, resets the deck controller's material and evolution state,
 * then calls RefreshMaterialMinions. That method also redraws itself after a material is swapped,
 * and it decides whether the evolve button is enabled. PanelParam is the small holder popups use
 * to pass an id and an object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PanelMinionRev : MonoBehaviour
{
	public PopupMinionDetail _owerPopup;
	public Button _btnRev;
	public Text _tRevCost;

	public Image _imgFrameRev;
	public Image[] _imgFrameMaterials;

	FrameMinion _frameRev;
	FrameMinion[] _frameMaterials;
	Text[] _tNumMaterials;

	
	bool _isLoaded = false;

	void Awake(){
	}

	// Use this for initialization
	void Start ()
	{
		// The target id is read from the deck controller at click time; 0 does nothing, otherwise
		// the revolution popup gets the item's minion index.
		_btnRev.onClick.RemoveAllListeners ();
		_btnRev.onClick.AddListener (() => {
			uint itemId = BTGameController.Instance.m_myDeckC.GetRevolutionTargetId();
			if(itemId != 0){
				BTItem item = BTGameController.Instance.m_myDeckC.GetData(itemId);
				PopupManager.Instance.Show(POPUP.MINION_REVOLUTION,0,item._index);
			}
		});
	}

	public void RefreshDisplay(){
		
		// Needs at least five entries in _imgFrameMaterials; each count text is the first Text
		// found under its slot image.
		if(_isLoaded == false){
			GameObject frameMinion = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
			frameMinion.transform.SetParent(_imgFrameRev.transform);
			frameMinion.transform.localScale = new Vector3(1f, 1f, 1f);
			Image image = frameMinion.GetComponent<Image>();
			
			image.rectTransform.anchorMin = new Vector2(0, 0);
			image.rectTransform.anchorMax = new Vector2(1, 1);
			image.rectTransform.offsetMin = new Vector2(0, 0);
			image.rectTransform.offsetMax = new Vector2(0, 0);
			
			_frameRev = frameMinion.GetComponent<FrameMinion>();

			_frameMaterials = new FrameMinion[5];
			_tNumMaterials = new Text[5];
			for(int i = 0 ; i < 5; i++){
				GameObject frameMinion2 = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
				frameMinion2.transform.SetParent(_imgFrameMaterials[i].transform);
				frameMinion2.transform.localScale = new Vector3(1f, 1f, 1f);
				Image image2 = frameMinion2.GetComponent<Image>();
				
				image2.rectTransform.anchorMin = new Vector2(0, 0);
				image2.rectTransform.anchorMax = new Vector2(1, 1);
				image2.rectTransform.offsetMin = new Vector2(0, 0);
				image2.rectTransform.offsetMax = new Vector2(0, 0);
				
				_frameMaterials[i] = frameMinion2.GetComponent<FrameMinion>();
				_tNumMaterials[i] = _imgFrameMaterials[i].GetComponentInChildren<Text>();
			}
			_isLoaded = true;
		}

		PanelParam pp = _owerPopup.GetComponent<PanelParam>();
		uint itemId = pp.GetParam();
		// With no item id the panel keeps its previous contents.
		if(itemId == 0){
			return;
		}

		// The controller's material selection and evolution target are reset before the slots read
		// from it.
		BTGameController.Instance.m_myDeckC.ClearMaterial();
		BTGameController.Instance.m_myDeckC.ResetRevolution(itemId);

		RefreshMaterialMinions(itemId);
	}

	/// <summary>
	/// Each of the five material slots is hidden when its table entry is -1; otherwise it shows an
	/// "owned / 1" count. Zero owned turns the count red, opens the spec popup on tap and blocks
	/// evolution; otherwise the chosen material's reinforce is shown and tapping opens a change
	/// popup whose callback reruns this method. E.g. only Material0 set and two owned gives one
	/// white "2 / 1" slot with evolution allowed.
	/// </summary>
	public void RefreshMaterialMinions(uint itemId){
		BTItem item = BTGameController.Instance.m_myDeckC.GetData(itemId);	
		BTMinionData md = item as BTMinionData;
		BT_DB.MinionParam mp = BTDataManager.Instance.GetMinionInfo(md._index);
		
		BT_DB.RevParam revParam = BTDataManager.Instance.GetRevolutionMinionInfo(md._index);
		
		bool enableRev = true;
		if(revParam != null){
			int revolutionMinionIndex = revParam.RevIndex;
			for(int i = 0 ; i < 5; i++){
				int materialIndex = -1;
				
				if(i == 0){
					materialIndex = revParam.Material0;
				}else if(i == 1){
					materialIndex = revParam.Material1;
				}else if(i == 2){
					materialIndex = revParam.Material2;
				}else if(i == 3){
					materialIndex = revParam.Material3;
				}else if(i == 4){
					materialIndex = revParam.Material4;
				}
				
				if(materialIndex != -1){
					_frameMaterials[i].gameObject.SetActive(true);
					_tNumMaterials[i].gameObject.SetActive(true);

					List<uint> hasList = BTGameController.Instance.m_myDeckC.GetIdsFromIndex(materialIndex);
					_tNumMaterials[i].text = string.Format("{0} / 1", hasList.Count);
					
					if(hasList.Count == 0){
						_tNumMaterials[i].color = Color.red;
						_frameMaterials[i].Reset(materialIndex,0,false,delegate {
							PopupManager.Instance.Show(POPUP.MINION_SPEC,0,materialIndex);
						});
						enableRev = false;
					}else{
						uint revMaterId = BTGameController.Instance.m_myDeckC.GetRevMaterialIdFromIndex(materialIndex);
						_tNumMaterials[i].color = Color.white;
						BTItem item2 = BTGameController.Instance.m_myDeckC.GetData(revMaterId);	
						BTMinionData md2 = item2 as BTMinionData;
						int mtIndex = md2._index;
						_frameMaterials[i].Reset(materialIndex,md2._reinforce.GetValue(), true,delegate {
							PopupManager.Instance.Show(POPUP.MINION_REV_CHANGE,0,mtIndex,delegate {
								RefreshMaterialMinions(itemId);
							});
						});
					}
				}else{
					_frameMaterials[i].gameObject.SetActive(false);
					_tNumMaterials[i].gameObject.SetActive(false);
				}
				
			}

			_frameRev.Reset(revolutionMinionIndex, 0, true,delegate {
				PopupManager.Instance.Show(POPUP.MINION_SPEC,0,revolutionMinionIndex);
			});
		}else{
			for(int i = 0 ; i < 5; i++){
				_frameMaterials[i].gameObject.SetActive(false);
			}
			// Without evolution data the material frames are hidden and evolution is blocked.
			enableRev = false;
		}
		
		
		// Cost is indexed by rank in Defs.COST_REVOLUTION; the button is enabled only when
		// diamonds suffice and every material is present, and a shortfall of diamonds also reddens
		// the cost.
		_tRevCost.text = string.Format("{0}", Defs.COST_REVOLUTION[mp.Rank]);

		//확인버튼
		if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND,Defs.COST_REVOLUTION[mp.Rank]) == false){
			_btnRev.interactable = false;
			_tRevCost.color = Color.red;
		}else{
			_tRevCost.color = Color.white;
			if(enableRev == true){
				_btnRev.interactable = true;
			}else{
				_btnRev.interactable = false;
			}
		}
	}
}

/// <summary>
/// Per-popup parameters: an item id and an arbitrary object set together by SetParam.
/// </summary>
public class PanelParam : MonoBehaviour {
	public uint _id;
	public object _obj;

	public void SetParam(uint itemId, object index){
		_id = itemId;
		_obj = index;
	}
	public uint GetParam(){
		return _id;
	}
	public int GetParamIndex(){
		// Unboxes _obj, so it must hold a boxed int; any other type or null throws.
		return (int)_obj;
	}
	public object GetParamObj(){
		return _obj;
	}
}
