// Replacement for Tacticsoft TableView's data source interface: what a TableView asks for each row.
namespace Tacticsoft
{
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);
		float GetHeightForRowInTableView(TableView tableView, int row);
		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}
}
