/*
 * Either close button, when assigned, saves the local user's data, reloads the deck controller's
 * main and inventory lists with their table views, then closes the last popup. Each list is
 * reloaded before its table view.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCloseForMinionDetail : MonoBehaviour
{
	public Button _btnExitTranparent;
	public Button _btnExit;
	
	void Start()
	{
		if(_btnExitTranparent != null)
		{
			_btnExitTranparent.onClick.RemoveAllListeners();
			_btnExitTranparent.onClick.AddListener(()=>{
				
				// This is the same sequence as the other button's handler, so a change to one must
				// be copied to the other.
				BTLocalUser.Instance.SaveMB();
				BTGameController.Instance.m_myDeckC.ReloadMainList();
				BTGameController.Instance.m_myDeckC.ReloadMainTableV();
				BTGameController.Instance.m_myDeckC.ReloadInvenList();
				BTGameController.Instance.m_myDeckC.ReloadInvenTableV();
				PopupManager.Instance.CloseLastPopup();
			});
		}
		
		if(_btnExit != null)
		{
			_btnExit.onClick.RemoveAllListeners();
			_btnExit.onClick.AddListener(()=>{
				
				BTLocalUser.Instance.SaveMB();
				BTGameController.Instance.m_myDeckC.ReloadMainList();
				BTGameController.Instance.m_myDeckC.ReloadMainTableV();
				BTGameController.Instance.m_myDeckC.ReloadInvenList();
				BTGameController.Instance.m_myDeckC.ReloadInvenTableV();
				PopupManager.Instance.CloseLastPopup();
			});
		}
	}
}
