/*
 * Builds the enemy side of a battle. Each Reset method clears the roster and creates a
 * BTMinionData for each enemy from floor, dungeon or PVP data, using an id the player's deck
 * reports as new. It adds each minion's index to the game controller's pool and reserves a timed
 * recall for it. RecallMinion spawns a rostered minion only while the game controller reports it
 * is preparing. For PVP, relic effects are summed into a per-effect table that GetEffectHP,
 * GetEffectAtk and GetEffectDef read. Init must run first, since it creates every collection the
 * other methods use.
 */
using System.Collections.Generic;
using UnityEngine;

public class BTEnemyController : MonoBehaviour {

	private BTGameController m_gc;
	/// <summary>
	/// Roster of enemies for the current setup, keyed by unique id. Each Reset method clears it
	/// first, and only ids in it can be reserved or recalled.
	/// </summary>
	private Dictionary<uint, BTItem> _itemList = null;

	/// <summary>
	/// Summed relic effect values indexed by effect number. Init sizes it to 27 zeros, so effect
	/// indices must stay within 0 to 26.
	/// </summary>
	List<int> m_currEffectValueList;

	/// <summary>
	/// PVP only: maps each enemy id to its position in the PVP minion list, which RecallMinion
	/// passes on to SpawnMinion.
	/// </summary>
	private Dictionary<uint, int> _idToNumDict = null;

	// Use this for initialization
	public void Init () {
		m_gc = BTGameController.Instance;

		_itemList = new Dictionary<uint, BTItem>();
        _idToNumDict = new Dictionary<uint, int>();
        m_currEffectValueList = new List<int>();

        // One zeroed slot per effect index from 0 to 26.
        for (int index = 0; index < 27; ++index)
        {
            m_currEffectValueList.Add(0);
        }
    }

	public void ResetForFloor() {
		_itemList.Clear();

		int floor = BTLocalUser.Instance.GetCurrentFloor();
		List<StageMinion> listMinions = BTDataManager.Instance.GetStageMinions(floor);
        
		// Floor minions get slot index floor + 1 and ranNum 0, so floor 4 gives slot 5.
		int slotIndex = floor + 1;
		int ranNum = 0;

		for(int i=0; i<listMinions.Count; ++i) {
			StageMinion stageMinion = listMinions[i];
			int index = stageMinion._mIndex;
			
			BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(index);

			for(int j=0; j<stageMinion._mNum; ++j) {
				// Draws sequential enemy ids until the deck controller accepts one as new, so an
				// enemy id never matches one the deck already holds.
				uint id = m_gc.GetSeqIdForEnemy();
                while(m_gc.m_myDeckC.CheckNewID(id) == false) {
					id = m_gc.GetSeqIdForEnemy();
				}

				BTMinionData minionData = new BTMinionData(id, index, 
					minionParam.Rank, slotIndex, ranNum, false);

				_itemList[id] = minionData;

				// Adds the index once per copy, so a minion entry with _mNum 3 adds it three
				// times.
				m_gc.AddServantToPool(index);
			}
		}

		// Builds the recall order by drawing one index per key from a BTExclusiveRandom over 0 to
		// Count and looking up that key.
		List<uint> keyList = new List<uint>(_itemList.Keys);
		List<uint> ranKeyList = new List<uint>();
        var exclude = new BTExclusiveRandom();
        exclude.SetRange(0, keyList.Count);
        for (int i = 0; i < keyList.Count; ++i) {
			int num = exclude.GetExclusive(true);
			ranKeyList.Add(keyList[num]);
		}

		// The integer Random.Range excludes its upper bound, so each step adds 1 or 2. The first
		// minion is reserved at interval 2, the second at 3 or 4, and so on.
		int recallInterval = 0;
        for (int i = 0; i < ranKeyList.Count; ++i) {
			uint id = ranKeyList[i];
			ReserveRecallMinion(id, recallInterval + 2);
			recallInterval += Random.Range(1, 3);
		}
	}

