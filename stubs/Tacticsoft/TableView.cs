// Replacement for Tacticsoft TableView: a list that asks its data source for the number of rows and a
// cell for each row, and holds those cells as its children in row order. Here every row counts as
// visible (there is no viewport to scroll), so ReloadData makes a cell for each row. Cells of the previous
// load are handed out again through GetReusableCell, kept inactive until then. Setting dataSource reloads
// on the table's next Update, as does ReloadData at once.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Tacticsoft
{
	public class TableView : MonoBehaviour
	{
		// Runtime state, not copied by Instantiate (as in Unity, where it is not serialized).
		[System.NonSerialized]
		private ITableViewDataSource m_dataSource;
		[System.NonSerialized]
		private bool m_requiresReload;
		[System.NonSerialized]
		private List<TableViewCell> m_rowCells = new List<TableViewCell>();
		[System.NonSerialized]
		private List<TableViewCell> m_reusableCells = new List<TableViewCell>();

		public ITableViewDataSource dataSource {
			get { return m_dataSource; }
			set { m_dataSource = value; m_requiresReload = true; }
		}

		public Range visibleRowRange {
			get { return new Range(0, m_rowCells.Count); }
		}

		public void ReloadData()
		{
			m_requiresReload = false;
			foreach (TableViewCell cell in m_rowCells) {
				if (cell) {
					cell.gameObject.SetActive(false);
					m_reusableCells.Add(cell);
				}
			}
			m_rowCells.Clear();
			if (m_dataSource == null)
				return;

			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			for (int row = 0; row < rows; row++) {
				TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
				m_reusableCells.Remove(cell);
				cell.transform.SetParent(transform);
				cell.transform.SetAsLastSibling();
				cell.gameObject.SetActive(true);
				m_rowCells.Add(cell);
			}
		}

		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			for (int i = 0; i < m_reusableCells.Count; i++) {
				TableViewCell cell = m_reusableCells[i];
				if (cell && cell.reuseIdentifier == reuseIdentifier) {
					m_reusableCells.RemoveAt(i);
					return cell;
				}
			}
			return null;
		}

		public TableViewCell GetCellAtRow(int row)
		{
			if (row < 0 || row >= m_rowCells.Count)
				return null;
			return m_rowCells[row];
		}

		void Update()
		{
			if (m_requiresReload)
				ReloadData();
		}
	}
}
