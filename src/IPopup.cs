using UnityEngine.Events;

/// <summary>
/// A popup that PopupManager.Show opens: GoActive(action) when the caller gives an action,
/// GoActive() otherwise.
/// </summary>
public interface IPopup
{
	void GoActive();
	void GoActive(UnityAction action);
}
