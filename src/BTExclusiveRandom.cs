/*
 * Draws random integers from a range without repeats: SetRange fills the pool with start up to end
 * minus one, ExclusiveInt and ExclusiveIntList take given values out, and GetExclusive picks one
 * and by default removes it. SetRange must run before the other methods, because it creates the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTExclusiveRandom
{
    List<int> m_intList;

    public BTExclusiveRandom()
    {

    }

    public void SetRange(int start, int end)
    {
        m_intList = new List<int>();
        for (int i = start; i < end; i++)
        {
            m_intList.Add(i);
        }
    }

    /// <summary>
    /// Each entry of intList removes at most one matching pool value, and values not in the pool
    /// are ignored.
    /// </summary>
    public void ExclusiveIntList(List<int> intList)
    {
        for (int i = 0; i < intList.Count; i++)
        {
            int targetInt = intList[i];

            for (int j = 0; j < m_intList.Count; j++)
            {
                int tempInt = m_intList[j];
                if (tempInt == targetInt)
                {
                    m_intList.RemoveAt(j);
                    break;
                }
            }
        }
    }

    public void ExclusiveInt(int intNum)
    {
        for (int i = 0; i < m_intList.Count; i++)
        {
            int temp = m_intList[i];
            if (temp == intNum)
            {
                m_intList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// The pool must not be empty: with zero entries Random.Range(0, 0) gives 0 and indexing the
    /// empty list fails.
    /// </summary>
    public int GetExclusive(bool isGetAndExclusive = true)
    {
        int randIdx = Random.Range(0, m_intList.Count);

        int result = m_intList[randIdx];
        if (isGetAndExclusive)
            m_intList.RemoveAt(randIdx);
        return result;
    }
}
