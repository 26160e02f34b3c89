/*
 * One reusable row of the quest table. Reset redraws the whole row from a QuestData and
 * precomputed costs, rewards and timer values, switching between the locked look (open button, dim
 * texts) and the opened look (upgrade and start buttons), then hands off to UpdateOpen,
 * DisplayUpgrade and UpdateTime and places tutorial arrows. DisplayStart, DisplayCompleteQuest,
 * DisplayOpen and DisplayUpgrade later patch the same row as the quest changes state. The
 * DisableButton references are cached in Reset, so DisButtonUpgrade, DisButtonOpen and the Update
 * methods need Reset to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class QuestElement : TableViewCell
{

	/// <summary>
	/// Set in Reset; DisplayUpgrade compares it with the user's quest buff level.
	/// </summary>
	private int _questIndex;
	public Text _txtLev;

	public Image imgNotOpen;
	public Button btnOpen;
	public Text txtOpenCost;


	public Button btnStart;
	public Text txtStart;
	

	public Text textName;
	public Slider sliderTime;
	public Text textTime;


	public Button btnUpgrade;
	public Text textUpgradeCost;

	public Text textReward;
	public Text textUpgradeReward;
	
    public Button btnInfo;

	public Animator m_fxUpgrade;

	public Text _tuiBuff;
	public Text _tBuffOnOff;

	public BtnLongContinue _btnQuestUp;

	private DisableButton _disBtnUpgrade;
	private DisableButton _disBtnOpen;


    public GameObject _fxStartArrow; // 퀘스트 시작 화살표 연출...
	public GameObject _fxOpenArrow; // 퀘스트 오픈여부

	/// <summary>
	/// Both arrows start hidden; Reset decides whether one shows.
	/// </summary>
	public void Awake()
	{
        _fxStartArrow.SetActive(false);
		_fxOpenArrow.SetActive(false);
	}

	
	public void NotifyBecameVisible()
	{
		
   	}
	
	
	public void Reset (QuestData qd, BTDouble curOpen, BTDouble curUpgradeCost, BTDouble curRewardPlus, BTDouble curReward, bool isUpgrading, 
						float per, int remainTime)
	{
		_questIndex = qd._index;

		_disBtnUpgrade = btnUpgrade.GetComponent<DisableButton>();
		_disBtnOpen = btnOpen.GetComponent<DisableButton>();

		
		// Exactly one of the open and upgrade buttons is visible, chosen by the opened flag.
		btnOpen.gameObject.SetActive	(!qd._isOpened);
		btnUpgrade.gameObject.SetActive	(qd._isOpened);

		btnStart.image.sprite = BTGameController.Instance.m_spriteProvider._iconQuests[qd._index];
		imgNotOpen.sprite = BTGameController.Instance.m_spriteProvider._iconQuestsDisable[qd._index];
			


		if( qd._isOpened )
			{
				// Temporary: UpdateUpgrade, reached through DisplayUpgrade below, sets this state
				// again from the gold check.
				_disBtnUpgrade.Interactable(false);
				
				// While upgrading, the start button is blanked and disabled.
				if (isUpgrading)
				{
					txtStart.text = string.Empty;
					btnStart.interactable = false;
				}
				else
				{
					txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
					btnStart.interactable = true;
				}
				

				imgNotOpen.gameObject.SetActive(false);

				btnInfo.interactable = true;
				
				textName.color = new Color(0.212f, 0.133f, 0.035f);
				textReward.color = Color.white;
				textTime.color = Color.white;

			}
		else
		{
			// Temporary as well: UpdateOpen below sets the state from the gold check.
			_disBtnOpen.Interactable(false);

			txtStart.text = string.Empty;
			btnStart.interactable = false;
			
			imgNotOpen.gameObject.SetActive(true);

			btnInfo.interactable = false;
			
			textName.color = new Color(0.631f, 0.5f, 0.34f);
			textReward.color = new Color(0.521f, 0.376f, 0.2f);
			textTime.color = new Color(0.521f, 0.376f, 0.2f);

			
		}
	

		// Runs in both states, so the open cost is refreshed even when its button is hidden.
		UpdateOpen (curOpen);
		
		BT_DB.QuestParam questInfo = BTDataManager.Instance.GetQuestInfo(qd._index);
		// The buff counts as on once the next level reaches BuffLevActive, e.g. level 4 with
		// BuffLevActive 5 gives on.
		bool isBuffOn = ( ( (qd._level.GetValue() + 1) >= questInfo.BuffLevActive) ? true : false  );

		DisplayUpgrade(qd.GetLevelDisplay() , curUpgradeCost, curRewardPlus, curReward, isBuffOn, false); 
		
		UpdateTime(per, remainTime);
		
		int questIndex = qd._index;
		// Cells are reused, so old listeners go; the lambda captures this call's local index.
		btnInfo.onClick.RemoveAllListeners();
		btnInfo.onClick.AddListener(()=>{
			
			PopupManager.Instance.Show(POPUP.QUEST_DETAIL, 0, questIndex);

			return;
		});
		

		// Hidden so a recycled cell does not keep a previous upgrade effect.
		m_fxUpgrade.gameObject.SetActive(false);


        // 튜토리얼 화살표 조정
        UnactiveArrowStart();
		UnactiveArrowOpen();

        // Arrows show only for quest 0 while locked, after FIRST_GAME_START and before
        // FIRST_STAGE50: the open arrow until FIRST_PRESS_QUEST_OPEN is done, then the start arrow
        // until FIRST_PRESS_QUEST_START is done.
        bool isTutoBegan = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_GAME_START);
        if (questIndex == 0 && isTutoBegan && qd._isOpened == false)
        {
            bool isPassedTrunPointTuto = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
            if (false == isPassedTrunPointTuto)
            {
				bool isPressStartTuto = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN);
				if(!isPressStartTuto)
				{
					ActiveArrowOpen();
				}
				else
				{
					bool isPressQuestOpenTuto = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START);
					if(!isPressQuestOpenTuto)
					{
						ActiveArrowStart();
					}
				}
				

            }
        }
	}

	/// <summary>
	/// Re-enabling the cell turns off an upgrade effect still showing.
	/// </summary>
	void OnEnable()
	{
		if (m_fxUpgrade != null && m_fxUpgrade.gameObject.activeInHierarchy )
		{
			m_fxUpgrade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Re-enables start and shows the given time with an empty slider.
	/// </summary>
	public void DisplayCompleteQuest(int time)
	{
		txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
		btnStart.interactable = true;

		UpdateTime(0, time);

		
	}

	
	public void DisplayStart()
	{
		txtStart.text = string.Empty;
		btnStart.interactable = false;
	}

	/// <summary>
	/// Turns a drawn locked row into the opened look without a full Reset; the upgrade button
	/// starts disabled.
	/// </summary>
	public void DisplayOpen()
	{
		btnOpen.gameObject.SetActive(false);
		btnUpgrade.gameObject.SetActive(true);

		DisButtonUpgrade(false);

		txtStart.text = BTDataManager.Instance.GetLocalizedString("uiQuestStart");
		btnStart.interactable = true;
		
		
		imgNotOpen.gameObject.SetActive(false);

		textName.color = new Color(0.212f, 0.133f, 0.035f);
		textReward.color = Color.white;
		textTime.color = Color.white;

		btnInfo.interactable = true;
	}

	
	public void DisplayUpgrade (int displayLev, BTDouble curUpgradeCost, BTDouble curRewardPlus, BTDouble curReward, bool isBuffOn, bool withUpgradeFx = false)
	{
		// cost..
		

		_txtLev.text = string.Format("Lv.{0}", displayLev );
		
		UpdateUpgrade(curUpgradeCost);


		// reward..
		UpdateReward(curRewardPlus, curReward);

		if (withUpgradeFx)
		{
			m_fxUpgrade.gameObject.SetActive(true);
			m_fxUpgrade.SetTrigger("upgrade");
		}

		_tuiBuff.color = new Color(0.5f, 85.0f/255, 31.0f/255);
		

		// The quest just above the buff level shows Lock, higher quests hide both buff texts,
		// lower ones show ON or OFF from isBuffOn; e.g. buff level 2: quest 3 locked, quest 4
		// hidden, quest 1 uses isBuffOn.
		int _questMaxIndexBuffOn = BTLocalUser.Instance.GetLevel_QuestBuff();

		// 버프 켜지기(또는 꺼)
		if (_questIndex == (_questMaxIndexBuffOn+1) )
		{		
				this._tBuffOnOff.text =  BTDataManager.Instance.GetLocalizedString("uiLock");
				this._tBuffOnOff.color = new Color(0.75f, 0.75f, 0.75f);

		}
		else if (_questIndex > _questMaxIndexBuffOn) // 버프 꺼짐
			{
				// Every call assigns both colours again, so a label cleared here reappears on a
				// later call.
				this._tuiBuff.color = Color.clear;
				this._tBuffOnOff.color = Color.clear;
		}
        else if (isBuffOn)
		{
			 
				this._tBuffOnOff.text =  BTDataManager.Instance.GetLocalizedString("uiON");
				this._tBuffOnOff.color = new Color(0.5f, 0.7f, 0.09f);
		}
		else
		{
				this._tBuffOnOff.text =  BTDataManager.Instance.GetLocalizedString("uiOFF");
				this._tBuffOnOff.color = new Color(1, 1, 1);
		}

	}

	public void UpdateTime(float per, int remainTime)
	{
		sliderTime.value = per;

		textTime.text = BTFormatter.GetFormatedTimeHMS(remainTime);
	}

	public void DisButtonUpgrade(bool isOn)
	{
		_disBtnUpgrade.Interactable(isOn);
	}


	
	public void DisButtonOpen(bool isOn)
	{
		_disBtnOpen.Interactable(isOn);
	}


	

	public void UpdateOpen(BTDouble curOpenCost)
	{
		// The result of IsFullToken for this gold cost becomes the open button's interactable
		// state.
		bool isFull = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curOpenCost);
		DisButtonOpen(isFull);

		txtOpenCost.text = string.Format("{0}", curOpenCost.GetStringNum() );
	}

	private void UpdateUpgrade(BTDouble curUpgradeCost)
	{
		bool isFull = BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, curUpgradeCost);

		DisButtonUpgrade(isFull);

		textUpgradeCost.text = curUpgradeCost.GetStringNum();
	}
	

	private void UpdateReward(BTDouble curRewardPlus, BTDouble curReward)
	{
		// The upgrade label is the localized word with the increase in yellow, e.g. "(+25)".
		textUpgradeReward.text = string.Format("{0}<color=#ffd618>(+{1})</color>", 
			BTDataManager.Instance.GetLocalizedString("uiUpgrade"), 
			curRewardPlus.GetStringNum() );
	
		textReward.text = curReward.GetStringNum();
	}

	public void ActiveArrowStart()
	{
		_fxStartArrow.SetActive(true);
        _fxStartArrow.SetActive(true);
    }

	public void UnactiveArrowStart()
	{
		_fxStartArrow.SetActive(false);
	}

	public void ActiveArrowOpen()
	{
		_fxOpenArrow.SetActive(true);
	}

	
	public void UnactiveArrowOpen()
	{
		_fxOpenArrow.SetActive(false);
	}


}
