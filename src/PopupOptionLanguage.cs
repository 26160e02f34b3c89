/*
 * Shows the language choices in a reusable table view. GoActive sets the title, makes this object
 * the table's data source and reloads it. It then reads the saved "lang" preference. The table
 * asks back for a fixed four rows and resets each cell with its row index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Tacticsoft;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class PopupOptionLanguage : MonoBehaviour, IPopup, ITableViewDataSource {
    public Text _tTitle;
    public TableViewCell m_cellPrefab;
    public TableView m_tableView;

    LANGUAGE _selectedLanguageIndex;
    bool isLoaded;
    List<LANGUAGE> _langList;
    
    void Awake()
    {
    }

    public void GoActive()
    {
        _tTitle.text = BTDataManager.Instance.GetLocalizedString("uiLanguage");
        SystemLanguage sys = Application.systemLanguage;
        if (!isLoaded)
        {
            List<LANGUAGE> list = new List<LANGUAGE>();
            for (LANGUAGE left = 0; (int)left < 4; ++left)
                list.Add(left);
            isLoaded = true;
        }

        m_tableView.dataSource = this;
        m_tableView.ReloadData();
        // PlayerPrefs returns the default 0 when no "lang" key is stored.
        _selectedLanguageIndex = (LANGUAGE)PlayerPrefs.GetInt("lang", 0);
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }

    #region Tableview Delegate

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return 4;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Row height follows screen width; a 910-pixel-wide screen gives 100-pixel rows.
        return Screen.width / 9.1f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Cells are taken from the table's reuse pool, and a new one is instantiated from the
        // prefab only when none is free.
        CellLanguage cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellLanguage;

        if (cell == null)
        {
            cell = (CellLanguage)Instantiate(m_cellPrefab);
        }
        cell.Reset(row);
		return cell;
    }

    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
    }
    #endregion
}
