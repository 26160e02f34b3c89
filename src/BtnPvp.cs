/*
 * Replaces the Button's click listeners with one that calls RequestPVPEnter on the controller's
 * m_pvpC.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BtnPvp : MonoBehaviour 
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate { 
			BTGameController.Instance.m_pvpC.RequestPVPEnter(); 
		} );
	}
}
