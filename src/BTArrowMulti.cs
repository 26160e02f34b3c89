/*
 * Fires two pooled child arrows at the same target from a single trigger. InitInfo builds a
 * two-arrow pool with this object as their trasher. ResetInfo pulls both arrows, copies this
 * weapon's attack values into them and launches them. TrashRangeWeapon puts each finished arrow
 * back into the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTArrowMulti : BTWeapon, IWeapon
{
    private const float intervalShot = 0.1f;
    
    BTPoolScript<BTWeapon> m_rangePool;
    private List<BTWeapon> m_allShots;
    private float _elapsedShotTime;

    #region Unity methods

    public override void InitInfo(int index, IWeapon trasher)
    {
        m_skillIndex = index;       
        m_gc = BTGameController.Instance;
        m_trasher = trasher;
        m_isMoving = false;
        transform.position = Vector3.zero;


        m_rangePool = new BTPoolScript<BTWeapon>();
        m_allShots = new List<BTWeapon>();
        Object prefab = Resources.Load("skill/skill_39");
        
        // Exactly two arrows are made, matching the two ReuseItem calls in ResetInfo; each is
        // initialised with index 38 and reports back to this object.
        for(int i = 0; i < 2; ++ i)
        {
            GameObject temp = Instantiate(prefab) as GameObject;
            temp.transform.SetParent(transform);
            BTArrow range = temp.GetComponent<BTArrow> ();
            range.InitInfo(38, this);
            m_rangePool.AddItemsToPool(temp, range);
            m_allShots.Add(range);
        }
    }
    
    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        m_target = target;
        m_attacker = attacker;

        BTWeapon range1 = m_rangePool.ReuseItem();
        BTWeapon range2 = m_rangePool.ReuseItem();

        range1.gameObject.SetActive(true);
        range2.gameObject.SetActive (true);
        
        var arrow2 = range2 as BTArrow;
        // Only the second arrow's arc height is set here, to 120; the first keeps whatever value
        // it already had.
        arrow2.m_baseHeight = 120.0f;
        
        range1.SetAtk (m_value.m_atkF, m_value.m_atkJ, 0);
        range2.SetAtk (m_value.m_atkF, m_value.m_atkJ, 0);

        range1.ResetInfo (m_target, m_attacker, posStart);
        range2.ResetInfo (m_target, m_attacker, posStart);
    }

    void DelayFinished()
    {
        // Returns this launcher itself to the trasher given in InitInfo.
        m_trasher.TrashRangeWeapon (this);
    }

    #endregion

    #region Public methods

    public void TrashRangeWeapon(BTWeapon range)
    {
        m_rangePool.TrashItem(range.gameObject, range);
    }

    #endregion

    #region Private methods

    #endregion
}
