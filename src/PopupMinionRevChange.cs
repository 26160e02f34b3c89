/*
 * Lets the player pick a replacement material minion for a rev slot. It builds twelve minion
 * frames once, then fills them with the minions the deck controller lists for the PanelParam
 * index. A pick updates the material, recalculates medals, closes this popup and runs the caller's
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionRevChange : MonoBehaviour, IPopup {

    public Image[] _imgs;

    FrameMinion[] _frameMinions;

    bool _isLoaded;

    void Awake()
    {

    }

    /// <summary>
    /// Only this overload does any work, so the popup is meant to be shown with an action through
    /// PopupManager.Show; the action runs after the choice is applied.
    /// </summary>
    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        // Frames are created once per instance and reused on every opening. Each is stretched to
        // fill its slot image, so _imgs needs at least 12 entries.
        if (!_isLoaded)
        {
            _frameMinions = new FrameMinion[12];
            for (int i = 0; i < 12; i++)
            {
                GameObject go = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
                go.transform.SetParent(_imgs[i].transform);
                go.transform.localScale = new Vector3(1, 1, 1);

                RectTransform rt = go.GetComponent<Image>().rectTransform;
                rt.anchorMin = new Vector2(0, 0);
                rt.anchorMax = new Vector2(1, 1);
                rt.offsetMin = new Vector2(0, 0);
                rt.offsetMax = new Vector2(0, 0);

                _frameMinions[i] = go.GetComponent<FrameMinion>();
            }
            _isLoaded = true;
        }

        PanelParam pp = GetComponent<PanelParam>();
        int index = pp.GetParamIndex();

        var ids = BTGameController.Instance.m_myDeckC.GetIdsFromIndex(index);

        // Slots beyond the id count are hidden: with 3 ids, slots 3 to 11 are hidden. Ids past the
        // twelfth are not shown.
        for (int i = 0; i < 12; i++)
        {
            if (i < ids.Count)
            {
                uint mId = ids[i];
                BTItem item = BTGameController.Instance.m_myDeckC.GetData(mId);
                BTMinionData md = item as BTMinionData;
                _frameMinions[i].gameObject.SetActive(true);
                _frameMinions[i].Reset(index, md._reinforce.GetValue(), true, 
                    ()=> {
                        BTGameController.Instance.m_myDeckC.ChangeRevMaterial(index, md.GetId());
                        BTGameController.Instance.m_myDeckC.CalcRevMedals();

                        // Closes whichever popup is last in the open list, which is this one while
                        // it stays on top.
                        PopupManager.Instance.CloseLastPopup();
                        action();
                    });
            }
            else
            {
                _frameMinions[i].gameObject.SetActive(false);
            }
        }
    }
    public void GoActive()
    {
        
    }
}
