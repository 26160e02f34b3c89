/*
 * Straight-line drill projectile that flies from its start point toward the target and beyond it.
 * ToMove advances it each frame, checks for collision, and trashes it once it is more than
 * m_reachDouble from the start. DrillEnemy records each struck enemy's id, deals damage, and
 * trashes the drill once the recorded count reaches m_maxDrillNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTDrill : BTWeapon
{
    Vector2                 m_posStart;
    private Vector2         m_offsetV;

    private List<uint>      m_drilledEnemyIdList;
    public int              m_maxDrillNum;
    private int             m_drillNum;

    private float           m_reachDouble; //최대 기둥 길이. 10000
    private float           m_drillSpeed;

    public bool isMagic;

    #region Unity methods

    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);

        m_drilledEnemyIdList = new List<uint>();
        // Overwrites any inspector value of m_maxDrillNum with 3 on every InitInfo.
        m_maxDrillNum = 3;
        m_reachDouble = 10000f;
        m_drillSpeed = 100.0f;
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        Vector2 targetPoint = target.GetPos_Core();

        base.ResetInfo(target, attacker, posStart);

        SetBulletPos(posStart);
        // The target point is read before the base reset; velocity is the gap times 100, e.g. a
        // 150-unit gap gives 15000 units per second.
        m_offsetV.x = (targetPoint.x - posStart.x) * m_drillSpeed;
        m_offsetV.y = (targetPoint.y - posStart.y) * m_drillSpeed;

        m_posStart = posStart;

        m_drillNum = 0;
    }

    protected override void Update()
    {
        if (m_isMoving) ToMove();
    }

    #endregion

    #region Private methods
    private void ToMove()
    {
        Vector2 posBullet = GetPos();

        float x = posBullet.x + m_offsetV.x * Time.deltaTime;
        float y = posBullet.y + m_offsetV.y * Time.deltaTime;

        Vector2 nextPos = new Vector2(x, y);
        SetBulletPos(nextPos);

        Attack_Enemies();

        if (DetectCollision())
        {
            ToExplosion();
            ApplyAttack();
        }

        // Distance uses the position from before this frame's step, so the trash happens one frame
        // after the new position first crosses the 10000 limit.
        float dist = Vector2.Distance(m_posStart, posBullet);
        if (dist > m_reachDouble) DispReached(); //기둥 최대길이에 도달시
    }

    private void Attack_Enemies()
    {
    }

    private bool IsAlreadDrilled(BTBaseActor enemy)
    {
        uint enemyId = enemy.GetID();
        // Scans only the ids recorded so far.
        for(int i = 0 ; i < m_drilledEnemyIdList.Count ; i++)
        {
            if (m_drilledEnemyIdList[i] == enemyId)
                return true; //이미 드릴에 적중됬었음.
        }
        return false;
    }

    /// <summary>
    /// Damage is dealt with a null attacker and the isMagic field as the magic flag; with the
    /// default limit, the drill is trashed once three ids are recorded.
    /// </summary>
    private void DrillEnemy(BTBaseActor enemy)
    {
        m_drilledEnemyIdList.Add(enemy.GetID());
        m_drilledEnemyIdList[m_drillNum++] = enemy.GetID();

        enemy.ApplyDamage(null, m_value.m_atkF, m_value.m_atkJ, isMagic);

        if (m_drilledEnemyIdList.Count >= m_maxDrillNum) DispDoneAttack();
    }

    #endregion

    #region Public methods
    #endregion

    #region BTWeapon implement

    private void DispReached()
    {
        Trash();
    }

    private void DispDoneAttack()
    {
        Trash();
    }
    #endregion
}
