/*
 * Sets up one entry of a magic selection popup from the controller's opened and on-deck state for
 * magicIndex. Only an opened magic that is not already on the deck is clickable, and a click
 * reports its index back to the owning popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicButtonSelectable : MonoBehaviour
{
	private PopupMagicSelect _owner = null;

    public Image _imgFx;
    public Image _iconMagic;
    public Button _btnMagic;
    public Text _tState;

    void Awake()
    {
    }
	
	public void Reset(PopupMagicSelect owner, int magicIndex) 
	{
		_owner = owner;

        _imgFx.gameObject.SetActive(false);

        bool isOpend = BTGameController.Instance.m_magicC.IsOpened(magicIndex);
        bool isOnDeck = BTGameController.Instance.m_magicC.IsOnDeck(magicIndex);
        if (isOpend)
        {
			_iconMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagic[magicIndex];

            if (isOnDeck)
            {
                // On-deck magic shows the localized in-use label and cannot be picked again.
                _tState.gameObject.SetActive(true);
				_tState.text = BTDataManager.Instance.GetLocalizedString("uiInUse");
                _btnMagic.interactable = false;
            }
            else
            {
                _tState.gameObject.SetActive(false);

                // Listeners are replaced only in this branch; the other branches rely on
                // interactable being false to block clicks.
                _btnMagic.interactable = true;
                _btnMagic.onClick.RemoveAllListeners();
                _btnMagic.onClick.AddListener(() =>
                    {
                        _owner.SelectMagicIndex(magicIndex);
                    });
            }
        }
        else
        {
			// Unopened magic uses the disabled icon array, indexed by the same magicIndex.
			_iconMagic.sprite = BTGameController.Instance.m_spriteProvider._iconMagicDisable[magicIndex];
            
            _btnMagic.interactable = false;
            _tState.gameObject.SetActive(false);
        }
	}
}
