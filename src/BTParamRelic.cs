/*
 * Data row for a relic: index, rank, gear index, token, purchase and upgrade costs each as F and J
 * values, and a BTItemEffect, all assigned once by the constructor.
 */
using UnityEngine;

public class BTParamRelic {
	public int m_index;
	public int m_rank;
	public int m_gearIndex;
	public int m_token;
	public int m_costF;
	public int m_costJ;
	public int m_costUpF;
	public int m_costUpJ;
	public BTItemEffect m_effect;

	public BTParamRelic(int index, int rank, int gearIndex, int token, int costF, int costJ, 
	                    int costUpF, int costUpJ, BTItemEffect effect){
		m_index = index;
		m_rank = rank;
		m_gearIndex = gearIndex;
		m_token = token;
		m_costF = costF;
		m_costJ = costJ;
		m_costUpF = costUpF;
		m_costUpJ = costUpJ;
		m_effect = effect;
	}
}
