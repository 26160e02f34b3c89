/*
 * Connects the two auto-quest buttons to the quest controller: one starts auto questing directly,
 * and the other asks for a diamond payment first. Start caches each button's DisableButton, so
 * DisButton and DisDiaButton work only after Start. ChangeAutoIndex swaps the image for the
 * current auto stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMenuQuest : MonoBehaviour 
{
    public Button m_BtnCostAuto;    //자동 재화 소모 버튼
    public Text m_TCostAuto;        //보급 재화 개수
    public Button m_BtnAutoDia;     //자동 다이아 소모 버튼
    public Text m_TCostAutoDia;     //보급 다이아

    public Image m_imgCurrAutoIndex;//현재 자동전투 단계 보여주는 이미지
    private DisableButton _disBtn;
    private DisableButton _disDiaBtn;

	void Awake () {}

    void Start()
    {
        _disBtn = m_BtnCostAuto.GetComponent<DisableButton>();
        _disDiaBtn = m_BtnAutoDia.GetComponent<DisableButton>();

        m_BtnCostAuto.onClick.RemoveAllListeners();
        m_BtnCostAuto.onClick.AddListener(PressCostAuto);
        m_BtnAutoDia.onClick.RemoveAllListeners();
        m_BtnAutoDia.onClick.AddListener(PressCostAutoDia);

        //자동 키고 끌 때 가격 보여지고 안 보이고 하는 현상 때문에 '' 으로 뿌려주고 했음.
        m_TCostAuto.text = string.Empty;
        m_TCostAutoDia.text = string.Empty;
    }

    // 자동 시작 돌입
    private void PressCostAuto()
    {
        // 첫 자동 보급전투 튜토리얼
        bool isTutorial = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_AUTO_QUEST_DESC);
        // The first press also opens the auto quest tutorial, but the auto quest still starts in
        // the same click.
        if (isTutorial == false)
        {
            BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_AUTO_QUEST_DESC);
        }

        BTGameController.Instance.m_questC.ClickAutoStartQuest();
    }

    private void PressCostAutoDia()
    {
        // The diamond price comes from the quest data for the next auto quest index, read at the
        // moment the button is pressed.
        int autoIndex = BTGameController.Instance.m_questC.GetAutoQuestNextIndex();
        BT_DB.QuestParam prmAutoQuest = BTDataManager.Instance.GetQuestInfo(autoIndex);

        PopupManager.Instance.Show(POPUP.COMMON_DIAMOND,
            (uint)prmAutoQuest.AutoCostDia, 1, () =>
        {
            // Runs when the diamond popup is confirmed. Without enough diamonds, a common popup
            // opens and this code leaves the diamond popup open; otherwise the quest starts and
            // the last popup closes.
            if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, prmAutoQuest.AutoCostDia) == false)
            {
                PopupManager.Instance.Show(POPUP.COMMON);
                return;
            }

            BTGameController.Instance.m_questC.ClickAutoDiaStartQuest();

            PopupManager.Instance.CloseLastPopup();
        });
    }

    public void DisButton(bool isOn)
    {
        _disBtn.Interactable(isOn);
    }

    public void DisDiaButton(bool isOn)
    {
        _disDiaBtn.Interactable(isOn);
    }

    public void ChangeAutoIndex(int index)
    {
        // index selects the sprite from _iconQuests.
        m_imgCurrAutoIndex.sprite = BTGameController.Instance.m_spriteProvider._iconQuests[index];
    }
}
