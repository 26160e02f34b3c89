/*
 * At Start, drops the attached Button's code-added listeners so that a click opens
 * POPUP.OPTION_LANGUAGE through PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowLanguage : MonoBehaviour
{
	void Start()
	{
		Button b = this.GetComponent (typeof(Button)) as Button;
		
		b.onClick.RemoveAllListeners();
		b.onClick.AddListener(()=>{
			PopupManager.Instance.Show(POPUP.OPTION_LANGUAGE);
		});
	}
}
