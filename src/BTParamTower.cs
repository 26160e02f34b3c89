/*
 * Data row for one tower: detection reach, base HP, attack and two defenses, a guard index and
 * count, a ranged attack index and delay, and a skill with its delay and value multiplier, all
 * copied in by the constructor.
 */
using UnityEngine;

public class BTParamTower {

	///====================CSV 
	public int 	m_index;		
	public int 	m_rank;
	public float m_reachDetect;				
	public int 	m_hpBase;				
	public int	m_atkBase;
	
	public int m_defPhysicBase; 
	public int	m_defMagicBase; 
	
	public int	m_guardIndex; // 0:없음	
	public int	m_guardNum; // 0:없음		
	
	public int	m_rangeIndex; 		
	
	public float	m_delayRange;
	public int	m_skillIndex; //0:없음
		
	public float m_delaySkill;	
	public float m_skillValueMultiple;

	/// <summary>
	/// Arguments follow field order; reachDetect, delayRange, delaySkill and skillValueMultiple are
	/// floats and the rest are ints.
	/// </summary>
	public BTParamTower(int index, int rank, float reachDetect, 
	                    int hpBase, int atkBase, int defPhysicBase, int defMagicBase, 
	                    int guardIndex, int guardNum, int rangeIndex, 
	                    float delayRange, int skillIndex, 
	                    float delaySkill, float skillValueMultiple)
	{
		m_index		= index ;
		m_rank		= rank ;
		m_reachDetect = reachDetect ;
		m_hpBase = hpBase ;
		m_atkBase = atkBase;
		m_defPhysicBase = defPhysicBase;
		m_defMagicBase = defMagicBase;
		m_guardIndex = guardIndex; // 0:없음	
		m_guardNum = guardNum; // 0:없음		
		m_rangeIndex = rangeIndex; 		
		m_delayRange = delayRange;
		m_skillIndex = skillIndex; //0:없음
		m_delaySkill = delaySkill;
		m_skillValueMultiple = skillValueMultiple;		
	}

}
