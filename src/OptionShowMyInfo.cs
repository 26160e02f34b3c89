/*
 * Makes this object's Button open the info popup, but only once the tutorial step is done; before
 * that it shows the common lock popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowMyInfo : MonoBehaviour
{
	void Start()
	{
		Button b = this.GetComponent (typeof(Button)) as Button;
		
		b.onClick.RemoveAllListeners();
		b.onClick.AddListener(()=>{
			bool tutorialDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
			if(!tutorialDone)
			{
				PopupManager.Instance.Show(POPUP.COMMON, 0, COMMON_POP.LOCK);
				return;
			}
			PopupManager.Instance.Show(POPUP.OPTION_INFO);
		});
	}
}
