/*
 * Wires the transparent backdrop button and the exit button, each only if assigned, so that either
 * one closes the most recent popup through the popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBase : MonoBehaviour
{
	public Button _btnExitTranparent;
	public Button _btnExit;
	
	void Start()
	{
		if(_btnExitTranparent != null)
		{
			_btnExitTranparent.onClick.RemoveAllListeners();
			_btnExitTranparent.onClick.AddListener(()=>{
				
				PopupManager.Instance.CloseLastPopup();
			});
		}
		
		if(_btnExit != null)
		{
			_btnExit.onClick.RemoveAllListeners();
			_btnExit.onClick.AddListener(()=>{
				
				PopupManager.Instance.CloseLastPopup();
			});
		}
	}
}
