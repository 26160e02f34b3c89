/*
 * Implements the popup interface with empty activation handlers, so opening it changes nothing.
 */
using UnityEngine;

public class PopupNoAds : MonoBehaviour, IPopup
{
    public void GoActive()
    {
    }
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
    }
}
