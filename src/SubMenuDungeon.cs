/*
 * Shows the background for one of five dungeon types along with a difficulty selector for it.
 * SelectNum stores the dungeon number, unlocked difficulty, progress and the difficulty in view,
 * then Refresh activates only the matching DungeonBG, sets the arrow buttons and label, and passes
 * all four values plus the button sprites to that background. The arrow buttons hand the current
 * dungeon and difficulty to the dungeon controller and do not change the view themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenuDungeon : MonoBehaviour
{
    /// <summary>
    /// Set in Start so OnEnable skips its Refresh on the first enable, which Unity runs before
    /// Start; later re-enables redraw from the stored values.
    /// </summary>
    private bool _isStarted;

    private int _dungeonNum;    // 던전 타입
    private int _difficulty;    // 선택한 던전의 현재 해금된 난이도
    private int _progress;      // 선택한 던전의 현재 도전 난이도
    private int _currDifficulty;// 현재 진행 중인 난이도

    public DungeonBG[] _dungeonBG;                      // 던전 BG
    public Text _tDifficulty;                           // 난이도 text
    public Button _btnDifficultyPrev;                   // 난이도 down
    public Button _btnDifficultyNext;                   // 난이도 up

    public Sprite _sprBtnDisDungeon;
    public Sprite[] _sprBtnDungeon;

    void Awake()
    {
    }

    void Start()
    {
        _isStarted = true;

        _btnDifficultyPrev.onClick.RemoveAllListeners();
        _btnDifficultyPrev.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_dungeonC.GotoPrevDifficulty(_dungeonNum, _currDifficulty);
        });

        _btnDifficultyNext.onClick.RemoveAllListeners();
        _btnDifficultyNext.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_dungeonC.GotoNextDifficulty(_dungeonNum, _currDifficulty);
        });
    }

    void OnEnable()
    {
        if (!_isStarted)
            return;

        Refresh();
    }

    // -1: 컨트롤러측에서 이전 난이도 유지
    public void SelectNum(int num, int difficulty, int progress, int currDifficulty = -1)
    {
        // With currDifficulty -1 the shown difficulty falls back to the unlocked one, so
        // SelectNum(2, 3, 1) shows difficulty 3 of dungeon 2.
        _dungeonNum = num;
        _difficulty = difficulty;
        _progress = progress;
        if (currDifficulty != -1)
            _currDifficulty = currDifficulty;
        else
            _currDifficulty = _difficulty;

        Refresh();
    }

    private void Refresh()
    {
        // Needs at least five _dungeonBG entries; a _dungeonNum outside 0 to 4 hides every
        // background and leaves the buttons and label unchanged.
        for (int i = 0; i < 5; i++)
        {
            if (_dungeonNum == i)
            {
                _dungeonBG[i].gameObject.SetActive(true);

                // Difficulty 0 disables only the down arrow and 5 or more disables only the up
                // arrow, so the arrows step within 0 to 5.
                if (_currDifficulty == 0)
                {
                    _btnDifficultyPrev.interactable = false;
                    _btnDifficultyNext.interactable = true;
                }
                else if (_currDifficulty >= 5)
                {
                    _btnDifficultyPrev.interactable = true;
                    _btnDifficultyNext.interactable = false;
                }
                else
                {
                    _btnDifficultyPrev.interactable = true;
                    _btnDifficultyNext.interactable = true;
                }

                // The label comes from the localization key uiDifficulty followed by the number,
                // such as uiDifficulty3.
                _tDifficulty.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiDifficulty{0}", _currDifficulty));

                _dungeonBG[i].Reset(_dungeonNum, _difficulty, _progress, _currDifficulty,
                    _sprBtnDisDungeon, _sprBtnDungeon);
            }
            else
                _dungeonBG[i].gameObject.SetActive(false);
        }
    }
}
