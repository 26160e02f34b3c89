/*
 * Lists relics that can replace the one in a gear slot, where PanelParam's id is the currently
 * equipped relic (0 for none) and its index is the gear slot. GoActive builds one Frame Relic for
 * the current relic on the first call. It then refills _gearItems with every relic of that gear
 * index except the equipped one, sorts it, and hands itself to the TableView as data source. The
 * table pulls its row count, heights and cells from _gearItems. The header shows the equipped
 * relic's name and its effect scaled by reinforcement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using UnityEngine.Analytics;

public class PopupRelicSlotChange : MonoBehaviour, IPopup, ITableViewDataSource
{
	public Text _tName;
	public Text _tDesc;
	public Text _tGuideNoneRelic;
	
	/// <summary>
	/// Candidate relics for the table, created on the first GoActive and rebuilt on each one.
	/// </summary>
	List<BTRelicData> _gearItems;
	
	public CellRelicSlotChange m_cellPrefab;
	public TableView m_tableV;

	public Image _imgRelicCurrentEquip;
	FrameRelic _frameRelic;
	
	bool isLoad;

	public PopupRelicSlotChange()
	{
	}


	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		
	}
	
	public void GoActive()
	{
		if(!isLoad){
			this._gearItems = new List<BTRelicData>();

			GameObject go2 = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go2.transform.SetParent (_imgRelicCurrentEquip.transform);
			go2.transform.localScale = new Vector3(1f,1f,1f);
			
			Image img2 = go2.GetComponent<Image>();
			img2.rectTransform.anchorMin = new Vector2(0f, 0f);
			img2.rectTransform.anchorMax = new Vector2(1f, 1f);
			img2.rectTransform.offsetMin = new Vector2(0f, 0f);
			img2.rectTransform.offsetMax = new Vector2(0f, 0f);
			this._frameRelic = go2.GetComponent<FrameRelic>();
			isLoad = true;
		}


		PanelParam pp = GetComponent<PanelParam> ();
		uint currMinionId = pp.GetParam ();
		int gearIndex = pp.GetParamIndex ();
		
		
		this._gearItems.Clear();
		List<BTItem> items = BTGameController.Instance.m_relicC.GetAllItemList();
		for(int i=0; i<items.Count; i++){
			BTItem item = items[i];
			
			BTRelicData md = item as BTRelicData;
			// Items that are not BTRelicData fail the cast and are skipped by the null check.
			if(md != null && (int)md._gearIndex == gearIndex){
				if(currMinionId == item.GetId()){
					continue;
				}
				
				this._gearItems.Add (md);
			}
		}
		
		
		this._gearItems.Sort(CompareRank);

		if(this._gearItems.Count == 0){
			this._tGuideNoneRelic.gameObject.SetActive(true);
		}
		else{
			this._tGuideNoneRelic.gameObject.SetActive(false);
		}

		// An id of 0 means the slot is empty, so the frame is hidden and the description blanked.
		if(currMinionId == 0){
			this._frameRelic.Hide();
			this._tName.text = BTDataManager.Instance.GetLocalizedString("uiNoneCurrentRelic");
			this._tDesc.text = string.Empty;
		}
		else{
			BTItem item = BTGameController.Instance.m_relicC.GetData(currMinionId);
			this._frameRelic.Reset(item._index, item._reinforce.GetValue(), true, null);
			this._tName.text = string.Format("{0} <color=#5FF34BFF>{1}</color>", 
			                                 BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", item._index)), 
			                                 BTDataManager.Instance.GetLocalizedString("uiEquiping"));


			
			BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(item._index);

			string effectName = BTDataManager.Instance.GetLocalizedString(string.Format("re{0}", relicInfo.Effect));
			
			int effectValue = relicInfo.EffectV;
			int upValue = relicInfo.EffectUp;
			// The effect grows linearly with reinforcement: EffectV 10, EffectUp 2 and reinforce 3
			// give 10 + 2 * 3 = 16.
			effectValue += upValue * item._reinforce.GetValue();
			
			string desc = string.Format("<color=#DDA65FFF>{0}:</color> {1}%", effectName, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)relicInfo.Effect, effectValue));
			this._tDesc.text = desc;

		}
		
		
		
		// Set after _gearItems is filled and sorted, so the table reads the final list.
		this.m_tableV.dataSource = this;
	}
	
	
	/// <summary>
	/// Orders higher rank first, then higher reinforcement first: ranks 5 and 3 put 5 ahead, and at
	/// equal rank reinforce 4 comes before reinforce 2.
	/// </summary>
	int CompareRank(BTItem itemX, BTItem itemY){
		int vX = itemX._rank;
		int vY = itemY._rank;
		if(vX == vY){
			int vXr = itemX._reinforce.GetValue();
			return itemY._reinforce.GetValue().CompareTo(vXr);
		}
		return vY.CompareTo (vX);
	}
	
	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return _gearItems.Count;
	}
	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		// Row height is a fixed share of the screen width; a screen 1080 pixels wide gives rows of
		// about 177.
		return (float)Screen.width/6.1f;
	}
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		BTRelicData gearData = _gearItems[row];

		CellRelicSlotChange cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellRelicSlotChange;
		if (cell == null) {
			cell = (CellRelicSlotChange)Instantiate(m_cellPrefab);
		}
		cell.Reset(gearData);
		return cell;
	}
}
