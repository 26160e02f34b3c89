/*
 * Keeps inactive GameObjects in one stack per resource path. AddItemsToPool fills a stack from
 * Resources.Load, ReuseItem pops and activates one, and TrashItem deactivates one and pushes it
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BTPoolController : MonoBehaviour
{
	private Dictionary<string, Stack<GameObject>> m_pools;

	void Awake()
	{
		m_pools = new Dictionary<string, Stack<GameObject>>();
	}

	public void AddItemsToPool(string name, int num)
	{
		if(m_pools.ContainsKey(name) == false)
		{
			Stack<GameObject> aPool = new Stack<GameObject>();
			m_pools[name] = aPool;
		}

		Stack<GameObject> theStack = m_pools[name];
		for(int i = 0; i < num; i++)
		{
			GameObject go = Instantiate(Resources.Load(name)) as GameObject;
			theStack.Push(go);
			go.SetActive(false);
		}
	}

	public void TrashItem(string name, GameObject go)
	{
		// The name must first go through AddItemsToPool; the dictionary indexer throws
		// KeyNotFoundException for any other name.
		Stack<GameObject> aPool = m_pools[name];
		if(aPool == null)
		{
			Debug.LogError("aPool == null, name : " + name);
		}

		go.SetActive(false);
		aPool.Push(go);
	}

	public GameObject ReuseItem(string name)
	{
		GameObject go = null;
		Stack<GameObject> aPool = m_pools[name];
		// Returns null once the stack is empty; the pool does not grow here.
		if(aPool.Count > 0)
		{
			go = aPool.Pop();
			go.SetActive(true);
		}

		return go;
	}

	public Stack<GameObject> GetAllItemByName(string name)
	{
		return m_pools[name];
	}
}
