/*
 * Confirmation popup for evolving a minion. GoActive reads the minion index from its PanelParam,
 * creates the two frames and the button handler on first activation, then fills names, frames and
 * diamond cost. The click handler checks roster space, performs the evolution, closes two popups,
 * spends the diamonds, logs the spend and opens the evolution effect popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class PopupMinionRev : MonoBehaviour, IPopup {
    public Text _tNameFrom;
    public Text _tNameTo;
    
    public Image _imgIconFrom;
    public Image _imgIconTo;
    public Text _revCost;
    public Button _btnRevolution;

    FrameMinion _frameFrom;
    FrameMinion _frameTo;

    bool _isLoaded;

    int _minionIndex;

    void Awake()
    {
        _isLoaded = false;
    }

    public void GoActive()
    {
        PanelParam pp = GetComponent<PanelParam>();
        // Read on every activation, before any setup, so the handler added once below still sees
        // the current index.
        _minionIndex = pp.GetParamIndex();
        
        if (!_isLoaded)
        {
            GameObject go = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            go.transform.SetParent(_imgIconFrom.transform);
            go.transform.localScale = new Vector3(1, 1, 1);

            RectTransform rt = go.GetComponent<Image>().rectTransform;
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, 0);
            
            _frameFrom = go.GetComponent<FrameMinion>();

            GameObject go2 = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            go2.transform.SetParent(_imgIconTo.transform);
            go2.transform.localScale = new Vector3(1, 1, 1);

            RectTransform rt2 = go2.GetComponent<Image>().rectTransform;
            rt2.anchorMin = new Vector2(0, 0);
            rt2.anchorMax = new Vector2(1, 1);
            rt2.offsetMin = new Vector2(0, 0);
            rt2.offsetMax = new Vector2(0, 0);

            _frameTo = go2.GetComponent<FrameMinion>();

            // The listener is added only once, inside the first-load block.
            _btnRevolution.onClick.RemoveAllListeners();
            _btnRevolution.onClick.AddListener(() =>
            {
                int deckCount = BTGameController.Instance.m_myDeckC.GetCountOnDeck();
                int invenCount = BTGameController.Instance.m_myDeckC.GetCountOnInven();

                // Blocked with common message 4 only when both the deck and the inventory are at
                // or above their sizes.
                if(deckCount >= BTLocalUser.Instance.GetSize(SUB_TOKEN.DECK_MINION))
                {
                    if(invenCount >= BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION))
                    {
                        PopupManager.Instance.Show(POPUP.COMMON, 0, 4);
                        return;
                    }
                }

                // Revolution takes no arguments and works on the deck controller's own state, not
                // on _minionIndex.
                BTGameController.Instance.m_myDeckC.Revolution();

                // Two closes remove this popup and the one beneath it.
                PopupManager.Instance.CloseLastPopup();
                PopupManager.Instance.CloseLastPopup();

                BT_DB.MinionParam mp = BTDataManager.Instance.GetMinionInfo(_minionIndex);            
                // The cost uses the pre-evolution minion's rank, matching the figure shown in
                // GoActive.
                int minionCost = Defs.COST_REVOLUTION[mp.Rank];

                BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(minionCost));

                Dictionary<string, object> eventParam = new Dictionary<string, object>();
                eventParam.Add("num_dia", minionCost);
                eventParam.Add("timing", "revolution_minion");
                Analytics.CustomEvent("UseDia", eventParam);

                BT_DB.RevParam rp = BTDataManager.Instance.GetRevolutionMinionInfo(_minionIndex);
                int revMinionIndex = rp.RevIndex;

                // The evolved index is passed as the id and the original index as the second
                // value.
                PopupManager.Instance.Show(POPUP.FX_REV_MINION, (uint)revMinionIndex, _minionIndex);
            });

            _isLoaded = true;
        }

        BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(_minionIndex);
        BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionMinionInfo(_minionIndex);

        int revIndex = revInfo.RevIndex;
        
        // Names use localization keys of "m" plus the index, e.g. index 7 looks up "m7".
        _tNameFrom.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", _minionIndex));
        _tNameTo.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", revIndex));

        _frameFrom.Reset(_minionIndex, 0);
        _frameTo.Reset(revIndex, 0);

        int costRev = Defs.COST_REVOLUTION[minionInfo.Rank];
        _revCost.text = string.Format("{0}", costRev);
    }
    /// <summary>
    /// This overload ignores the action and does nothing.
    /// </summary>
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }

}
