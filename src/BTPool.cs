/*
 * Generic last-in-first-out cache of plain objects: AddItemsToPool and TrashItem push, ReuseItem
 * pops, so the most recently returned item comes back first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 메모리 캐쉬 되는 일반 오브젝트 생성용 풀
public class BTPool<T> {
    private Stack<T> m_pool = new Stack<T>();
	
	public BTPool(){}
	
	public void AddItemsToPool(T tt) {
		if(m_pool == null) {
			m_pool = new Stack<T>();
		}
		
		m_pool.Push(tt);
	}
	
	public void TrashItem(T tt) {
		m_pool.Push(tt);
	}
	
	/// <summary>
	/// An empty pool yields default(T), which is null for reference types, so the caller must check
	/// and create a fresh item itself.
	/// </summary>
	public T ReuseItem() {
		if(m_pool.Count > 0) { 
			return m_pool.Pop();
		}
		
		return default(T);
	}
}
