/*
 * A minion reveal effect: the PanelParam index picks the first minion icon, and the value picks
 * the second icon and the localized name key m{n}. Then the rev animation trigger fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupFxRevMinion : MonoBehaviour, IPopup
{
	public Animator _aniFx;
	public Image _imgFrame;
	public Image _imgRevFrame;
	public Text _tDesc;
	
	void Awake()
	{
	}
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramType = (int)param.GetParam();
		int paramIndex = param.GetParamIndex();
		_imgFrame.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[paramIndex];		
		// The name follows the value, not the index; for example, index 4 with value 9 reads key
		// m9.
		_imgRevFrame.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[paramType];		
		_tDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", paramType));
		_aniFx.SetTrigger("rev");		
	}

	public void GoActive(UnityAction action)
	{
	}
}
