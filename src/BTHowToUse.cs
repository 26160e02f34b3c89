/*
 * Hides this panel and closes the tutorial passed to Init when the child exit button is clicked,
 * so Init must run before the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTHowToUse : MonoBehaviour 
{
	private BTTutorial _tuto;

	void Start () 
	{
		Button btnExit = GetComponentInChildren<Button>();
		btnExit.onClick.RemoveAllListeners();
		btnExit.onClick.AddListener(() =>
		{
			gameObject.SetActive(false);
			_tuto.CloseTuto();
		});
	}

	public void Init(BTTutorial t)
	{
		_tuto = t;
	}
}
