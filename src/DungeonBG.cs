/*
 * Shows one difficulty page of ten dungeon stage flags, lit up to the player's recorded progress,
 * and opens a stage detail popup on tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonBG : MonoBehaviour 
{
    private int _numDungeon;
    private int _currDifficulty;

    private Button[] _btnDungeons; // used for resetting

    public Image[] _imgDungeons;

    void Awake()
    {
        // Expects at least ten images, each carrying a Button.
        _btnDungeons = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            _btnDungeons[i] = _imgDungeons[i].GetComponent<Button>();        
        }
    }

    public void Reset(int dungeonNum, int difficulty, int progress, int currDifficulty,
        Sprite disFlag, Sprite[] flags)
    {
        _numDungeon = dungeonNum;
        _currDifficulty = currDifficulty;

        int maxDungeonProgress = BTGameController.Instance.m_dungeonC.GetDungeonProgress(dungeonNum);

        for (int i = 0; i < 10; i++)
        {
            // Stage index is difficulty*10+i: with difficulty 2 and progress 23, slots 0 to 3
            // (stages 20 to 23) are lit.
            if (currDifficulty * 10 + i <= maxDungeonProgress)
            {
                _imgDungeons[i].sprite = flags[_currDifficulty];
            }
            else
            {
                _imgDungeons[i].sprite = disFlag;
            }
        }

        for (int i = 0; i < 10; i++)
        {
            // Copying i gives each listener its own slot; _currDifficulty is read at click time,
            // so it follows the latest Reset.
            int tmpII = i;
			_btnDungeons[i].onClick.RemoveAllListeners();
            _btnDungeons[i].onClick.AddListener(() =>
            {
			    int idx = tmpII + _currDifficulty * 10;
                PopupManager.Instance.Show(POPUP.DUNGEON_DETAIL, (uint)_numDungeon, idx);
            });
        }
    }
}
