/*
 * Either close button, when assigned, saves the local user's data, reloads the relic controller's
 * main table view and its inventory list and view, then closes the last popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCloseForRelicDetail : MonoBehaviour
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
				BTGameController.Instance.m_relicC.ReloadMainTableV();
				BTGameController.Instance.m_relicC.ReloadInvenList();
				BTGameController.Instance.m_relicC.ReloadInvenTableV();
				PopupManager.Instance.CloseLastPopup();
			});
		}
		
		if(_btnExit != null)
		{
			_btnExit.onClick.RemoveAllListeners();
			_btnExit.onClick.AddListener(()=>{
				
				BTLocalUser.Instance.SaveMB();
				BTGameController.Instance.m_relicC.ReloadMainTableV();
				BTGameController.Instance.m_relicC.ReloadInvenList();
				BTGameController.Instance.m_relicC.ReloadInvenTableV();
				PopupManager.Instance.CloseLastPopup();
			});
		}
	}
}
