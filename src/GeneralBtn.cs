/*
 * Configures a general-purpose button with common or purple style sprites, a title, and an
 * optional sub row holding a cost text and token icon. Reset can be called repeatedly, because it
 * replaces the click listener and recomputes the layout each time. ResetTitle changes only the
 * text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class GeneralBtn : MonoBehaviour
{
    public enum TYPE
    {
        COMMON = 0,
        PUPPLE,
    }

    private Button _btn = null;

    public Text _titleT;

    public GameObject _subObj;
    public Text _subT;
    public Image _icon;

    public Sprite _imgCommonNormal;
    public Sprite _imgCommonPress;
    public Sprite _imgCommonDisable;


    public Sprite _imgPurpleNormal;
    public Sprite _imgPurplePress;
    
    public Sprite _token_dia;
    public Sprite _token_gold;
    public Sprite _token_pvp;
    public Sprite _token_rebirth;

    public void Reset(TYPE type, string title, string subT, TOKEN tokenType, UnityAction call)
    {
        // The Button is fetched on each Reset, and RequireComponent keeps it present on the
        // object.
        _btn = GetComponent<Button>();

        _btn.onClick.RemoveAllListeners();
        _btn.onClick.AddListener(call);

        if (type == TYPE.COMMON)
        {
            _btn.image.sprite = _imgCommonNormal;

            SpriteState ss = new SpriteState();
            ss.disabledSprite = _imgCommonDisable;
            ss.highlightedSprite = null;
            ss.pressedSprite = _imgCommonPress;
            _btn.spriteState = ss;
        } else if (type == TYPE.PUPPLE)
        {
            _btn.image.sprite = _imgPurpleNormal;

            SpriteState ss = new SpriteState();
            // The purple style reuses the common disabled sprite.
            ss.disabledSprite = _imgCommonDisable;
            ss.highlightedSprite = null;
            ss.pressedSprite = _imgPurplePress;
            _btn.spriteState = ss;
        }
        
        _titleT.text = title;

        // Any non-null subT, even an empty one, shows the sub row; null hides it.
        if (subT != null)
        {
            _subObj.SetActive(true);
            _subT.text = subT;

            _icon.gameObject.SetActive(true);
            if (tokenType == TOKEN.DIAMOND)
            {
                _icon.sprite = _token_dia;
            }
            else if (tokenType == TOKEN.TROPHY)
            {
                _icon.sprite = _token_pvp;
            }
            else if (tokenType == TOKEN.MEDAL)
            {
                _icon.sprite = _token_rebirth;
            }
            else if (tokenType == TOKEN.GOLD)
            {
                _icon.sprite = _token_gold;
            }
            else
            {
                // Token types other than diamond, trophy, medal and gold hide the icon but keep
                // the sub text.
                _icon.gameObject.SetActive(false);
            }

            // With a sub row the title fills the upper band of the button, from 50% to 90% of its
            // height. Without a sub row the title fills the button minus a 10% margin on each
            // side.
            _titleT.rectTransform.anchorMin = new Vector2(0f, 0.5f);
            _titleT.rectTransform.anchorMax = new Vector2(1f, 0.9f);
        }
        else
        {
            _subObj.SetActive(false);
            _titleT.rectTransform.anchorMin = new Vector2(0.1f, 0.1f);
            _titleT.rectTransform.anchorMax = new Vector2(0.9f, 0.9f);
        }
    }

    public void ResetTitle(string title)
    {
        _titleT.text = title;
    }
}
