/*
 * Fills a relic slot with icon, rank frame, cost token icon and reinforce label, greys the icon
 * when isInven is false, and wires an optional callback on the Button of the relic image.
 * ResetReinforce updates only the label.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FrameRelic : MonoBehaviour
{
    public Text _tReinforce;
    public Image _imgRelic;
    public Image _imgRank;
    public Image _imgCostToken;
    
    public Sprite[] _sprRank;

	void Start () {
	
	}

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Reset(int index, int reinforce, bool isInven = true, UnityAction ua = null)
    {
        gameObject.SetActive(true);
        // Zero or negative reinforce clears the text, but the label object stays active.
        if (reinforce > 0)
        {
			_tReinforce.text = string.Format("+{0}", reinforce);
        }
        else
        {
            _tReinforce.text = string.Empty;
        }

        BT_DB.RelicParam rpm = BTDataManager.Instance.GetRelicInfo(index);
        // Clamping to 0..7 means _sprRank must hold eight sprites.
        int rank = Mathf.Clamp(rpm.Rank, 0, 7);
        _imgRank.sprite = _sprRank[rank];

        if (isInven)
        {
            _imgRelic.color = Color.white;
        }
        else
        {
            _imgRelic.color = new Color(0.7f, 0.7f, 0.7f);
        }

        _imgRelic.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[index];

        // rpm.Token is used directly as an index into the token icon array.
        _imgCostToken.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[rpm.Token];

		Button btn = _imgRelic.GetComponent<Button> ();
        if (btn)
        {
            ColorBlock btnColors = ColorBlock.defaultColorBlock;
            // Without a callback the button stays interactable, but a white pressed colour gives
            // no visible press feedback.
            if (ua == null)
            {
                btnColors.pressedColor = Color.white;
            }
            btn.colors = btnColors;

            btn.onClick.RemoveAllListeners();
            if (ua != null)
            {
                btn.onClick.AddListener(ua);
            }
        }
    }

    public void ResetReinforce(int reinforce)
    {
        if (reinforce > 0)
        {
            _tReinforce.text = string.Format("+{0}", reinforce);
        }
        else
        {
            _tReinforce.text = string.Empty;
        }
    }
}
