/*
 * Colours a tab label from a bool, dark when on and light when off; both colours are public and
 * can be set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TextToggle : MonoBehaviour
{

	public Text _TextTab;

	public Color _onColor = new Color((50.0f/255.0f), (33.0f/255.0f), (9.0f/255.0f));
	public Color _offColor = new Color((166.0f/255.0f), (137.0f/255.0f), (119.0f/255.0f));

	public void ToggleColor (bool isOn)
	{
		if (isOn)
		{
			_TextTab.color = _onColor;
		}else
		{
			_TextTab.color = _offColor;
		}
	}
}
