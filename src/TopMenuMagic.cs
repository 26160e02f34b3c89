/*
 * Draws three magic slots. Reset decides for each slot whether it shows a release button with the
 * chosen magic's icon, a select button, or, past the unlock index, only an unlock button. Each
 * visible button opens a popup through PopupManager with the magic or slot number it needs. Reset
 * can run repeatedly because it replaces the release and select listeners each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * 마법 슬롯UI관리 스크립트.
 */

public class TopMenuMagic : MonoBehaviour
{
    public Button[] _btnUnlock;         // 마법 열기 버튼
    public Button[] _btnSelect;         // 마법 선택 버튼
    public Button[] _btnRelease;        // 마법 해제 버튼

    public Image[] _iconMagicList;      // 선택된 마법

    void Awake()
    {
    }

    void Start()
    {
        // All three unlock buttons open the same MAGIC_UNLOCK popup with argument 0, whichever
        // slot was clicked.
        _btnUnlock[0].onClick.RemoveAllListeners();
        _btnUnlock[0].onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.MAGIC_UNLOCK, 0);
        });

        _btnUnlock[1].onClick.RemoveAllListeners();
        _btnUnlock[1].onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.MAGIC_UNLOCK, 0);
        });

        _btnUnlock[2].onClick.RemoveAllListeners();
        _btnUnlock[2].onClick.AddListener(() =>
        {
            PopupManager.Instance.Show(POPUP.MAGIC_UNLOCK, 0);
        });
    }

    public void Reset(int unlockIndex, Dictionary<int,int> selectedIndexs)
    {
        for (int i = 0; i < 3; i++)
        {
            // selectedIndexs maps slot number to magic index; the magic index picks the icon from
            // _iconMagic and is what the release popup receives.
            if (selectedIndexs.ContainsKey(i))
            {
                int selectedIndex = selectedIndexs[i];
                _iconMagicList[i].sprite = BTGameController.Instance.m_spriteProvider._iconMagic[selectedIndex];
                _btnRelease[i].gameObject.SetActive(true);
                _btnSelect[i].gameObject.SetActive(false);
                _btnRelease[i].onClick.RemoveAllListeners();
                _btnRelease[i].onClick.AddListener(() =>
                {
                    PopupManager.Instance.Show(POPUP.MAGIC_RELEASE, 0, selectedIndex);
                });
            }
            else
            {
                _btnRelease[i].gameObject.SetActive(false);
                _btnSelect[i].gameObject.SetActive(true);
                // A per-iteration copy is needed because a C# for loop shares one i across
                // iterations, so a lambda capturing i would see 3 after the loop ends.
                int slotNum = i;
                _btnSelect[i].onClick.RemoveAllListeners();
                _btnSelect[i].onClick.AddListener(() =>
                {
                    PopupManager.Instance.Show(POPUP.MAGIC_SELECT, 0, slotNum);
                });
            }

            // Slots up to unlockIndex stay usable: unlockIndex 0 keeps slot 0 and locks slots 1
            // and 2, hiding their select and release buttons, while -1 locks all three.
            if (i <= unlockIndex)
            {
                _btnUnlock[i].gameObject.SetActive(false);
            }
            else
            {
                _btnUnlock[i].gameObject.SetActive(true);
                _btnRelease[i].gameObject.SetActive(false);
                _btnSelect[i].gameObject.SetActive(false);
            }
        }
    }
}
