/*
 * Shows a tutorial's text pages and then finishes it. Reset loads the data for an index, wires
 * Continue to step through the texts and Confirm to RefreshHowToUse, and for some indexes also
 * triggers a hint elsewhere in the game. RefreshHowToUse either closes at once or opens a
 * name-input panel that calls CloseTuto later. CloseTuto records the tutorial as done, saves, and
 * may show a reward popup.
 */
using UnityEngine;

using UnityEngine.UI;

public class BTTutorial : MonoBehaviour 
{
	public GameObject _goNovel;
	public Text _tText;
	public Button _btnConfirm;
	public Button _btnContinue;

	private TUTORIAL_INDEX _tutorialIndex;
	private BTTutoData _tutoData;
	private int _textIndex;
	private BTHowToUse _howToUse;

	void Start () 
	{
		
	}

	public void Reset(TUTORIAL_INDEX tutorialIndex)
	{
		gameObject.SetActive(true);
		_goNovel.SetActive(true);

		_tutorialIndex = tutorialIndex;
		_tutoData = BTGameController.Instance.m_tutoC.GetTutoData(tutorialIndex);
		_textIndex = 0;

		_btnConfirm.onClick.RemoveAllListeners();
		// Every branch wires Confirm to RefreshHowToUse; they differ only in the extra hint each
		// one triggers.
		if(tutorialIndex == TUTORIAL_INDEX.FIRST_STAGE50)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
		}
		else if(tutorialIndex == TUTORIAL_INDEX.FIRST_PRESS_QUEST)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
			BTGameController.Instance.m_questC.ActiveQuestArrowOpen_Conditionally();
		} 
		else if(tutorialIndex == TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
			BTGameController.Instance.m_questC.ActiveQuestArrowStart_Conditionally();
		} 
		else if(tutorialIndex == TUTORIAL_INDEX.FIRST_PRESS_QUEST_START)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
			// Calls ShowMinionArrow_Conditionally on the start tab's object after a delay of 5.
			BTGameController.Instance.m_magicC.Start_Timer(BTGameController.Instance._tabStart.gameObject, "ShowMinionArrow_Conditionally", 5f);
		}
		else if(tutorialIndex == TUTORIAL_INDEX.FIRST_MINION)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
			BTGameController.Instance.m_myDeckC.ActiveArrowUpgrade_Conditionally();
		}
		else if(tutorialIndex == TUTORIAL_INDEX.FIRST_PRESS_MINION_UPGRADE)
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
			bool isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_MINION_DETAIL);
			// The detail arrow is skipped once the detail tutorial is already done.
			if(false == isDone)
			{
				BTGameController.Instance.m_myDeckC.ActiveArrowDetail_Conditionally();
			}
		}
		else
		{
			_btnConfirm.onClick.AddListener(RefreshHowToUse);
		}

		_btnContinue.onClick.RemoveAllListeners();
		_btnContinue.onClick.AddListener(() => {
			_textIndex++;
			RefreshText();
		});

		RefreshText();
	}

	private void RefreshText()
	{
		// Continue shows until the last page, then Confirm replaces it: with three texts, indexes
		// 0 and 1 show Continue and index 2 shows Confirm. The text list must hold at least one
		// entry, as index 0 is read at once.
		if(_textIndex + 1 >= _tutoData._texts.Count)
		{
			_btnContinue.gameObject.SetActive(false);
			_btnConfirm.gameObject.SetActive(true);
		}
		else
		{
			_btnContinue.gameObject.SetActive(true);
			_btnConfirm.gameObject.SetActive(false);
		}
			
		string uskey = _tutoData._texts[_textIndex];
		string localized = BTDataManager.Instance.GetLocalizedString(uskey);
		if(_tutorialIndex == TUTORIAL_INDEX.REBIRTH)
		{
			// Rebirth text takes the total rebirth count and the medal amount as format arguments
			// 0 and 1.
			localized = string.Format(localized, BTLocalUser.Instance.GetArchievement_totalRebirth(), BTLocalUser.Instance.GetRebirthMedals_ForLogTemp());
		}
		_tText.text = localized;
	}

	private void RefreshHowToUse()
	{
		if(_tutoData._type == TUTORIAL_TYPE.TEXT_ONLY)
		{
			CloseTuto();
		}
		else if(_tutoData._type == TUTORIAL_TYPE.INPUT_TEXT)
		{
			GameObject goInput = Instantiate(Resources.Load("UI/Tutorial/InputName")) as GameObject;
			goInput.transform.SetParent(gameObject.transform);
			goInput.transform.localScale = new Vector3(1f, 1f, 1f);
			Image imageRect = goInput.GetComponent<Image>();
			// Anchors at the corners with zero offsets stretch the panel to fill this object.
			imageRect.rectTransform.anchorMin = new Vector2(0,0);
			imageRect.rectTransform.anchorMax = new Vector2(1,1);
			imageRect.rectTransform.offsetMin = new Vector2(0,0);
			imageRect.rectTransform.offsetMax = new Vector2(0,0);

			BTInputName input = goInput.GetComponent<BTInputName>();
			input.Init(this);
		}
		else
		{
			CloseTuto();
		}
	}

	public void CloseTuto()
	{
		BTGameController.Instance.m_tutoC.CloseTuto();

		BTLocalUser.Instance.SetTutorialDone(_tutorialIndex, true);

		BTLocalUser.Instance.SaveMB();

		gameObject.SetActive(false);

		// Types other than TEXT_ONLY and INPUT_TEXT, and the FIRST_SHOP tutorial, show a popup
		// whose confirm adds 500 diamonds and closes it.
		if(_tutoData._type != TUTORIAL_TYPE.TEXT_ONLY && _tutoData._type != TUTORIAL_TYPE.INPUT_TEXT)
		{
			PopupManager.Instance.Show(POPUP.COMMON_STRICT, 0, 51, () => {
				BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(500));
				PopupManager.Instance.CloseLastPopup();
			});
			return;
		}

		if(_tutorialIndex == TUTORIAL_INDEX.FIRST_SHOP)
		{
			PopupManager.Instance.Show(POPUP.COMMON_STRICT, 0, 51, () => {
				BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(500));
				PopupManager.Instance.CloseLastPopup();
			});
			return;
		}
	}
}
