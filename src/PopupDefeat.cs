/*
 * Implements the popup interface with empty activation methods, so opening it changes no state.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupDefeat : MonoBehaviour, IPopup
{
	public int _popupIndex;	

	public void GoActive()
	{
	}

	public void GoActive(UnityAction action)
	{
	}
}
