/*
 * Fills one table-view row for a single PvP battle record. Reset stores the record, then
 * ResetDisplay copies the enemy ground icon, an optional tier icon, the name, rating and elapsed
 * time into the row. It then shows either the victory or the lose panel, with a localized caption
 * chosen by whether the player attacked or defended. Both time texts get the same string, so
 * whichever panel is visible shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellPvpRecord : TableViewCell
{
	public	Image	_imgGround;
	public	Image	_imgTier;
	public	Text	_tName;
	public	Text	_tRating;
	public	Text	_tVictory;
	public	Text	_tLose;
	public	Text	_tTimeVictory;
	public	Text	_tTimeLose;
	public	GameObject	_goVictory;
	public	GameObject	_goLose;

	/// <summary>
	/// Record being shown; Reset sets it and ResetDisplay reads it, so ResetDisplay needs a prior
	/// Reset.
	/// </summary>
	PvpRecord	_record;

	// Use this for initialization
	void Awake () {
	
	}

	public		void		Reset(PvpRecord record) {
		_record = record;

		ResetDisplay();
	}

	public		void		ResetDisplay() {
	
		// The ground value indexes the sprite array directly, so it must lie within _iconGround.
		_imgGround.sprite = BTGameController.Instance.m_spriteProvider._iconGround[_record._enemyGround];
		int i0 = 0;
		// Ground 0 hides the tier icon; other grounds map to one of three tier sprites by (ground
		// - 1) % 3, e.g. ground 1 → 0, ground 4 → 0, ground 5 → 1.
		if (_record._enemyGround == 0) {
			i0 = 0;
			_imgTier.gameObject.SetActive(false);
		}else {
		int tt = Mathf.Max(_record._enemyGround - 1, 0);	
		i0 = tt % 3;
		_imgTier.gameObject.SetActive(true);
		_imgTier.sprite = BTGameController.Instance.m_spriteProvider._iconTier[i0];
		}

		_tName.text = _record._enemyName;

		_tRating.text = string.Format("{0}", _record._enemyRating);
		string tTime = BTFormatter.GetFormatedTimeDiff(_record._diffTime);
		_tTimeVictory.text = tTime;
		_tTimeLose.text = tTime;

		if (_record._isVictory) {
			if (_record._isAttack) {
				_goVictory.SetActive(true);
				_goLose.SetActive(false);
				_tVictory.text = BTDataManager.Instance.GetLocalizedString("uiAttackVictory");
			}else {
				_goVictory.SetActive(true);
				_goLose.SetActive(false);
				_tVictory.text = BTDataManager.Instance.GetLocalizedString("uiDefenseVictory");
			}
		}else {
			if (_record._isAttack) {
				_goVictory.SetActive(false);
				_goLose.SetActive(true);
				_tLose.text = BTDataManager.Instance.GetLocalizedString("uiAttackLose");
			}else {
				_goVictory.SetActive(false);
				_goLose.SetActive(true);
				_tLose.text = BTDataManager.Instance.GetLocalizedString("uiDefenseLose");
			}
		}
	}
}
