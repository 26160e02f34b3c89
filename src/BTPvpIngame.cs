/*
 * Fills the enemy side of a PvP battle screen with ten minion slots, each with an HP bar, and ten
 * relic slots. The first call to Show builds frame prefabs from Resources into the
 * inspector-assigned slot images, adds an HpReciever to each HP bar and wires the exit button.
 * Each Show(true) then fills the slots from the PvP controller's minion and relic lists, hiding
 * unused slots and registering or unregistering their HP receivers. ClearIngmaeReceiver
 * unregisters the receivers of the listed minions and relies on Show having created them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BTPvpIngame : MonoBehaviour {
    public GameObject _panelMagics;
    public Button _btnExit;
    public Image[] _imgEnemyMinions;
    public Image[] _imgEnemyRelics;
    public Slider[] _hpBarEnemy;

    /// <summary>
    /// Created on the first Show call; null until then.
    /// </summary>
    FrameMinion[] _frameEnemyMinions;
    FrameRelic[] _frameEnemyRelics;
    HpReciever[] _hpRecievers;
    /// <summary>
    /// Guards the one-time setup so repeated Show calls do not add duplicate frames or HpReciever
    /// components.
    /// </summary>
    bool _isLoaded = false;

    public void Show(bool isShow) {
        // Setup also runs when the first call is Show(false).
        if (!_isLoaded) {
            _frameEnemyMinions = new FrameMinion[10];
            _hpRecievers = new HpReciever[10];
            // Expects _hpBarEnemy and _imgEnemyMinions to hold at least ten entries each.
            for (int i = 0; i < 10; i++) {
                _hpBarEnemy[i].value = 1f;
                _hpRecievers[i] = _hpBarEnemy[i].gameObject.AddComponent<HpReciever>();
                _hpRecievers[i]._category = VALUE_CHANGE_CATEGORY.PVP_INGAME;
                // Slot i gets sub key i + 100, so slot 0 gets 100 and slot 9 gets 109, under the
                // PVP_INGAME category.
                _hpRecievers[i]._subKey = (ushort)(i + 100);

                GameObject clone = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
                clone.transform.SetParent(_imgEnemyMinions[i].transform);
                clone.transform.localScale = new Vector3(1f, 1f, 1f);
                Image clone_Image = clone.GetComponent<Image>();
                // Stretch anchors with zero offsets make the cloned frame fill its parent slot
                // image.
                clone_Image.rectTransform.anchorMin = new Vector2(0f, 0f);
                clone_Image.rectTransform.anchorMax = new Vector2(1f, 1f);
                clone_Image.rectTransform.offsetMin = new Vector2(0f, 0f);
                clone_Image.rectTransform.offsetMax = new Vector2(0f, 0f);

                _frameEnemyMinions[i] = clone.GetComponent<FrameMinion>();
            }

            _frameEnemyRelics = new FrameRelic[10];
            for (int i = 0; i < 10; i++) {
                GameObject clone = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
                clone.transform.SetParent(_imgEnemyRelics[i].transform);
                clone.transform.localScale = new Vector3(1f, 1f, 1f);
                Image clone_Image = clone.GetComponent<Image>();
                clone_Image.rectTransform.anchorMin = new Vector2(0f, 0f);
                clone_Image.rectTransform.anchorMax = new Vector2(1f, 1f);
                clone_Image.rectTransform.offsetMin = new Vector2(0f, 0f);
                clone_Image.rectTransform.offsetMax = new Vector2(0f, 0f);

                _frameEnemyRelics[i] = clone.GetComponent<FrameRelic>();
            }

            // Clearing first keeps the button from holding more than one handler.
            _btnExit.onClick.RemoveAllListeners();
            _btnExit.onClick.AddListener(() => {
                // Leaving asks for confirmation first; on confirm, the popup is closed before the
                // battle is counted as a defeat.
                PopupManager.Instance.Show(POPUP.COMMON, (uint)COMMON_POPUP_CATEGORY.LOCAL, (int)LOCAL_STRING.DESC.CONFIRM_CANCEL_GAME, () => {
                    PopupManager.Instance.CloseLastPopup();
                    BTGameController.Instance.Defeat_Battle();
                });
            });

            _isLoaded = true;
        }

        gameObject.SetActive(isShow);
        _panelMagics.SetActive(isShow);

        if (isShow) {
            // Enemy magic buttons are prepared before the slots are filled.
            BTGameController.Instance.m_pvpC.PrepareEnemyMagicBtns();

            List<PvpEnemyData> listMinions = BTGameController.Instance.m_pvpC._pvpMinions;
            // Slots past the list's count are hidden and their receivers unregistered. For
            // example, with 3 minions, slots 0 to 2 are shown and slots 3 to 9 are hidden. List
            // entries past the tenth are not shown.
            for (int i = 0; i < 10; i++) {
                if (i < listMinions.Count) {
                    PvpEnemyData data = listMinions[i];

                    int minionIdx = data._index;
                    int minionLvl = data._level;
                    _frameEnemyMinions[i].Reset(minionIdx, minionLvl);
                    _hpRecievers[i].Regist();
                    _hpBarEnemy[i].gameObject.SetActive(true);

                } else {
                    _frameEnemyMinions[i].Hide();
                    _hpRecievers[i].Unregist();
                    _hpBarEnemy[i].gameObject.SetActive(false);
                }
            }

            List<PvpEnemyData> listRelics = BTGameController.Instance.m_pvpC._pvpRelics;
            // Relics have no HP bars, so only their frames are reset or hidden.
            for (int i = 0; i < 10; i++) {
                if (i < listRelics.Count) {
                    PvpEnemyData data = listRelics[i];

                    int relicIdx = data._index;
                    int relicLvl = data._level;
                    _frameEnemyRelics[i].Reset(relicIdx, relicLvl);
                } else {
                    _frameEnemyRelics[i].Hide();
                }
            }
        }
    }

    /// <summary>
    /// Slots past the list's count were already unregistered by Show, so only the listed ones are
    /// handled here.
    /// </summary>
    public void ClearIngmaeReceiver() {
        List<PvpEnemyData> listMinions = BTGameController.Instance.m_pvpC._pvpMinions;
        for (int i = 0; i < listMinions.Count; i++) {
            _hpRecievers[i].Unregist();
        }
    }
}
