/*
 * Shows the local user id in its Text once the FIRST_STAGE50 tutorial is done; otherwise the text
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkUserId : MonoBehaviour 
{
	void Start()
	{
		Text text = GetComponent<Text>();

		bool isTuto = BTLocalUser.Instance.GetTutorialDone( TUTORIAL_INDEX.FIRST_STAGE50 );

		if(isTuto)
		{
			text.text = BTLocalUser.Instance.GetUserId();
		}
		else
		{
			text.text = string.Empty;
		}
	}
}
