/*
 * Shows a "count / capacity" label for one sub-token, such as deck or inventory size, and adds
 * "(MAX)" once the level reaches that token's cap. Start registers with the local user. After
 * that, each re-enable asks for a refresh, and the local user pushes values through
 * NotifyChangeSubToken.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalLevelTicket : MonoBehaviour 
{
    private Text _txt;

    public SUB_TOKEN _localLevel = SUB_TOKEN.NONE;

    private bool _isInit = false;

    void Awake()
    {
        _txt = GetComponent<Text>();
        _txt.text = string.Empty;
    }

	// Use this for initialization
	void Start () 
    {
        _isInit = true;
        BTLocalUser.Instance.RegistDisplayLevel(_localLevel, this.gameObject);
	}

    void OnEnable()
    {
        // The first OnEnable runs before Start, so the flag skips a refresh before registration.
        if (_isInit)
        {
            BTLocalUser.Instance.RequestResetSubToken(_localLevel, gameObject);
        }
    }

	public void NotifyChangeSubToken(int level) 
    {
        if (BTGameController.IsNullInstance())
            return;

        bool isMax = false;
        // Sub-tokens other than the three below keep -1 as the count and never show MAX.
        int num = -1;
        
        // others for limit count
        if (_localLevel == SUB_TOKEN.DECK_MINION)
        {
            num = BTGameController.Instance.m_myDeckC.GetCountOnDeck();
            // Deck caps at level 5, minion inventory at 18, relic inventory at 23. With 3 on the
            // deck, level 5 and size 8, the label reads "3 / 8(MAX)".
            if (level >= 5)
            {
                isMax = true;
            }
        }
        else if (_localLevel == SUB_TOKEN.INVEN_MINION)
        {
            num = BTGameController.Instance.m_myDeckC.GetCountOnInven();
            if (level >= 18)
            {
                isMax = true;
            }
        }
        else if (_localLevel == SUB_TOKEN.INVEN_RELIC)
        {
            num = BTGameController.Instance.m_relicC.GetCountOnInven();
            if (level >= 23)
            {
                isMax = true;
            }
        }
        int maxNum = BTLocalUser.Instance.GetSize(_localLevel);
        if (isMax)
        {
            _txt.text = string.Format("{0} / {1}(MAX)", num, maxNum);
        }
        else
        {
            _txt.text = string.Format("{0} / {1}", num, maxNum);
        }

	}
}
