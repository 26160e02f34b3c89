/*
 * Caches GameObject instances in a stack that whichever method runs first creates. AddItemsToPool
 * deactivates an object before storing it. TrashItem leaves it active and only moves it to
 * (0,0,1000). ReuseItem pops the latest object and activates it, or returns null when nothing is
 * stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Prefab 오브젝트 생성용 풀
public class BTPoolObject {
    private Stack<GameObject> m_pool;

    public BTPoolObject(){}

    public void AddItemsToPool(GameObject go) {
        if (m_pool == null) {
            m_pool = new Stack<GameObject>();
        }

        go.SetActive(false);
        m_pool.Push(go);
    }

    public void TrashItem(GameObject go) {
        if(m_pool == null) {
            m_pool = new Stack<GameObject>();
        }

        // Unlike AddItemsToPool, the object keeps its active state and only its position changes,
        // so after ReuseItem hands it out again the caller must place it.
        go.transform.position = new Vector3(0, 0, 1000);
        m_pool.Push(go);
    }
    
    public GameObject ReuseItem() {
        if(m_pool == null) {
            m_pool = new Stack<GameObject>();
        }

        GameObject go = null;
        if(m_pool.Count > 0) {
            go = m_pool.Pop() as GameObject;
            go.SetActive(true);
        }
        
        return go;
    }
}
