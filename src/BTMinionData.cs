/*
 * Adds a level to a BTItem minion. The short constructor starts a minion at level 0 and off the
 * deck. The copy constructor rebuilds one from another minion's values.
 */
using UnityEngine;

public class BTMinionData : BTItem {
	public int _level;

	public BTMinionData(uint id, int index, int rank, int level, int reinforce, bool isOnDeck) : base(id, index, rank, reinforce, isOnDeck) {
		_level = level;
	}

	public BTMinionData(uint id, int index, int rank, int reinforce) : this(id, index, rank, 0, reinforce, false) {
	}

	/// <summary>
	/// Copies the reinforce number through GetValue, so the copy does not share md's _reinforce
	/// object.
	/// </summary>
	public BTMinionData(BTMinionData md) : base(md.GetId(), md._index, md._rank, md._reinforce.GetValue(), md._isOnDeck) {
		_level = md._level;
	}

	public void ClearLevel() {
		_level = 0;
	}

	public void LevelUP(int add) {
		_level += add;
	}
}
