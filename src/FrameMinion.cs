/*
 * Fills a minion slot with icon, rank frame and reinforce label, dims it when isOn is false, and
 * can make it clickable. Reset shows the slot and Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FrameMinion : MonoBehaviour
{
    public Text _tReinforce;
    public Image _imgMinion;
    public Image _imgRank;
    public Button _btn;

    public Sprite[] _sprRank;
	
    void Awake()
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Reset(int index, int reinforce, bool isOn = true, UnityAction ua = null)
    {
        gameObject.SetActive(true);

        // A reinforce level of 0 hides the label rather than showing +0.
        if (reinforce == 0)
        {
            _tReinforce.gameObject.SetActive(false);
        }
        else
        {
            _tReinforce.gameObject.SetActive(true);
            _tReinforce.text = string.Format("+{0}", reinforce);
        }
        
        _imgMinion.color = Color.white;

        BT_DB.MinionParam mpm = BTDataManager.Instance.GetMinionInfo(index);
		// Rank is clamped to 0..7, so _sprRank needs eight sprites.
		int rank = Mathf.Clamp(mpm.Rank, 0, 7);
		_imgRank.sprite = _sprRank[rank];

		
		if (isOn) {
			_imgMinion.color = Color.white;
		} else {
			_imgMinion.color = new Color(0.7f, 0.7f, 0.7f);
		}

		_imgMinion.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[index];

        // The button is optional; without it only the images and label are updated.
        if (_btn)
        {
            ColorBlock btnColors = ColorBlock.defaultColorBlock;
		
            // With no callback the button is disabled, and its disabled tint is white or grey
            // according to isOn.
            if (ua == null)
            {
                _btn.interactable = false;

                if (isOn)
                {
                    btnColors.pressedColor = Color.white;
                    btnColors.disabledColor = Color.white;
                }
                else
                {
                    btnColors.pressedColor = new Color(0.7f, 0.7f, 0.7f);
                    btnColors.disabledColor = new Color(0.7f, 0.7f, 0.7f);
                }
            }
            else
            {
                btnColors.pressedColor = new Color(0.7f, 0.7f, 0.7f);
                btnColors.disabledColor = new Color(0.7f, 0.7f, 0.7f);
                _btn.interactable = true;
            }

            _btn.colors = btnColors;

            // Listeners are cleared on every Reset so a reused frame never keeps an earlier
            // callback.
            _btn.onClick.RemoveAllListeners();
            if (ua != null)
            {
                _btn.onClick.AddListener(ua);
            }
        }
    }
}
