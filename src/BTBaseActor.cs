/*
 * Adds combat state to the base object: HP and attack/defence values as BTDouble, targets, a
 * detect range, an HP bar and a countdown tick helper. Subclasses call InitActorInfo to create
 * zeroed stats and the bar, assign HP, then call ResetInfo to mark the actor alive and active and
 * size the bar. ApplyDamage takes defence off the attack, lowers current HP, updates the bar and
 * may retarget through the game controller. Subclasses watch HP in Update and call RealDie.
 */
using UnityEngine;

public class BTBaseActor : BTBase
{

    protected BTGameController m_gc;
    protected BTStateMachine m_sm;
    protected BTStateMachine m_smAttack;
    
    private bool m_is_Active;


    protected BTDouble m_hp;
    protected BTDouble m_currentHp;
    protected int m_firstUnitIndex;


    protected BTDouble m_atkPhysic;
    protected BTDouble m_atkMagic;
    protected BTDouble m_defPhysic;
    protected BTDouble m_defMagic;

    protected int m_atkF;
    protected int m_atkJ;

    public bool m_isNotMove; // move_speed
    protected Defs.SPEED_INDEX m_indexSpeed;

    public bool m_isMagicAtk;

    public float m_reach_detect;

    public float m_durationRelax; // attackToEnemy -> attack 사이의 텀
    


    protected int m_currentIndexSpeed;
    protected float m_distance_toDestination;
    

    protected BTBaseActor m_targetDetected; // detect 방식으로 갖게 된 target
    protected BTBaseActor m_hubo_target; // hubo type으로 갖게 된 target    
    protected BTBaseActor m_target;
    protected BTBaseActor m_under_attacker;
    
    protected Vector3 m_posHpBar;
    public Defs.SIZE_HP_BAR m_sizeHpBar = Defs.SIZE_HP_BAR.NORMAL;
    protected Vector2 m_posRangeSpawn;


    protected DisplayBar m_displayBar;

    public bool m_isTower;

    // detectFriend
    private float m_delayForTick;
    private float m_elapsedForTick;
    
    
    public float m_boxHeight = 20f;
    

    public void Set_Active(bool isOn)
    {
        m_is_Active = isOn;
    }

    public bool is_Active()
    {
        return m_is_Active;
    }

    /// <summary>
    /// Must run before any HP assignment, ResetInfo or ApplyDamage, because it creates the BTDouble
    /// fields and the DisplayBar they use. It leaves the actor dead and inactive, and parents a new
    /// bar from Resources under this object.
    /// </summary>
    public void InitActorInfo()
    {
        SetAlive(false);
        Set_Active(false);

        m_hp = new BTDouble(0);     
        m_currentHp = new BTDouble(0);

        m_atkPhysic = new BTDouble(0);
        m_atkMagic = new BTDouble(0);
        m_defPhysic = new BTDouble(0);
        m_defMagic = new BTDouble(0);


        GameObject go = Instantiate(Resources.Load("ingame/hpbar")) as GameObject;
        go.transform.parent = gameObject.transform;
        m_displayBar = go.GetComponent<DisplayBar>();
    }

    public void ResetInfo()
    {
        ResetInfo(0);
    }
    public void ResetInfo(uint id)
    {
        m_id = id;

        SetAlive(true);

        Set_Active(true);

        
        // Needs HP already assigned. The bar layout comes from m_hp, and m_firstUnitIndex is kept
        // so that later GetHigh2Unit calls match it when HP changes.
        int firstUnitIndex = m_hp.FindHigh2Unit_IntNum(out m_firstUnitIndex);
        float part;
        m_displayBar.InitBarInfo(firstUnitIndex, m_sizeHpBar, out part);

        // The bar's x is pulled left by the part width that InitBarInfo returns, measured from
        // m_posHpBar.
        m_displayBar.gameObject.transform.localPosition = new Vector3(m_posHpBar.x - part, m_posHpBar.y, m_posHpBar.z);
    }

    public virtual string GetName() { return null; }

