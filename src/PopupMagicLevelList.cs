/*
 * A magic level popup shows one magic's icon, name and current-level description, and serves as
 * the data source for a table of level rows. GoActive takes the magic index from PanelParam,
 * points the table at this object and reloads it. It then reads the magic's current level and that
 * level's parameters to format the description. The table callbacks build each row from the stored
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tacticsoft;
using System.Collections.Generic;

public class PopupMagicLevelList : MonoBehaviour, IPopup, ITableViewDataSource
{	
	public Image _imgMagic;
	public Text _tMaigicName;
	public Text _tLevDesc;
	public TableViewCell m_cellPrefab = null;
	public TableView m_tableView = null;
	public Image m_magicIcon;
	public Text m_magicName;

	private int _magicIndex;
	
	void Awake()
	{
	}

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		// The index is stored before ReloadData because the cell callback reads it to fill rows.
		_magicIndex = param.GetParamIndex();
		m_magicIcon.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_magicIndex];
		m_magicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicIndex));
		m_tableView.dataSource = this;
		m_tableView.ReloadData();

		_imgMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[_magicIndex];
		_tMaigicName.text = BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicIndex));
		List<BTMagicData> magicDatas = BTGameController.Instance.m_magicC.GetAllMagicDatas();
		// The magic list is indexed by the magic index, so it must contain that position.
		BTMagicData magicData = magicDatas[_magicIndex];
		int currLev = magicData._level;
		int paramLev;
		int paramTime;
		int paramPercent;
		// The three out values mean different things for each magic, so each branch below formats
		// them differently.
		BTDataManager.Instance.GetParamFromLev(_magicIndex, currLev, out paramLev, out paramTime, out paramPercent);
		string magicDesc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", _magicIndex));
		if(_magicIndex == 0)
		{
			// Magic 0 treats paramLev as a minion index for name key m{n}, and passes paramTime as
			// the first placeholder.
			string minionName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", paramLev));			
			_tLevDesc.text = string.Format(magicDesc, paramTime, minionName);
		}
		else if(_magicIndex == 1)
		{
			// Magics 1, 2 and 5 combine paramLev and paramTime into one BTDouble for display.
			BTDouble number = new BTDouble(paramLev, paramTime);
			_tLevDesc.text = string.Format(magicDesc, paramPercent, number.GetStringNum());
		}
		else if(_magicIndex == 2)
		{
			BTDouble number = new BTDouble(paramLev, paramTime);
			_tLevDesc.text = string.Format(magicDesc, number.GetStringNum());
		}
		else if(_magicIndex == 3)
		{
			// Magics 3, 4, 6 and 7 show paramLev in tenths; for example, 25 prints 2.5.
			_tLevDesc.text = string.Format(magicDesc, paramLev * 0.1f);
		}
		else if(_magicIndex == 7)
		{
			_tLevDesc.text = string.Format(magicDesc, paramLev * 0.1f, paramTime, paramPercent);
		}
		else if(_magicIndex == 5)
		{			
			BTDouble number = new BTDouble(paramLev, paramTime);
			// Here paramPercent is also shown in tenths, after the number.
			float percent = paramPercent * 0.1f;
			_tLevDesc.text = string.Format(magicDesc, number.GetStringNum(), percent);
		}
		else if(_magicIndex == 4 || _magicIndex == 6)
		{
			_tLevDesc.text = string.Format(magicDesc, paramLev * 0.1f);
		}
		else
		{
			// Any other index passes the three raw values.
			_tLevDesc.text = string.Format(magicDesc, paramLev, paramTime, paramPercent);
		}
	}

	public void GoActive(UnityAction action)
	{
		
	}	

	/////////////////////////////////////////////////////////////////////
	//tableview
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		// The table always has ten rows, and row indexes 0 through 9 are passed to the cell.
		return 10;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Row height scales with screen width; for example, a width of 1080 pixels gives about
		// 152.
		return Screen.width / 7.1f;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// A pooled cell is reused by the prefab's identifier, and a new one is instantiated only
		// when none is free. The cast expects the prefab to be a CellMagicLevel.
		CellMagicLevel cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMagicLevel;
		
		if( cell == null )
		{
			cell = (CellMagicLevel)Instantiate(m_cellPrefab);
		}
		
		// Each cell is reset with the stored magic index and its row, so reused cells show current
		// data.
		cell.Reset(_magicIndex, row);
		return cell;
	}
	
	public void TableViewCellVisibilityChanged( int row, bool isVisible )
	{
		// Visibility changes are only logged.
		Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
	}
}
