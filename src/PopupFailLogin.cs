/*
 * Only holds a description text and a button reference, with no behavior of its own.
 */
using UnityEngine.UI;

public class PopupFailLogin : UnityEngine.MonoBehaviour
{
	public Text _desc;
	public Button _btn;
}
