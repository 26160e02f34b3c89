/*
 * Keeps an icon and its level label invisible until the FIRST_STAGE50 tutorial is done, with the
 * label showing "Lv." plus GetLevel_RebirthStage50. The object registers under 15000 plus _subKey.
 * Any notification makes both visible and reads the level again, ignoring the value it was passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthLevelIcon : BTValueReciever
{
	private Image	_imgIcon;
	public Text _tLevRebirth;

	void Start()
	{
		_imgIcon = GetComponent<Image>();

		bool isTuto = BTLocalUser.Instance.GetTutorialDone( TUTORIAL_INDEX.FIRST_STAGE50 );

		if(isTuto)
		{
			_imgIcon.color = Color.white;
			_tLevRebirth.color = Color.white;
		}
		else
		{
			_imgIcon.color = Color.clear;
			_tLevRebirth.color = Color.clear;
		}

		int levRebirth = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLevRebirth.text = string.Format("Lv.{0}", levRebirth);
		
		BTValueChangeDetector.Instance.Regist(15000+_subKey, this);
	}

	public override void Notify(int value)
	{
        _imgIcon.color = Color.white;
        _tLevRebirth.color = Color.white;

		int levRebirth = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLevRebirth.text = string.Format("Lv.{0}", levRebirth);
	}

	/// <summary>
	/// Opens the LEV_REBIRTH popup with arguments 0, 0.
	/// </summary>
	public void OpenPopupBuffRebirth()
	{
		PopupManager.Instance.Show(POPUP.LEV_REBIRTH, 0, 0);
	}
}