    #region ~ detect friend Funcs ~
    public bool IsTower()
    {
        return m_isTower;
    }

    public Rect Get_box()
    {
        Vector2 pos = GetPos();
        // Rect takes x,y as a corner, so the box starts at the position and is 2×m_radiusSelf by
        // m_boxHeight; radius 25 and height 20 give 50×20.
        float width = m_radiusSelf*2f;
        float height = m_boxHeight;

        Rect rt = new Rect(pos.x, pos.y, width, height);

        return rt;
    }

    public bool IsOverlap(BTBaseActor target)
    {
        Rect me = Get_box();
        Rect you = target.Get_box();

        bool bon = me.Overlaps(you);
        return bon;
    }

    public float Get_CurrentSpeed()
    {
        // Immobile actors report zero whatever their speed index.
        if (m_isNotMove)
            return 0;

        return Defs.GetSpeed(m_currentIndexSpeed);
    }

    public bool IsMagicAtk()
    {
        return m_isMagicAtk;
    }

    public virtual void Get_CurrentAtkFJ(out int atkFront, out int atkJisu)
    {
        if (m_isMagicAtk)
            m_atkMagic.GetIntNum_jiSu(out atkFront, out atkJisu);
        else
            m_atkPhysic.GetIntNum_jiSu(out atkFront, out atkJisu);
    }
    public BTDouble Get_CurrentAtk()
    {
        if (m_isMagicAtk)
            return m_atkMagic;

        return m_atkPhysic;
    }
    
    public BTDouble Get_CurrentHp() { return m_currentHp; }

    protected virtual float GetRelaxDuration()
    {
        // Clamped to at least 0.2 seconds, so zero or negative settings give 0.2.
        return Mathf.Max(0.2f, m_durationRelax);
    }

    public virtual float GetDistance_ToDestination()
    {
        return float.MaxValue;
    }

    public virtual bool IsOverlap_attackCircle_enemyCircle(BTBaseActor target)
    {
        
        return false;
    }
    #endregion

    #region TickCast - util
    /// <summary>
    /// Sets the period and starts the countdown full, so the first tick fires after a whole delay.
    /// </summary>
    protected void TickForDelay(float delay)
    {
        m_delayForTick = delay;
        m_elapsedForTick = delay;
    }

    // return - isFirstTick
    protected bool TickForUpdate(float deltaTime)
    {
        // Fires once the counter reaches zero and resets to the full delay without carrying
        // overshoot. With delay 1 and 0.6-second frames it goes 1 → 0.4 → -0.2, firing on every
        // second frame.
        m_elapsedForTick -= deltaTime;
        if (m_elapsedForTick <= 0)
        {
            m_elapsedForTick = m_delayForTick;

            return true;
        }

        return false;
    }
    #endregion
    

    public virtual void SendNoti_Detected(BTBaseActor hoder) { }

    protected bool IsStillDetectable(BTBaseActor enemy)
    {
        

        // All four must hold: m_target exists, the argument is an enemy, and m_target is both
        // detectable and within detect reach.
        if (m_target != null && m_gc.IsEnemy(this, enemy) && m_target.isDetectable() && IsOn_reachDetect(m_target))
            return true;

        return false;
    }

    public bool IsOn_reachDetect(BTBase enemy)
    {
        
        Vector2 pos = GetPos();
        Vector2 pos_e = enemy.GetPos();

        float len = Formula.LengthDoubleVector2(pos, pos_e);

        // The reach is squared before comparing with len, as in GetReach_DetectDouble. The test is
        // strict, so a value exactly equal fails.
        if (m_reach_detect * m_reach_detect > len)
            return true;
        
        return false;
    }

    public float GetReach_DetectDouble()
    {
        return m_reach_detect * m_reach_detect;
    }

    public BTBaseActor GetTarget()
    {
        return m_target;
    }

    public void SetTarget(BTBaseActor hubo) 
    {
        m_target = hubo;
    }