	public void ResetForDungeon(int num, int subNum, int difficulty) {
		_itemList.Clear();

		// Difficulty goes in the tens place: subNum 3 at difficulty 2 gives stage id 23.
		int stageId = subNum + difficulty*10;
		BT_DB.DungeonParam dungeonParam = BTDataManager.Instance.GetDungeonParam(num, stageId);

		List<StageMinion> listMinions = BTDataManager.Instance.GetDungeonEnemy(num, stageId);

		int slotIndex = 0;
		// Dungeon minions all share slot 0 and take the dungeon's Reinforce value as ranNum.
		int ranNum = dungeonParam.Reinforce;

		for (int i = 0; i < listMinions.Count; ++i) {
			StageMinion stageMinion = listMinions[i];
			int index = stageMinion._mIndex;

			BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(index);

			for (int j = 0; j < stageMinion._mNum; ++j) {
				uint id = m_gc.GetSeqIdForEnemy();
				while (m_gc.m_myDeckC.CheckNewID(id) == false) {
					id = m_gc.GetSeqIdForEnemy();
				}

				BTMinionData minionData = new BTMinionData(id, index,
					minionParam.Rank, slotIndex, ranNum, false);

				_itemList[id] = minionData;

				m_gc.AddServantToPool(index);
			}
		}


		// Insertion shuffle: each id is inserted at a uniformly chosen position from 0 to the
		// current count inclusive, which gives a random recall order.
		List<uint> ranKeyList = new List<uint>();
		foreach (KeyValuePair<uint, BTItem> key in _itemList) {

            ranKeyList.Insert(Random.Range(0, ranKeyList.Count+1), key.Key);
		}

		int recallInterval = 0;
        for (int i = 0; i < ranKeyList.Count; ++i) {
			uint id = ranKeyList[i];
			// Dungeon intervals start at 1, so the first delay is drawn from -1 to 2 and then
			// raised by the clamp to at least 0.1.
			ReserveRecallMinion(id, recallInterval + 1);
			recallInterval += Random.Range(1, 3);
		}
	}

	public void ResetForPVP() {
		_itemList.Clear();
		_idToNumDict.Clear();

		List<PvpEnemyData> listMinions = BTGameController.Instance.m_pvpC._pvpMinions;

		// Recomputes the relic effect table from the current PVP relic list, replacing any earlier
		// totals.
		CalcAllEnemyEffects();

		for(int i=0; i<listMinions.Count; ++i) {
			PvpEnemyData pvpData = listMinions[i];
			int index = pvpData._index;
			int maxIndex = BTDataManager.Instance.GetMinionMaxIndex();
			// An index beyond the minion table is replaced by a random rank-5 minion.
			if(index > maxIndex) {
				index = BTDataManager.Instance.GetRandomMinionIndex_fromRank(5);
			}

			// The PVP level fills the ranNum argument, which floor mode sets to 0 and dungeon mode
			// to Reinforce.
			int level = pvpData._level;

			BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(index);

			uint id = m_gc.GetSeqIdForEnemy();
			while(m_gc.m_myDeckC.CheckNewID(id) == false) {
				id = m_gc.GetSeqIdForEnemy();
			}

			BTMinionData minionData = new BTMinionData(id, index,
				minionParam.Rank, 0, level, false);

			_itemList[id] = minionData;
			// Records list position i for this id; RecallMinion reads it back for the PVP spawn.
			_idToNumDict.Add(id, i);

			m_gc.AddServantToPool(index);
		}
        

		int recallInterval = 0;
		// No shuffle here: recalls are reserved in the enumeration order of _itemList.
		foreach(KeyValuePair<uint, BTItem> obj in _itemList) {
			ReserveRecallMinion(obj.Value.GetId(), recallInterval + 2);
			recallInterval += Random.Range(1, 3);
		}
	}

	/// <summary>
	/// Works only while preparing and only for a rostered id. Any pending timer for that id is
	/// stopped first, so a second call replaces the earlier delay.
	/// </summary>
	public void ReserveRecallMinion(uint minionId, int interval = 8) {
		if (m_gc.IsPreparing() == false) {
			return;
		}

		if (_itemList.ContainsKey(minionId)) {
			m_gc.Stop_Timer(gameObject, "RecallMinion", minionId);

			BTMinionData minionData = _itemList[minionId] as BTMinionData;

			// Both bounds are ints, so the integer overload is used with an exclusive top.
			// Interval 8 yields 6 to 9 seconds, and any result below 0.1 is clamped up to 0.1.
			float delay = Random.Range(interval - 2, interval + 2);
			delay = Mathf.Clamp(delay, 0.1f, delay);

			m_gc.Start_Timer(gameObject, "RecallMinion", delay, false, minionId);
		}
	}

	/// <summary>
	/// Spawns a rostered enemy only while preparing; other ids are ignored. PVP spawns pass the
	/// minion's list position, and dungeon spawns notify the dungeon controller with the minion
	/// index.
	/// </summary>
	public void RecallMinion(uint minionId) {
		if (m_gc.IsPreparing() == false) {
			return;
		}

		if (_itemList.ContainsKey(minionId)) {
			BTMinionData minionData = _itemList[minionId] as BTMinionData;

            if(BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.PVP)
            {
                int meeetingIndex = _idToNumDict[minionData.GetId()];
                m_gc.SpawnMinion(Defs.BTALLY_TYPE.ENEMY, minionData, true, meeetingIndex);
            }
            else
            {
                m_gc.SpawnMinion(Defs.BTALLY_TYPE.ENEMY, minionData);
            }

			if(BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.DUNGEON) {
				BTGameController.Instance.m_dungeonC.NotifySpawnEnemy(minionData._index);
			}
		}
	}

