using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;
using Tacticsoft;

/// <summary>
/// Mail list popup; it is also the TableView data source, with rows taken from the mail
/// controller's _mails.
/// </summary>
public class PopupMailBox : MonoBehaviour, IPopup, ITableViewDataSource {

	public TableViewCell m_cellPrefab;
	public TableView m_tableView;
	public Text _tNoneMail;

	void Awake ()
	{
	}

	public void GoActive()
	{
		bool isAlreadyRead = BTGameController.Instance.m_mailC.IsLoadedMail();
		m_tableView.dataSource = this;

		// Mail already loaded is shown from memory; otherwise a fetch starts and the list fills in
		// when GET_MAIL is reported back.
		if(isAlreadyRead) {
			m_tableView.ReloadData();
			if(BTGameController.Instance.m_mailC._mails.Count == 0) {
				_tNoneMail.gameObject.SetActive(true);
			}else {
				_tNoneMail.gameObject.SetActive(false);
			}
		}else {
			BTLambdaAPI.Instance.CallStartGetMail();
			BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.GET_MAIL, this.gameObject);
		}
		// TAKE_MAIL is registered on every opening, so the visible cells update after a mail is
		// claimed.
		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.TAKE_MAIL, this.gameObject);
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}

	public void RefreshMsg()
	{
		BTLambdaAPI.Instance.CallStartGetMail();
		BTLambdaAPI.Instance.RegistNotifyRequest(BT_REQUEST.GET_MAIL, this.gameObject);
	}
	
	/// <summary>
	/// Callback for registered requests; dict["req"] holds the BT_REQUEST value as a number.
	/// </summary>
	public void NotifyReq( System.Collections.IDictionary dict )
	{
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
		switch(req) {
		case BT_REQUEST.TAKE_MAIL:
			Range visibleRows = m_tableView.visibleRowRange;
			// Only visible rows are refreshed; rows off screen get their data again from
			// GetCellForRowInTableView when shown.
			for (int i = visibleRows.from; i < visibleRows.from+visibleRows.count; i++)
			{
				TableViewCell cell = m_tableView.GetCellAtRow(i);
				if (cell != null)
				{
					// Every cell comes from m_cellPrefab, so the cast to CellMail is expected to
					// succeed.
					CellMail c = cell as CellMail;
					c.ResetDisplay();
				}
			}
			break;
		case BT_REQUEST.GET_MAIL:
			if(BTGameController.Instance.m_mailC._mails.Count == 0) {
				_tNoneMail.gameObject.SetActive(true);
			}else {
				_tNoneMail.gameObject.SetActive(false);
			}
			m_tableView.ReloadData();
			break;
		}
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return BTGameController.Instance.m_mailC._mails.Count;
	}

	// This delegate should be defined to return the height that row should be. The row height may be different for each row and should be set based on the data in the tableview's data source.
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Row height follows screen width; for example 1080 px wide gives about 152 px per row.
		return Screen.width/7.1f;
	}

	// This delegate should be defined to return the cell that should be used for a row. It is recommended that the implementation use the tableView's "dequeueReusableCellWithIdentifier" method to take advantage of cells that have been previously created but are not currently used. If "reusableCell" does not return an existing cell, then you should instantiate a new cell.
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		CellMail cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellMail;
		// Create new if not reusable
		if (cell == null)
		{
			cell = (CellMail)Instantiate(m_cellPrefab);
		}
		// row is within 0.._mails.Count-1 because the row count comes from the same list.
		BTMail mail = BTGameController.Instance.m_mailC._mails[row];
		cell.Reset(mail);
		return cell;
	}

	
   // This is an optional delegate. You can define this method in order to be notified of when individual cells become eligible for reuse (are no longer visible), and whether they are currently visible.
   public void TableViewCellVisibilityChanged (int row, bool isVisible)
   {
       Debug.Log ("Row " + row + " visibility changed to " + isVisible);
   }
}
