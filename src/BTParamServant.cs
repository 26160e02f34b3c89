/*
 * Data row for one servant, with fields matching the constructor arguments in order. The fields
 * are grouped as the existing markers show: identity and behavior, HP, attack, defense, attack
 * timing, two skills, movement immunities and passive shields.
 */
using UnityEngine;

public class BTParamServant {
	//===CSV

	public int m_index;
	public string m_name;
	public int		m_rank;
	public Defs.SPECIES m_species;
	/// <summary>
	/// Fields named is or has are ints, not bools, and are copied unchanged, so code that reads
	/// them has to compare numbers.
	/// </summary>
	public int		m_isRanger;
	/// <summary>
	/// m_reachDetect, m_delayAtk, m_delaySkill and m_skillVal2 are the only floats; the other
	/// fields are ints, a string and an enum.
	/// </summary>
	public float 	m_reachDetect;
	public int 	m_indexSpeed;
	public int	m_hasAtk;
	public int	m_isLikeTower;
	public int	m_isProvoke;
	//===HP
	public int 	m_hp_base;
	//===ATK
	public int	m_atk_base;
	public int 	m_isAtkMagic;
	public int	m_isMultiAtk;
	//===DEF
	public int	m_def_physic_base;
	public int  m_def_magic_base;
	//=== ATK INFO
	public int m_atkIndex;
	public float m_delayAtk;
	//==== SKIL INFO
	public int	m_skilIndex;
	public int 	m_skilTargetType;
	public float m_delaySkill;
	/// <summary>
	/// The second skill has its own index, interval and values. m_skillVal2 is a float while
	/// m_skill2Value2 is an int, so the two are not interchangeable.
	/// </summary>
	public int	m_skillMultipleValue;
	public float	m_skillVal2	;
	public int	 m_skilIndex2	;
	public int	 m_skill2Interval;
	public int	m_skillMultipleValue2	;
	public int	m_skill2Value2	;

	//==== MOVE INFO
	public int	m_isNotMove	;
	public int	m_isImmunFreeze	;
	public int	m_isImmunStun ;
	public int	m_isImmunForceMove	;
	
	//==== ETC BLOCK INFO
	public int	m_isPassivePhysicShield;
	public int	m_isPassiveMagicSheield;
		
	/// <summary>
	/// Arguments follow field order one to one; most of them are ints, so passing two in swapped
	/// order compiles and silently mixes up the values.
	/// </summary>
	public BTParamServant(int index, 
	                      string name, 
	                      int rank,
	                      Defs.SPECIES species,
	                      int isRanger, 
	                      float reachDetect, 
	                      int indexSpeed, 
	                      int hasAtk, 
	                      int isLikeTower, 
	                      int isProvoke, 
	                      int hp_base, 
	                      int atk_base, 
	                      int isAtkMagic, 
	                      int isMultiAtk, 
	                      int def_physic_base, 
	                      int def_magic_base, 
	                      int atkIndex,
	                      float delayAtk,
	                      int skilIndex, 
	                      int skillTargetType,
	                      float delaySkill, 
	                      int skillMultipleValue, 
	                      float skillVal2, 
	                      int skilIndex2, 
	                      int skill2Interval,
	                      int skillMultipleValue2, 
	                      int skill2Value2, 
	                      int isNotMove, 
	                      int isImmunFreeze, 
	                      int isImmunStun, 
	                      int isImmunForceMove, 
	                      int isPassivePhysicShield, 
	                      int isPassiveMagicSheield )
	{
		m_index = index;
		m_name = name;
		m_rank = rank;
		m_species = species;
		m_isRanger = isRanger;
		m_reachDetect = reachDetect;
		m_indexSpeed = indexSpeed;
		m_hasAtk = hasAtk;
		m_isLikeTower = isLikeTower;
		m_isProvoke = isProvoke;
		m_hp_base = hp_base;
		m_atk_base = atk_base;
		m_isAtkMagic = isAtkMagic;
		m_isMultiAtk = isMultiAtk;
		m_def_physic_base = def_physic_base;		//===DEF
		m_def_magic_base = def_magic_base;
		m_atkIndex = atkIndex;
		m_delayAtk = delayAtk;
		m_skilIndex = skilIndex;
		m_skilTargetType = skillTargetType;
		m_delaySkill = delaySkill;
		m_skillMultipleValue = skillMultipleValue;
		m_skillVal2	 = skillVal2;
		m_skilIndex2  = skilIndex2 ;
		m_skill2Interval  = skill2Interval;
		m_skillMultipleValue2 = skillMultipleValue2;
		m_skill2Value2 = skill2Value2;
		m_isNotMove = isNotMove;
		m_isImmunFreeze = isImmunFreeze;
		m_isImmunStun = isImmunStun;
		m_isImmunForceMove = isImmunForceMove;
		m_isPassivePhysicShield = isPassivePhysicShield;
		m_isPassiveMagicSheield = isPassiveMagicSheield;
	}
}