    public bool HasTarget()
    {
        if (m_target == null)
            return false;

        return true;
    }
    public BTBaseActor Get_UnderAttacker()
    {
        return m_under_attacker;
    }

    public void Reset_UnderAttacker()
    {
        m_under_attacker = null;
    }

    protected virtual BTBaseActor DetectEnemy()
    {        
        // A new enemy minion is searched for only when none is held. A held one is dropped once it
        // is undetectable, out of reach or no longer an enemy, and no new search happens until the
        // next call.
        if (m_targetDetected == null)
        {
            BTBaseActor targetMinion;
            if (m_gc.DetectEnemyMinion(this, out targetMinion))
            {
                m_targetDetected = targetMinion;
            }
        }
        else if(!m_targetDetected.isDetectable() || !IsOn_reachDetect(m_targetDetected) || !m_gc.IsEnemy(this, m_targetDetected))
        {
            m_targetDetected = null;
        }
        

        return m_targetDetected;
    }

    public BTBaseActor GetDetectedEnemy()
    {
        
        // Same validity check as DetectEnemy, but it never searches for a replacement.
        if (m_targetDetected != null && (!m_targetDetected.isDetectable() || !IsOn_reachDetect(m_targetDetected) || !m_gc.IsEnemy(this, m_targetDetected)))
        {
            m_targetDetected = null;
        }

        return m_targetDetected;
    }

    protected virtual void Display_UnderAttack() { }
    protected virtual void Display_UnderHeal() { }

    protected void RealDie(float trashDuration)
    {        
         // Stops this object's timers and marks it dead, then lets the controller check the kill
         // reward and dispose of it with trashDuration.
         m_gc.Stop_TimerAll(gameObject);
        
        SetAlive(false);

        m_gc.CheckRewardKillEnemy(this);

        m_gc.TrashServant(GetIndex(), this, trashDuration);
        
    }

    public virtual void ApplyDamage(BTBaseActor attacker, int atkF, int atkJ, bool isMagic)
    {

        // Dead actors ignore further hits.
        if (!IsAlive())
            return;

        // Damage is built from the attacker's front value and exponent, reduced by the matching
        // defence, then taken from current HP. HP can fall to zero or below, which subclass
        // Updates treat as death.
        BTDouble damage = new BTDouble(atkF, atkJ);
         

        if (isMagic)
        {
            damage.Sub(m_defMagic);
            m_currentHp.Sub(damage);
        }
        else
        {
            damage.Sub(m_defPhysic);
            m_currentHp.Sub(damage);
        }



        // Overwritten even when attacker is null, so the one-argument overload clears the last
        // attacker.
        m_under_attacker = attacker;

        
        Display_UnderAttack();
        m_displayBar.SetHP(m_currentHp.GetHigh2Unit(m_firstUnitIndex));
        
        ApplyTarget(attacker);
    }

    /// <summary>
    /// A tower or non-enemy attacker is never taken as target. With no target, the attacker is
    /// taken. With a different target, the actor switches only when that target is not itself
    /// aiming at this actor, so a mutual fight is kept.
    /// </summary>
    protected virtual void ApplyTarget(BTBaseActor attacker)
    {
        if (attacker != null)
        {
            if (attacker.IsTower()) 
                return;

            if (!m_gc.IsEnemy(this, attacker))
                return;


            BTBaseActor currTarget = m_gc.GetMyTarget(this);
            if (currTarget == null)
            {
                m_gc.SetMyTarget(this, attacker);
            }
            else if (currTarget != attacker)
            {
                BTBaseActor owner = m_gc.GetMyTarget(currTarget);
                if (owner != this)
                {
                    m_gc.SetMyTarget(this, attacker);
                }
            }
            
        }
    }

    public void ApplyDamage(int atkF, int atkJ, bool isMagic)
    {
        // With no attacker, the damage still applies but ApplyTarget does nothing.
        ApplyDamage(null, atkF, atkJ, isMagic);
    }


    public virtual void ForcePos(Vector2 forcePos)
    {

    }
    #region ~ Unity Functions ~
    #endregion
}
