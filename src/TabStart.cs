/*
 * Drives the main tab bar. Start shows the quest screen and main token bar and hides the others.
 * Tab(n) takes the chosen tab's index: an already open Minion (1), Dungeon (2) or Item (3) screen
 * returns to its main page, then the token bar is chosen, a first-time tutorial may show, and the
 * dungeon, magic or shop controller is told. SetStateNoneID and SetStateNormal swap the Dungeon,
 * Relic and Magic toggle handlers between refusing the tab with a popup and opening it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabStart : MonoBehaviour {

	public Toggle toggleInit;
	public Toggle toggleDungeon;
	public Toggle toggleRelic;
	public Toggle toggleMagic;
    public Text _tDungeon;
    public Text _tRelic;
    public Text _tMagic;

	public GameObject Quest;
	public NaviMianSub Minion;
	public NaviMianSub Dungeon;
	public NaviMianSub Item;

	public GameObject Magic;

	public GameObject Shop;


	public GameObject TokenBarMain;
	public GameObject TokenBarMaterial;

    public GameObject _fxArrowMinion;

    /// <summary>
    /// Set when tab 1 is pressed; after that ShowMinionArrow_Conditionally shows nothing.
    /// </summary>
    private bool _isPressedMinionTab;
	

	void Start()
	{
		Quest.SetActive(true);

		Minion.gameObject.SetActive(false);
		Dungeon.gameObject.SetActive(false);
		Item.gameObject.SetActive(false);

		
		Magic.SetActive(false);
		Shop.SetActive(false);


		
			// Setting isOn can fire the toggle's onValueChanged listeners.
			toggleInit.isOn = true;

		TokenBarMain.SetActive(true);
		TokenBarMaterial.SetActive(false);


        _fxArrowMinion.SetActive(true);
        _fxArrowMinion.SetActive(false);
        _isPressedMinionTab = false;
    }


	public void Tab (int tab)
	{
		// Pressing a tab whose screen is already active sends it back to its main view; for Minion
		// the deck list is also refreshed.
		if (tab == 1 && Minion.gameObject.activeInHierarchy)
		{
			Minion.ClickGotoMain();

			BTGameController.Instance.m_myDeckC.RefreshMainList();

		}
		else if (tab == 3 && Item.gameObject.activeInHierarchy)
		{
			Item.ClickGotoMain();
			BTGameController.Instance.m_relicC.ClickGotoMain();
		}
		else if (tab == 2 && Dungeon.gameObject.activeInHierarchy)
		{
			Dungeon.ClickGotoMain();
		}


        // 기타 화면 자동 활성화 구현
        if (tab == 2)
		{
			// Dungeon and Item use the material token bar; every other tab uses the main bar.
			TokenBarMain.SetActive(false);
			TokenBarMaterial.SetActive(true);

			// Each tutorial shows only while GetTutorialDone is false for its index.
			bool isFirstDungeon = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_DUNGEON);
			if (isFirstDungeon == false) // 첫번째 튜토리얼
			{
				BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_DUNGEON, 0.03f);
			}

		}
		else if (tab == 3)
		{
			TokenBarMain.SetActive(false);
			TokenBarMaterial.SetActive(true);
				
			bool isFirstRelic = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_RELIC);
			if (isFirstRelic == false) // 첫번째 튜토리얼
			{
				BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_RELIC, 0.03f);
			}
		}
		else if (tab == 4)
		{
			bool isFirst = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_MAGIC);
			if (isFirst == false) // 첫번째 튜토리얼
			{
				BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_MAGIC, 0.03f);
			}
			TokenBarMain.SetActive(true);
			TokenBarMaterial.SetActive(false);
		}
		else if (tab == 5)
		{
			bool isFirst = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_SHOP);
			if (isFirst == false) // 첫번째 튜토리얼
			{
				BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_SHOP, 0.03f);
			}
			TokenBarMain.SetActive(true);
			TokenBarMaterial.SetActive(false);
		}
		else if (tab == 1)
		{
            // 튜토리얼 활성 및 비활성 처리
            bool isFirst = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_MINION);
			if (isFirst == false) 
			{
				BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_MINION, 0.03f);
				// While FIRST_MINION is not done, every press hides the minion arrow and adds 1000
				// gold.
				UnactiveArrowMinion();

				// 튜토리얼 버튼을 몇 번 클릭하더라도, 돌아가면 꼭 충분한 재화 제공.. 
				BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble(1000));
			}

			TokenBarMain.SetActive(true);
			TokenBarMaterial.SetActive(false);

            _isPressedMinionTab = true;
   
        }
		else 
		{
			TokenBarMain.SetActive(true);
			TokenBarMaterial.SetActive(false);
		}


        if (tab == 2)
        {
            // Controllers are told after the token bar is set: dungeon and shop via OnTabbed,
            // magic by passing zero to ChangedTokenNum.
            BTGameController.Instance.m_dungeonC.OnTabbed();
        }
        else if (tab == 4)
        {
			BTGameController.Instance.m_magicC.ChangedTokenNum(new BTDouble(0));        
		}
		else if (tab == 5)
        {
            BTGameController.Instance.m_shopC.OnTabbed();
        }




    }



	/// <summary>
	/// Locks the three tabs: their handlers are replaced so switching one on bounces back to
	/// toggleInit and shows common popup 36, and the labels go grey.
	/// </summary>
	public void SetStateNoneID()
	{
		toggleDungeon.onValueChanged.RemoveAllListeners();
        toggleDungeon.onValueChanged.AddListener(NotAllowDungeon);

		toggleRelic.onValueChanged.RemoveAllListeners();
        toggleRelic.onValueChanged.AddListener(NotAllowRelic);
		
		toggleMagic.onValueChanged.RemoveAllListeners();
        toggleMagic.onValueChanged.AddListener(NotAllowMagic);


        // 회색
        _tDungeon.color = new Color(0.411f, 0.411f, 0.411f);
        _tRelic.color = new Color(0.411f, 0.411f, 0.411f);
        _tMagic.color = new Color(0.411f, 0.411f, 0.411f);

    }

	
	/// <summary>
	/// Only the on event reacts; the off event from switching back is ignored.
	/// </summary>
	private void NotAllowDungeon(bool isOn)
	{
		if (isOn)
		{
			toggleInit.isOn = true;

			PopupManager.Instance.Show(POPUP.COMMON, 0, 36);
	
			return;
		}
	}
	

	private void NotAllowRelic(bool isOn)
	{
		if (isOn)
		{
			toggleInit.isOn = true;

					
			PopupManager.Instance.Show(POPUP.COMMON, 0, 36);

			return;
		}
	}

	
	private void NotAllowMagic(bool isOn)
	{
		if (isOn)
		{
			toggleInit.isOn = true;

			
			PopupManager.Instance.Show(POPUP.COMMON, 0, 36);

			return;
		}
	}




	/// <summary>
	/// Restores handlers that show or hide each screen with its toggle and call Tab with its index,
	/// and colours the labels.
	/// </summary>
	public void SetStateNormal()
	{
		toggleDungeon.onValueChanged.RemoveAllListeners();
        toggleDungeon.onValueChanged.AddListener(AllowDungeon);

		toggleRelic.onValueChanged.RemoveAllListeners();
        toggleRelic.onValueChanged.AddListener(AllowRelic);

		toggleMagic.onValueChanged.RemoveAllListeners();
        toggleMagic.onValueChanged.AddListener(AllowMagic);


        // 다크옐로우
        _tDungeon.color = new Color(1, (209f / 255f), (130f / 255f));
        _tRelic.color = new Color(1, (209f / 255f), (130f / 255f));
        _tMagic.color = new Color(1, (209f / 255f), (130f / 255f));
    }
	
	/// <summary>
	/// Tab runs on both on and off events, so leaving this tab also reapplies its token bar and
	/// tutorial logic.
	/// </summary>
	private void AllowDungeon(bool isOn)
	{
		Dungeon.gameObject.SetActive(isOn);
		Tab (2);
	}
	private void AllowRelic(bool isOn)
	{
		Item.gameObject.SetActive(isOn);
		Tab (3);
	}
	private void AllowMagic(bool isOn)
	{
		Magic.SetActive(isOn);
		Tab (4);
	}

    public void ActiveArrowMinion()
    {
        _fxArrowMinion.SetActive(true);
    }

    public void UnactiveArrowMinion()
    {
        _fxArrowMinion.SetActive(false);
    }

    /// <summary>
    /// Shows the minion arrow only if the minion tab was not pressed since Start and FIRST_MINION
    /// is not done.
    /// </summary>
    public void ShowMinionArrow_Conditionally()
    {
		if(_isPressedMinionTab) return;
        // 튜토리얼 버튼의 연출 상태 적용
        bool isFirst = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_MINION);
        if (isFirst == true) return;

        ActiveArrowMinion();


  
    }


}
