/*
 * Stage and dungeon layout rows. MinionStage pairs a minion index with a count, and TowerStage
 * pairs a tower index with a position index. BTParamStage keeps only minion entries, while
 * BTParamDungeon also stores reward, map and boss values and a tower list. Both lists start empty
 * and grow in call order, keeping duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A struct, so entries in the lists are copied by value; changing a field of an entry read from a
/// list does not alter the stored entry.
/// </summary>
public struct MinionStage {
	public int m_minionIndex ;
	public int m_minionNum ;

	public MinionStage(int mIndex, int num){
		m_minionIndex = mIndex;
		m_minionNum = num;
	}
}

public struct TowerStage {
	public int m_towerIndex ;
	public int m_towerPosIndex ;
	
	public TowerStage(int mIndex, int posIndex){
		m_towerIndex = mIndex;
		m_towerPosIndex = posIndex;
	}
}

public class BTParamStage {
	public int m_index ;
	public List<MinionStage> m_minionStageList;

	public BTParamStage(int index){
		m_index = index;
		m_minionStageList = new List<MinionStage>();
	}

	public void AddMinionStage(int mIndex, int num){
		m_minionStageList.Add(new MinionStage(mIndex, num));
	}
}


public class BTParamDungeon {
	public int m_index ;
	public int	m_reinforce ;
	public int m_rewardF;
	public int m_rewardJ;
	public int m_mapIndex ;
	public int m_bossIndex;
	public List<MinionStage> m_minionStageList;
	public List<TowerStage> m_towerStageList;
	public BTParamDungeon(int index, int reinforce, int rewardF, int rewardJ, int mapIndex, int bossIndex){
		m_index = index;
		m_reinforce = reinforce;
		m_rewardF = rewardF;
		m_rewardJ = rewardJ;
		m_mapIndex = mapIndex;
		m_bossIndex = bossIndex;
		m_minionStageList = new List<MinionStage>();
		m_towerStageList = new List<TowerStage>();
	}

	public void AddMinionStage(int mIndex, int num){
		m_minionStageList.Add(new MinionStage(mIndex, num));
	}
	public void AddTowerStage(int mIndex, int posIndex){
		m_towerStageList.Add(new TowerStage(mIndex, posIndex));
	}
}
