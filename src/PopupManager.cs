/*
 * Keeps a stack of popup panels under one shared popup root. Each kind of popup is created from a
 * Resources prefab the first time it is shown, and that same instance is reused afterwards. Show
 * loads or fetches the cached instance, stretches it over its parent, passes parameters through
 * its PanelParam, activates it through IPopup and pushes it onto the navigation list;
 * CloseLastPopup, ClosePopupIfAlive and the query methods read or trim that list. Show switches
 * the popup root on, and the close methods switch it off once the list becomes empty. A separate
 * network-loading overlay is created lazily under the canvas and toggled on its own, outside the
 * popup list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Parent of every popup instance; Show activates it, and the close methods deactivate it
    /// whenever the open list ends up empty.
    /// </summary>
    public GameObject _popupGO;
    /// <summary>
    /// Parent for the network-loading overlay, which is kept out of the popup list.
    /// </summary>
    public GameObject _canvusGO;

    /// <summary>
    /// Open popups in the order they were first shown; the last element is the one CloseLastPopup
    /// and GetLastPopup act on. Show adds an instance only when it is absent, so each appears at
    /// most once.
    /// </summary>
    List<GameObject> _naviList;
    /// <summary>
    /// One instance per popup kind, filled on first Show and never removed here. Closing a popup
    /// only deactivates it, so a later Show reuses it with whatever state it kept.
    /// </summary>
    Dictionary<POPUP, GameObject> _popupHolder;

    private static PopupManager _popupManager;

    /// <summary>
    /// Null until the first ShowNetLoading creates it.
    /// </summary>
    GameObject _netLoading;

    /// <summary>
    /// Set when the EXIT popup is created; CloseLastPopup compares the top of the stack with it to
    /// decide whether to hide the banner.
    /// </summary>
    GameObject _goExit;

    /// <summary>
    /// Returns the cached manager, searching the scene on first access or after the cached object
    /// is destroyed, since Unity's bool test treats a destroyed object as false. If no manager is
    /// found it logs an error and returns null.
    /// </summary>
    public static PopupManager Instance
    {
        get
        {
            if (!_popupManager)
            {
                _popupManager = FindObjectOfType(typeof(PopupManager)) as PopupManager;

                if (!_popupManager)
                {
                    Debug.LogError("There needs to be one active PopupManager script on a GameObject in your scene.");
                }
            }
            return _popupManager;
        }
    }
    /// <summary>
    /// Creates the empty list and dictionary that every other method reads.
    /// </summary>
    void Awake()
    {
        _netLoading = null;

        _naviList = new List<GameObject>();
        _popupHolder = new Dictionary<POPUP, GameObject>();
    }

    /// <summary>
    /// Shows the popup of the given kind on top. itemId and index go into the popup's PanelParam
    /// before activation, so GoActive can read them. When an action is given, the GoActive(action)
    /// overload is used so the popup can call back into the opener; PopupMinionRevChange, for
    /// example, runs it after a choice. Showing a kind that is already open re-activates it and
    /// draws it in front, but its place in _naviList stays where it was.
    /// </summary>
    public void Show(POPUP popupIndex, uint itemId = 0, object index = null, UnityEngine.Events.UnityAction action = null)
    {
        // The root is turned on first so the new child is visible even when the stack was empty.
        _popupGO.SetActive(true);

        GameObject go = null;
        // First request for this kind: pick the prefab path by kind and instantiate it.
        if (!_popupHolder.ContainsKey(popupIndex))
        {
            switch (popupIndex)
            {
                case POPUP.MINION_DETAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Detail")) as GameObject;
                    break;
                case POPUP.RELIC_DETAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Detail")) as GameObject;
                    break;
                case POPUP.REBIRTH:
                    go = Instantiate(Resources.Load("UI/Popup/Rebirth")) as GameObject;
                    break;
                case POPUP.MAGIC_UNLOCK:
                    go = Instantiate(Resources.Load("UI/Popup/Magic Unlock")) as GameObject;
                    break;
                case POPUP.MAGIC_SELECT:
                    go = Instantiate(Resources.Load("UI/Popup/Magic Select")) as GameObject;
                    break;
                case POPUP.MAGIC_RELEASE:
                    go = Instantiate(Resources.Load("UI/Popup/Magic Clear")) as GameObject;
                    break;
                case POPUP.COMMON:
                    go = Instantiate(Resources.Load("UI/Popup/Common")) as GameObject;
                    break;
                case POPUP.ITEM_PURCHASE:
                    go = Instantiate(Resources.Load("UI/Popup/Item Purchase")) as GameObject;
                    break;
                case POPUP.RANDOM_BOX_PURCHASE:
                    go = Instantiate(Resources.Load("UI/Popup/Gacha Purchase")) as GameObject;
                    break;
                case POPUP.OPTION:
                    go = Instantiate(Resources.Load("UI/Popup/Option")) as GameObject;
                    break;
                case POPUP.MINION_REVOLUTION:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Rev")) as GameObject;
                    break;
                case POPUP.MINION_REV_CHANGE:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Change")) as GameObject;
                    break;
                case POPUP.COMMON_DIAMOND:
                    go = Instantiate(Resources.Load("UI/Popup/CommonDia")) as GameObject;
                    break;
                case POPUP.SLOT_BUY:
                    go = Instantiate(Resources.Load("UI/Popup/Slot Purchase")) as GameObject;
                    break;
                case POPUP.RELIC_SLOT_BUY:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Slot Purchase")) as GameObject;
                    break;
                case POPUP.RELIC_REVOLUTION:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Rev")) as GameObject;
                    break;
                case POPUP.RELIC_REV_CHANGE:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Change")) as GameObject;
                    break;
                case POPUP.PVP_MATCH:
                    go = Instantiate(Resources.Load("UI/Popup/Pvp Detail")) as GameObject;
                    break;
                    
                case POPUP.WIN_DUNGEON:
                    go = Instantiate(Resources.Load("UI/Popup/Result Win Dungeon")) as GameObject;
                    break;
                case POPUP.WIN_PVP:
                    go = Instantiate(Resources.Load("UI/Popup/Result Win Pvp")) as GameObject;
                    break;
                case POPUP.DEFEATED:
                    go = Instantiate(Resources.Load("UI/Popup/Result Lose")) as GameObject;
                    break;
                case POPUP.MAGIC_LEVEL_LIST:
                    go = Instantiate(Resources.Load("UI/Popup/Magic Level List")) as GameObject;
                    break;
                case POPUP.DUNGEON_DETAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Dungeon Detail")) as GameObject;
                    break;
                case POPUP.EXIT:
                    go = Instantiate(Resources.Load("UI/Popup/Exit")) as GameObject;
                    // Remembered so that closing this popup from the top of the stack also hides
                    // the banner.
                    _goExit = go;
                    break;
                case POPUP.QUEST_DETAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Quest Detail")) as GameObject;
                    break;
                case POPUP.RELIC_SLOT_CHANGE:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Slot Change")) as GameObject;
                    break;
                case POPUP.MAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Mail Box")) as GameObject;
                    break;
                case POPUP.REPORT_GOLD:
                    go = Instantiate(Resources.Load("UI/Popup/ReportGold")) as GameObject;
                    break;
                case POPUP.OPTION_INFO:
                    go = Instantiate(Resources.Load("UI/Popup/Option Info")) as GameObject;
                    break;
                case POPUP.FX_PURCHASE:
                    // FX entries load from the Fx folder instead of Popup, but they are cached,
                    // stacked and closed like any other popup.
                    go = Instantiate(Resources.Load("UI/Fx/FxPurchaseAfter")) as GameObject;
                    break;
                case POPUP.FX_REV_MINION:
                    go = Instantiate(Resources.Load("UI/Fx/FxRevMinion")) as GameObject;
                    break;
                case POPUP.FX_REV_RELIC:
                    go = Instantiate(Resources.Load("UI/Fx/FxRevRelic")) as GameObject;
                    break;
                case POPUP.OPTION_COUPON:
                    go = Instantiate(Resources.Load("UI/Popup/Option Coupon")) as GameObject;
                    break;
                case POPUP.NO_AD:
                    go = Instantiate(Resources.Load("UI/Popup/Notice Ad")) as GameObject;
                    break;
                case POPUP.FX_MAGIC:
                    go = Instantiate(Resources.Load("UI/Fx/FxMagic")) as GameObject;
                    break;
                case POPUP.DEFEATED_PVP:
                    go = Instantiate(Resources.Load("UI/Popup/Result Lose Pvp")) as GameObject;
                    break;
                case POPUP.FX_DAILY_REWARD:
                    go = Instantiate(Resources.Load("UI/Fx/FxReward")) as GameObject;
                    break;
                case POPUP.SAVE:
                    go = Instantiate(Resources.Load("UI/Popup/Option Save")) as GameObject;
                    break;
                case POPUP.LOAD:
                    go = Instantiate(Resources.Load("UI/Popup/Option Load")) as GameObject;
                    break;
                case POPUP.LOAD_COMPLETE:
                    go = Instantiate(Resources.Load("UI/Popup/ExitForGameLoad")) as GameObject;
                    break;
                case POPUP.COMMON_STRICT:
                    go = Instantiate(Resources.Load("UI/Popup/Common Strict")) as GameObject;
                    break;
                case POPUP.FX_RANDOM_BOX:
                    go = Instantiate(Resources.Load("UI/Fx/FxGachaRelic")) as GameObject;
                    break;
                case POPUP.MINION_SPEC:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Spec")) as GameObject;
                    break;
                case POPUP.RELIC_SPEC:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Spec")) as GameObject;
                    break;
                case POPUP.SELL_MINION:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Sell")) as GameObject;
                    break;
                case POPUP.SELL_RELIC:
                    go = Instantiate(Resources.Load("UI/Popup/Relic Sell")) as GameObject;
                    break;
                case POPUP.WITHDRAW_MINION:
                    go = Instantiate(Resources.Load("UI/Popup/Minion Withdraw")) as GameObject;
                    break;
                case POPUP.LEV_REBIRTH:
                    go = Instantiate(Resources.Load("UI/Popup/RebirthLevel Detail")) as GameObject;
                    break;
                case POPUP.FX_REBIRTH_BUFF:
                    go = Instantiate(Resources.Load("UI/Fx/FxRebirthBuff")) as GameObject;
                    break;
                case POPUP.MINOR_VERSION_UPDATE:
                    go = Instantiate(Resources.Load("UI/Popup/MinorVersionUpdate")) as GameObject;
                    break;

                case POPUP.PRIVACY_POPUP:
                    go = Instantiate(Resources.Load("UI/Popup/PrivacyPopup")) as GameObject;
                    break;

                case POPUP.MAIL_DEAIL:
                    go = Instantiate(Resources.Load("UI/Popup/Mail Detail")) as GameObject;
                    break;
                case POPUP.OPTION_LANGUAGE:
                    go = Instantiate(Resources.Load("UI/Popup/Option Language")) as GameObject;
                    break;
                case POPUP.CONFIRM_LANGUAGE:
                    go = Instantiate(Resources.Load("UI/Popup/ConfirmLanguage")) as GameObject;
                    break;

                default:
                    break;
            }

            // The anchor and offset reset below stretches the popup to the popup root's full rect
            // with zero margins.
            go.transform.SetParent(_popupGO.transform);

            // The prefab root must carry an Image, whose RectTransform is used for the stretch.
            RectTransform rt = go.GetComponent<Image>().rectTransform;
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);   
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, 0);

            // Cached, so every later Show of this kind skips loading and layout.
            _popupHolder.Add(popupIndex, go);
        }
        else
        {
            go = _popupHolder[popupIndex];
        }

        // Parameters are set before GoActive because popups read them inside it;
        // PopupMinionRevChange, for example, reads GetParamIndex there. A null index is passed as
        // 0.
        PanelParam pp = go.GetComponent<PanelParam>();
        pp.SetParam(itemId, index ?? 0);

        go.SetActive(true);
        // The last sibling is drawn above the other popups under the same root.
        go.transform.SetAsLastSibling();

        IPopup ip = go.GetComponent<IPopup>();
        if (action != null)
        {
            ip.GoActive(action);
        }
        else
		{
			ip.GoActive();
		}

        // Only logs when the instance is already listed; nothing is changed in this loop.
        foreach (GameObject gop in _naviList)
        {
            if (gop == go)
            {
                Debug.LogWarning("pushedGo: " + gop + " _naviList.count: " + _naviList.Count);
            }
        }

        // The contains check keeps each instance once, so a re-shown popup keeps the slot in the
        // close order where it was first pushed.
        if(!_naviList.Contains(go))
        {
            _naviList.Add(go);
        }
    }

    /// <summary>
    /// Deactivates and pops the last entry of _naviList, then hides the root when nothing remains.
    /// When the list is already empty, it only hides the root.
    /// </summary>
    public void CloseLastPopup()
    {
        if(_naviList.Count > 0)
        {
            int lastIndex = _naviList.Count - 1;
            GameObject lastGo = _naviList[lastIndex];

            // Banner hiding applies only when the popup being closed is the EXIT popup.
            if(_goExit != null)
            {
                if(lastGo == _goExit)
                {
                    BTLocalUser.Instance.HideBanner();
                }
            }

			lastGo.SetActive(false);
			_naviList.RemoveAt(lastIndex);

			if (_naviList.Count == 0)
			{
				_popupGO.SetActive(false);
			}
        }
        else
        {
            _popupGO.SetActive(false);
        }
    }

    /// <summary>
    /// True while at least one popup is in the open list.
    /// </summary>
    public bool IsPopup()
    {
        if(_naviList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The most recently pushed open popup, or null when the list is empty.
    /// </summary>
    public GameObject GetLastPopup()
    {
        if(_naviList.Count > 0)
        {
            int lastIndex = _naviList.Count - 1;
            GameObject lastGo = _naviList[lastIndex];

            return lastGo;
        }
        return null;
    }

    /// <summary>
    /// Closes one kind wherever it sits in the stack. Does nothing when no popup is open or this
    /// kind was never created. Otherwise the cached instance is deactivated even if it is not
    /// listed, and the root hides if the list ends up empty.
    /// </summary>
    public void ClosePopupIfAlive(POPUP popupIndex)
    {
        if(_naviList.Count == 0)
        {
            return;
        }

		if (!_popupHolder.ContainsKey(popupIndex))
		{
			return;
		}

        GameObject go = _popupHolder[popupIndex];
        go.SetActive(false);

        if (_naviList.Contains(go))
        {
            _naviList.Remove(go);
        }

        if(_naviList.Count == 0)
        {
			_popupGO.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the cached instance only while it is in the open list; a popup that was created and
    /// later closed yields null.
    /// </summary>
    public GameObject FindShowedPopup(POPUP popupIndex)
    {
        if(!_popupHolder.ContainsKey(popupIndex))
        {
            return null;
        }

        GameObject go = _popupHolder[popupIndex];

        if(_naviList.Contains(go))
        {
            return go;
        }

        return null;
    }

    /// <summary>
    /// Creates the overlay once under the canvas, with unit scale and stretched to fill it, then
    /// shows it. Later calls only reactivate it, and nothing counts the calls, so a single
    /// CloseNetLoading hides it however many shows came before.
    /// </summary>
    public void ShowNetLoading()
    {
        if(_netLoading == null)
        {
            _netLoading = Instantiate(Resources.Load("UI/Popup/NetLoading")) as GameObject;
            _netLoading.transform.SetParent(_canvusGO.transform);
            // Scale is reset because SetParent keeps the world transform by default, which can
            // leave a non-unit local scale under a scaled canvas.
            _netLoading.transform.localScale = new Vector3(1, 1, 1);

            RectTransform rt = _netLoading.GetComponent<Image>().rectTransform;
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, 0);
        }
        _netLoading.SetActive(true);
    }

    public void CloseNetLoading()
    {
        // Nothing to hide before the overlay has ever been created.
        if(_netLoading == null)
        {
            return;
        }
        _netLoading.SetActive(false);
    }
}
