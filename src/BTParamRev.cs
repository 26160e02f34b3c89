/*
 * Pairs an index with a list of ints that starts empty and grows through AddRevIndex, keeping
 * duplicates and insertion order.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTParamRev {
	public int m_index;
	public List<int> m_revList;
	
	public BTParamRev(int index){
		m_index = index;
		m_revList = new List<int> ();
	}
	
	public void AddRevIndex(int mIndex){
		m_revList.Add (mIndex);
	}
}
