/*
 * Dungeon menu with five dungeon slots and a search button. Open flags live in _isOpenDungeon, and
 * OpenDungeon and OnEnable mirror them onto the slot images. Clear hides the images without
 * touching the flags. Search is free once InteractableSearchButton has set the flag; otherwise it
 * costs 200 diamonds and needs a free slot. GetRandomEmptyDungeon and CheckEmptyDungeon need the
 * array to be allocated first by Start or OpenDungeon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class MenuDungeon : MonoBehaviour
{
    public Image[] _imgDungeon;
    public Button _btnSearch;

    public Button[] _btnDungeon;

    private bool[] _isOpenDungeon;

    private bool _isOnSearch = false;
    private bool _isLoaded = false;

    public GameObject _fxArrowSearch;

    void Awake()
    {
        // The tutorial arrow starts hidden; OnEnable shows it while the first-search tutorial is
        // not done.
        _fxArrowSearch.SetActive(false);
    }

    void Start()
    {
        // search
        _btnSearch.onClick.RemoveAllListeners();
        _btnSearch.onClick.AddListener(() =>
        {
            // Free search path; the first search also starts its tutorial and hides the arrow.
            if (_isOnSearch) 
            {
                BTGameController.Instance.m_dungeonC.SearchDungeon();
                bool showed = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH);
                if (!showed)
                {
                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH, 0.01f);
                    _fxArrowSearch.SetActive(false);
                }
            }
            else
            {
                // On the paid path, if every slot is already open a tip popup is shown and nothing
                // is charged.
                bool emptyDun = CheckEmptyDungeon();
                if (!emptyDun)
                {
                    PopupManager.Instance.Show(POPUP.COMMON, 0, (int)BTR.commonTip44);
                }
                else
                {
                    PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, 200, 4, () =>
                        {
                            // When IsFullToken reports false for 200 diamonds, common popup 0 is
                            // shown and nothing is spent.
                            if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, 200) == false)
                            {
                                PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
                            }
                            else
                            {
                                // The search runs and the confirm popup closes before the 200
                                // diamonds are spent and logged to analytics.
                                BTGameController.Instance.m_dungeonC.SearchDungeon();
                                PopupManager.Instance.CloseLastPopup();

                                BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(200));
                                Analytics.CustomEvent("UseDia", new System.Collections.Generic.Dictionary<string, object> {{"num_dia", 200 }, {"timing", "search_dungeon"}});

                                bool showed = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH);
                                if (!showed)
                                {
                                    BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH, 0.01f);
                                    _fxArrowSearch.SetActive(false);
                                }        
                            }
                        });
                }
            }
       });

        // Each slot button enters the dungeon sub-menu with the same index.
        _btnDungeon[0].onClick.RemoveAllListeners();
        _btnDungeon[0].onClick.AddListener(() =>
        {
            BTGameController.Instance.m_dungeonC.EnterSubMenu(0);
        });

        _btnDungeon[1].onClick.RemoveAllListeners();
        _btnDungeon[1].onClick.AddListener(() =>
        {
            BTGameController.Instance.m_dungeonC.EnterSubMenu(1);
        });

        _btnDungeon[2].onClick.RemoveAllListeners();
        _btnDungeon[2].onClick.AddListener(() =>
        {
            BTGameController.Instance.m_dungeonC.EnterSubMenu(2);
        });

        _btnDungeon[3].onClick.RemoveAllListeners();
        _btnDungeon[3].onClick.AddListener(() =>
        {
            BTGameController.Instance.m_dungeonC.EnterSubMenu(3);
        });

        _btnDungeon[4].onClick.RemoveAllListeners();
        _btnDungeon[4].onClick.AddListener(() =>
        {
            BTGameController.Instance.m_dungeonC.EnterSubMenu(4);
        });

        // The flag array may already exist if OpenDungeon ran before Start.
        if (_isLoaded == false)
        {
            _isOpenDungeon = new bool[5];
            _isLoaded = true;
        }
    }

    void OnEnable()
    {
        // The first OnEnable runs before Start, when the flags are not yet allocated, so only
        // later enables refresh the images.
        if (!_isLoaded)
        {
            return;
        }

        // open 체크
        for (int i = 0; i < 5; i++)
        {
            bool isOpen = _isOpenDungeon[i];
            _imgDungeon[i].gameObject.SetActive(isOpen);
        }

        _btnSearch.interactable = true;
        bool showed = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH);
        if (!showed)
        {
            _fxArrowSearch.SetActive(true);
            _fxArrowSearch.SetActive(true); //hide 처리가 제대로 되지 않는 버그로 인해 두번 생성
        }
    }

    //PROC. 맵 깨끗하게 비운다.
    public void Clear()
    {
        for (int i = 0; i < 5; ++i)
        {
            _imgDungeon[i].gameObject.SetActive(false);
        }
    }

    // PROC. 맵을 열기 관련
    public void OpenDungeon(int num, bool isOpen)
    {
        if (_isLoaded == false)
        {
            _isOpenDungeon = new bool[5];
            _isLoaded = true;
        }

        // num must be in 0..4; after one flag changes, all five images are resynced.
        _isOpenDungeon[num] = isOpen;

        // open 체크
        for (int i = 0; i < 5; i++)
        {
            bool isOpen1 = _isOpenDungeon[i];
            _imgDungeon[i].gameObject.SetActive(isOpen1);
        }
    }

    //PROC. 검색 버튼의 활성화 여부.
    public void InteractableSearchButton(bool isOn)
    {
        _isOnSearch = isOn;
        // The button stays interactable either way; isOn only chooses the free or the paid path in
        // the click handler.
        _btnSearch.interactable = true;
    }

    public int GetRandomEmptyDungeon()
    {
        bool isAllFull = true;
        for (int i = 0; i < 5; i++)
        {
            if (_isOpenDungeon[i] == false)
            {
                isAllFull = false;
                break;
            }
        }

        if (isAllFull)
        {
            return -1;
        }
        else
        {
            // The scan starts one past the last stored number, clamped to 0..4, and wraps around.
            // With cur 3 and only slot 0 free, j runs 4 then 0, so 0 is stored and returned.
            int cur = BTLocalUser.Instance.GetLastOpenDungeonNum();
            if (cur < 0)
            {
                cur = 0;
            }
            if (cur >= 5)
            {
                cur = 4;
            }

            for (int i = 0; i < 5; i++)
            {
                int j = (cur + i + 1)%5;  
                if (_isOpenDungeon[j] == false)
                {
                    BTLocalUser.Instance.SetLastOpenDungeonNum(j);
                    return j;
                }
            }
        }
        return -1;
    }

    public bool CheckEmptyDungeon()
    {
        // Returns true when at least one slot is not yet open.
        bool isAllFull = true;
        for (int i = 0; i < 5; i++)
        {
            if (_isOpenDungeon[i] == false)
            {
                isAllFull = false;
                break;
            }
        }

        if (isAllFull)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
