/*
 * Drives one magic-skill button. A click uses the magic and greys the button, SetTimer fills the
 * grey cooldown overlay and the time text, and SetOn(true) enables the button again with a white
 * flash that Update fades out over TIME_OPENING seconds. SetNoInteractableOn gives the same look
 * but leaves the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using Akamon;

public class BtnMagic : MonoBehaviour 
{
    private const float TIME_OPENING = 0.5f;

    public Button _btn;
    public Image _imgOrigin;
    public Image _imgWhite;
    public Image _imgGray;

    public Text _TTime;

    public int _index;

    private bool _isOpening;
    private float _elapsedTime;
    
    public void Init(int index)
    {
        _isOpening = false;
        _elapsedTime = 0f;
        
        _imgOrigin.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[index];
        _imgGray.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[index];
        _index = index;
        _btn.onClick.RemoveAllListeners();
        // The lambda captures index, which is the same value as _index. Clicking disables the
        // button straight away through SetOn(false).
        _btn.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_magicC.ClickMagicButton(index);
            SetOn(false);
        });
    }

    void Awake()
    {
        
    }


    public void SetOn(bool isOn)
    {
        if (isOn)
        {
            _btn.interactable = true;
            _imgGray.gameObject.SetActive(false);
            _TTime.gameObject.SetActive(false);
            // Starting the flash at 0.9 alpha and resetting the elapsed time restarts the fade
            // from the beginning.
            _imgWhite.color = new Color(1f, 1f, 1f, 0.9f);
            _isOpening = true;
            _elapsedTime = 0f;
        }
        else
        {
            _btn.interactable = false;
            _imgGray.gameObject.SetActive(true);
            _TTime.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// The button is always non-interactable here. With false, the grey overlay shows but the timer
    /// text stays hidden, unlike SetOn(false).
    /// </summary>
    public void SetNoInteractableOn(bool isOn)
    {
        _btn.interactable = false;
        if (isOn)
        {
            _imgGray.gameObject.SetActive(false);
            _TTime.gameObject.SetActive(false);
            _imgWhite.color = new Color(1f, 1f, 1f, 0.9f);
            _isOpening = true;
            _elapsedTime = 0f;
        }
        else
        {
            _imgGray.gameObject.SetActive(true);
            _TTime.gameObject.SetActive(false);
        }

    }
    void UndoWhite()
    {
        iTween.ColorTo(_imgWhite.gameObject, Color.white, 0f);
    }
    public void SetTimer(int remainTime, float per)
    {
        // per is the Image fill fraction, from 0 to 1, so 0.25 covers a quarter of the icon.
        _imgGray.fillAmount = per;

        _TTime.text = BTFormatter.GetFormatedTimeHMS(remainTime);
    }
    public int GetIndex()
    {
        return _index;
    }

    void Update()
    {
        if (_isOpening)
        {
            Color cur = _imgWhite.color;
            _elapsedTime += Time.deltaTime;
            // Mathf.Lerp clamps per, so alpha goes from 0.9 to 0 over 0.5 seconds: 0.45 at 0.25 s,
            // and 0 from 0.5 s onward, which ends the fade.
            float per = _elapsedTime/TIME_OPENING;
            float alpha = Mathf.Lerp(0.9f, 0f, per);

             _imgWhite.color = new Color(cur.r, cur.g, cur.b, alpha);

            if (alpha < 0.001f)
            {
                _isOpening = false;
                _imgWhite.color = Color.clear;
            }
        }
    }
}
