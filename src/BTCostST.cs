/*
 * Holds a time value and three integer cost fields. Each field has a read-write property that does
 * no checks, and the constructor starts every field at zero.
 */
using UnityEngine;

public class BTCostST 
{
    private float m_time;
    private int m_currCost100;
    private int m_currMaxCost100;
    private int m_index_currCost;

	
    public BTCostST()
    {
        m_time = 0f;
        m_currCost100 = 0;
        m_currMaxCost100 = 0;
        m_index_currCost = 0;
    }

    /// <summary>
    /// Pass-through property: any float, including a negative one, is stored as given.
    /// </summary>
    public float Time
    {
        get { return m_time; }
        set { m_time = value; }
    }

    public int CurrCost100
    {
        get { return m_currCost100; }
        set { m_currCost100 = value; }
    }

    public int CurrMaxCost100
    {
        get { return m_currMaxCost100; }
        set { m_currMaxCost100 = value; }
    }

    public int Index_currCost
    {
        get { return m_index_currCost; }
        set { m_index_currCost = value; }
    }
}
