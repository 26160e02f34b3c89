/*
 * Keeps a separate stack of T for each int index, so several kinds of pooled scripts can share one
 * object. AddItemsToPool, TrashItem and ReuseItem each create the dictionary and that index's
 * stack on first use. The first two deactivate the GameObject and push the T. ReuseItem pops the
 * latest T for the index or returns default(T).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 스크립트, 리소스 적용 객체 생성 풀 (index 적용)
public class BTPoolsScript<T> {
    private Dictionary<int, Stack<T>> m_pools;

    public BTPoolsScript() {}

    public void AddItemsToPool(GameObject go, T tt, int index) {
        if(m_pools == null) {
            m_pools = new Dictionary<int, Stack<T>>();
        }

        Stack<T> pool = null;
        if(!m_pools.ContainsKey(index)) {
            m_pools.Add(index, new Stack<T>());
        }
        pool = m_pools[index];

        go.SetActive(false);
        pool.Push(tt);
    }

    public void TrashItem(GameObject go, T tt, int index) {
        if(m_pools == null) {
            m_pools = new Dictionary<int, Stack<T>>();
        }

        Stack<T> pool = null;
        if(!m_pools.ContainsKey(index)) {
            m_pools.Add(index, new Stack<T>());
        }
        pool = m_pools[index];

        go.SetActive(false);
        pool.Push(tt);
    }
    
    /// <summary>
    /// Even a miss registers the index: ReuseItem(3) on a fresh pool adds an empty stack under 3
    /// and returns default(T), and afterwards GetCount(3) returns 0.
    /// </summary>
    public T ReuseItem(int index) {
        if(m_pools == null) {
            m_pools = new Dictionary<int, Stack<T>>();
        }

        Stack<T> pool = null;
        if(!m_pools.ContainsKey(index)) {
            m_pools.Add(index, new Stack<T>());
        }
        pool = m_pools[index];
        
        if(pool.Count > 0) {
            return pool.Pop();
        }
        
        return default(T);
    }

    /// <summary>
    /// Reads the dictionary directly, so an earlier Add, Trash or Reuse call with the same index is
    /// required. Otherwise it throws: KeyNotFoundException for an unknown index, or
    /// NullReferenceException if no call has created the dictionary yet.
    /// </summary>
    public int GetCount(int index) {
        Stack<T> pool = m_pools[index];
        return pool.Count;
    }

    /// <summary>
    /// Same precondition as GetCount; the value identifies that index's stack object, not what it
    /// holds.
    /// </summary>
    public int GetHCode(int index) {
        Stack<T> pool = m_pools[index];
        return pool.GetHashCode();
    }
}
