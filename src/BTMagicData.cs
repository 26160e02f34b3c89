/*
 * Holds one magic's saved state: whether it is unlocked, its level, its deck slot and a time
 * value. Callers change this state through small setters.
 */
using UnityEngine;

public class BTMagicData {
	public int _index;

	public bool _isOpened;
	public int _level;

	public int _deckNum;

	public int _time;

	public BTMagicData(int index, bool isOpened, int level, int deckNum, int time) {
		_index = index;
		_isOpened = isOpened;
		_level = level;
		_deckNum = deckNum;
		_time = time;
	}

	public void Open() {
		_isOpened = true;
	}

	public void LevelUp() {
		_level++;
	}

	public void SetDeck(int indexNum) {
		_deckNum = indexNum;
	}

	/// <summary>
	/// _level starts from 0, so a stored level of 0 is shown as 1.
	/// </summary>
	public int GetDisplayLevel() {
		return _level+1;
	}

	public void SetDeckOff() {
		// -1 means the magic is not on the deck. RequestPVPEnter skips entries with this value.
		_deckNum = -1;
	}
}
