/*
 * Pools a script or component value of type T whose GameObject is handled alongside it. Adding or
 * trashing deactivates the given GameObject but stores only the T. ReuseItem pops the latest T and
 * does not reactivate anything, so the caller keeps the GameObject–T pairing and activates the
 * object after reuse. Every method except Clear creates the stack on first call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 스크립트, 리소스 적용 객체 생성 풀
public class BTPoolScript<T> {
    private Stack<T> m_pool;

    public BTPoolScript() {}

    public void AddItemsToPool(GameObject go, T tt) {
        if(m_pool == null) {
            m_pool = new Stack<T>();
        }

        go.SetActive(false);
        m_pool.Push(tt);
    }

    public void TrashItem(GameObject go, T tt) {
        if(m_pool == null) {
            m_pool = new Stack<T>();
        }

        go.SetActive(false);
        m_pool.Push(tt);
    }
    
    public T ReuseItem() {
        if(m_pool == null) {
            m_pool = new Stack<T>();
        }
        
        if(m_pool.Count > 0) {
            return m_pool.Pop();
        }
        
        return default(T);
    }

    public int GetCount() {
        if(m_pool == null) {
            m_pool = new Stack<T>();
        }

        return m_pool.Count;
    }

    /// <summary>
    /// Stack&lt;T&gt; does not override GetHashCode, so this reflects the identity of the internal
    /// stack, not its contents; Clear keeps the same stack and therefore the same code.
    /// </summary>
    public int GetHCode() {
        if(m_pool == null) {
            m_pool = new Stack<T>();
        }

        return m_pool.GetHashCode();
    }

    /// <summary>
    /// Drops the stored references without touching any GameObject; if the stack was never created
    /// it stays null until the next call creates it.
    /// </summary>
    public void Clear() {
        if(m_pool != null) {
            m_pool.Clear();
        }
    }
}