	/// <summary>
	/// Builds the boss with the same stage id, slot and Reinforce rules as ResetForDungeon and
	/// spawns it at once. It is not added to _itemList, so reserve and recall calls ignore it.
	/// </summary>
	public BTBaseActor RecallBoss(int num, int subNum, int difficulty) {
		int stageId = subNum + difficulty*10;
		BT_DB.DungeonParam dungeonParam = BTDataManager.Instance.GetDungeonParam(num, stageId);

		int slotIndex = 0;
		int ranNum = dungeonParam.Reinforce;

		BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(dungeonParam.BossIndex);
		uint id = m_gc.GetSeqIdForEnemy();
		while(m_gc.m_myDeckC.CheckNewID(id) == false) {
			id = m_gc.GetSeqIdForEnemy();
		}

		BTMinionData minionData = new BTMinionData(id, dungeonParam.BossIndex, 
		minionParam.Rank, slotIndex, ranNum, false);

		return m_gc.SpawnDungeonBoss(Defs.BTALLY_TYPE.ENEMY, minionData);
	}

	/// <summary>
	/// A relic has one effect, so the second slot is NONE and each relic adds its value once.
	/// </summary>
	void CalcAllEnemyEffects()
	{
		// Every slot is zeroed first, so relics from an earlier PVP setup do not carry over.
		List<PvpEnemyData> listRelics = BTGameController.Instance.m_pvpC._pvpRelics;
		for (int i = 0; i < m_currEffectValueList.Count; i++)
			m_currEffectValueList[i] = 0;

		foreach (PvpEnemyData relicData in listRelics)
		{
			BT_DB.RelicParam param = BTDataManager.Instance.GetRelicInfo(relicData._index);

			int effect1 = param.Effect;
			int effect2 = (int)Defs.RELIC_EFFECT.NONE;

			// Grows linearly with relic level: EffectV 5 and EffectUp 2 at level 3 give 5 + 2 * 3
			// = 11, added to slot param.Effect.
			int v1 = param.EffectV + param.EffectUp * relicData._level;

			int oldValue = m_currEffectValueList[effect1];
			oldValue += v1;
			m_currEffectValueList[effect1] = oldValue;

			if (effect2 != -1)
			{
				int v2 = param.EffectV + param.EffectUp * relicData._level;

				oldValue = m_currEffectValueList[effect2];
				oldValue += v2;
				m_currEffectValueList[effect2] = oldValue;
			}
		}
	}

	/// <summary>
	/// Sums the ALL_HP slot, either the ranger or the warrior slot, and at most one species slot.
	/// Species other than the four listed add nothing.
	/// </summary>
	public int GetEffectHP(Defs.SPECIES species, bool isRanger)
	{
		int plus = 0;
		plus += m_currEffectValueList[(int)BT_EFFECTS.ALL_HP];
		if (isRanger)
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_RANGER_HP];
		else
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_WARRIOR_HP];

		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_HUMAN_HP]; break;
			case Defs.SPECIES.ELF:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ELF_HP]; break;
			case Defs.SPECIES.ORC:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ORC_HP]; break;
			case Defs.SPECIES.UNDEAD:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_UNDEAD_HP]; break;
			default:
				break;
		}

		return plus;
	}

	/// <summary>
	/// Same pattern over the attack slots: ALL_ATK 3, ranger 2 and elf 1 give 6 for an elf ranger.
	/// </summary>
	public int GetEffectAtk(Defs.SPECIES species, bool isRanger)
	{
		int plus = 0;
		plus += m_currEffectValueList[(int)BT_EFFECTS.ALL_ATK];
		if (isRanger)
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_RANGER_ATK];
		else
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_WARRIOR_ATK];

		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_HUMAN_ATK]; break;
			case Defs.SPECIES.ELF:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ELF_ATK]; break;
			case Defs.SPECIES.ORC:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ORC_ATK]; break;
			case Defs.SPECIES.UNDEAD:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_UNDEAD_ATK]; break;
			default:
				break;
		}

		return plus;
	}

	/// <summary>
	/// All three getters read the table from the last CalcAllEnemyEffects, so they return zero
	/// until a PVP setup has run.
	/// </summary>
	public int GetEffectDef(Defs.SPECIES species, bool isRanger)
	{
		int plus = 0;
		plus += m_currEffectValueList[(int)BT_EFFECTS.ALL_DEF];
		if (isRanger)
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_RANGER_DEF];
		else
			plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_WARRIOR_DEF];

		switch (species)
		{
			case Defs.SPECIES.HUMAN:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_HUMAN_DEF]; break;
			case Defs.SPECIES.ELF:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ELF_DEF]; break;
			case Defs.SPECIES.ORC:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_ORC_DEF]; break;
			case Defs.SPECIES.UNDEAD:
				plus += m_currEffectValueList[(int)BT_EFFECTS.ONLY_UNDEAD_DEF]; break;
			default:
				break;
		}

		return plus;
	}
}
