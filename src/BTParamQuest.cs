/*
 * Data row for one quest, filled entirely by its constructor. Most fields come in F and J pairs:
 * rps, rewards, open costs, reward increments, upgrade costs and auto costs. They are followed by
 * m_autoDiaCost and the buff settings, with m_time after the rps pair.
 */
using UnityEngine;

public class BTParamQuest {
	public int m_index;
	public int m_rpsF;
	public int m_rpsJ;
	public int m_time;
	public int m_rewardF;
	public int m_rewardJ;
	public int m_costOpenF;
	public int m_costOpenJ;
	public int	m_rewardPlusF;
	public int	m_rewardPlusJ;
	public int	m_costUpgradeF;
	public int	m_costUpgradeJ;
	public int	m_costAutoF;
	public int	m_costAutoJ;
	public int	m_autoDiaCost;
	public int	m_levBuffActive;
	public int	m_buffOpenCondition;
	public int	m_buffIndex;
	public int	m_buffValue;

	/// <summary>
	/// Arguments are taken in the same order as the fields are declared, so a caller building rows
	/// from table columns must pass them in exactly that order. Every argument is an int, so a
	/// swapped pair compiles without any error.
	/// </summary>
	public BTParamQuest(int index, 
	                    int rpsF, 
	                  	int rpsJ, 
	                  	int time, 
	                  	int rewardF, 
	                  	int rewardJ,
	                  	int costOpenF,
	                  	int costOpenJ,
	                  	int	rewardPlusF,
	                 	int	rewardPlusJ,
	                	int	costUpgradeF,
	                	int	costUpgradeJ,
	                	int	costAutoF,
	                	int	costAutoJ, 
	                	int autoDiaCost,
	                	int	levBuffActive,
	                	int	buffOpenCondition,
	                	int	buffIndex,
	                	int	buffValue)
	{
		m_index	= index	;
		m_rpsF	= rpsF	;
		m_rpsJ	= rpsJ	;
		m_time	= time	;
		m_rewardF	= rewardF	;
		m_rewardJ	= rewardJ	;
		m_costOpenF	= costOpenF	;
		m_costOpenJ	= costOpenJ	;
		m_rewardPlusF	= rewardPlusF	;
		m_rewardPlusJ	= rewardPlusJ	;
		m_costUpgradeF	= costUpgradeF	;
		m_costUpgradeJ	= costUpgradeJ	;
		m_costAutoF	= costAutoF	;
		m_costAutoJ	= costAutoJ	;
		m_autoDiaCost = autoDiaCost;
		m_levBuffActive	= levBuffActive	;
		m_buffOpenCondition	= buffOpenCondition	;
		m_buffIndex	= buffIndex	;
		m_buffValue	= buffValue	;
	}
}
