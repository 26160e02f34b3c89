/*
 * Updates a relic upgrade button showing one token cost, or a disabled max-level state. Both
 * methods look up the DisableButton on first use, so either one can be called first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRelic : MonoBehaviour 
{
    private DisableButton _disBtn;
    public Image _imgMaterial0;
    public Text _tCost0;

    private bool isLoaded = false;

    public void Reset(bool isEnable, TOKEN token0, BTDouble cost0)
    {
        if (!isLoaded)
        {
            _disBtn = GetComponent<DisableButton>();
            isLoaded = true;
        }
        _disBtn.Interactable(isEnable);

        _imgMaterial0.gameObject.SetActive(true);
        // The token enum value indexes the sprite provider's token icons directly.
        _imgMaterial0.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token0];
        _tCost0.text = cost0.GetStringNum();
    }
    public void ResetMax()
    {
        if (!isLoaded)
        {
            _disBtn = GetComponent<DisableButton>();
            isLoaded = true;
        }
        _disBtn.Interactable(false);

        // The cost icon is hidden and the localized max-level string takes the place of the price.
        _imgMaterial0.gameObject.SetActive(false);
        _tCost0.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");
    }
}
