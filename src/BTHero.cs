/*
 * A hero driven by a state machine whose states are registered in InitHeroInfo; Idle, Walk and
 * Relax carry the logic, and Dash and Attack are empty. Awake builds the state machine child and
 * finds the sprite, animator and audio player. InitHeroInfo must then create the group assist, the
 * move path and 100 HP, and ResetHeroInfo revives the hero in Idle. Request_Move and
 * Request_Target are the commands. BTHeroSprite relays animation events back through the Run_*
 * methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class BTHero : BTBaseActor
{

    #region State Define

    private enum STATE
    {
        NONE = 0,
        IDLE,
        WALK,
        MAGIC_ING,
        DASH,
        ATTACK,
        RELAX,


        MAX,
    } 
    #endregion
    #region value define
    
    // spawn
    private const float m_spawn_base_dist = 80f;
    private const float m_spawn_circle_radius = 30f;

    #endregion

    bool        _init;

    private BTGroupAssist m_groupC;
    /// <summary>
    /// Kept apart from the group assist's servant list, which Get_servants returns instead.
    /// </summary>
    private List<BTMinion> s_all_ownActors;    
    private string m_name;

    private BTAudioRandomPlayer m_RandAudioPlayer;
    
    /// <summary>
    /// While true, Relax waits; Delay_Relax clears it.
    /// </summary>
    public bool m_isRelaxForAttack;


    /* Animation */
    private Animator m_anim;

    /* Sprite */
    private BTHeroSprite m_sprite;

    private BTBaseActor m_detectedMinion;
    private BTBaseActor m_detectedFacility;
    /// <summary>
    /// Set by Request_Target; Idle and Relax read it to choose Dash, Attack or Idle.
    /// </summary>
    private BTBaseActor m_baseTarget;

    BTMovePath m_moveC;

    /* Sound */
    public AudioClip m_sound_spawn;

    #region - Init -
    void Awake ()
    {
        _init = false;
        
        m_gc = BTGameController.Instance;


        // The state machine lives on a child GameObject named sm under this hero.
        GameObject go = new GameObject("sm");
        go.transform.parent = gameObject.transform;

        m_sm = go.AddComponent<BTStateMachine>();
        

        // Requires a BTHeroSprite child with an Animator; facing changes also go through this
        // sprite.
        m_sprite = GetComponentInChildren<BTHeroSprite>();
        m_anim = m_sprite.gameObject.GetComponent<Animator>();
        

        s_all_ownActors = new List<BTMinion>();


        m_RandAudioPlayer  = GetComponent<BTAudioRandomPlayer>();
        
    }

    public void InitHeroInfo(string name, Defs.BTALLY_TYPE allyIndex, PathController pathC)
    {
        m_name = string.Copy(name);
        
        m_allyIndex = allyIndex;

        // Copies the speed index that Get_CurrentSpeed reads, so it has to come before the
        // BTMovePath setup.
        m_currentIndexSpeed = (int)m_indexSpeed;

        /* group assist*/
        GameObject go = new GameObject(string.Format("GroupAssist_{0}", m_name));
        // The group assist sits under the controller's m_allObjects, not under the hero, and
        // starts at the hero's current position.
        go.transform.parent = m_gc.m_allObjects.transform;


        m_groupC = go.AddComponent<BTGroupAssist>();
        
        m_groupC.Init();
        m_groupC.SetPos(GetPos());
        m_groupC.Run(this);

        


        m_sm.AddState((int)STATE.NONE, null, null, null);
        m_sm.AddState((int)STATE.IDLE, StartStateIdle, UpdateStateIdle, null);
        m_sm.AddState((int)STATE.WALK, StartStateWalk, UpdateStateWalk, null);
        m_sm.AddState((int)STATE.MAGIC_ING, StartState_Magic_ing, UpdateState_Magic_ing, EndState_Magic_ing);
        m_sm.AddState((int)STATE.DASH, StartState_Dash, UpdateState_Dash, null);
        m_sm.AddState((int)STATE.ATTACK, StartState_Attack, UpdateState_Attack, null);
        m_sm.AddState((int)STATE.RELAX, StartState_Relax, UpdateState_Relax, null);
        // NONE has no callbacks, so the hero stays inert until ResetHeroInfo moves it to IDLE.
        m_sm.TransferState((int)STATE.NONE);

        m_moveC = new BTMovePath();        
        m_moveC.InitInfo(pathC, Get_CurrentSpeed(), false, Vector2.zero);


        // InitActorInfo replaces the BTDouble fields with zeros, so HP can only be assigned after
        // it.
        InitActorInfo();
        // set Initial Value
        m_hp.AssignIntNum(100);
        m_currentHp.AssignIntNum(100);


        _init = true;
    }

    public void ResetHeroInfo()
    {
        ResetInfo();        
        m_displayBar.ResetBarColor(Color.cyan);
     
        m_sm.TransferState((int)STATE.IDLE);
        // Enemy heroes face left after a reset.
        if(m_allyIndex == Defs.BTALLY_TYPE.ENEMY)
        {
            SetLeft();
        }
    }   

    #endregion
    
    #region - Update -
    protected override void Update ()
    {

        if (!_init) return;

        // While the controller is not fighting, nothing runs, including the position caching in
        // base.Update.
        if (!m_gc.IsFighting())
            return;

        base.Update();

        if (IsAlive())
        {
            m_sm.UpdateState();
            // Refreshed every frame so GetDistance_ToDestination returns the path's latest
            // distance instead of the base float.MaxValue.
            m_distance_toDestination = m_moveC.GetDistance_ToDestination(GetPos());

            if (m_currentHp.IsLessEqual(new BTDouble(0)))
            {
                MakeDie();
            }
        }
    }
    #endregion
    #region - Set -

    public void SetGroupPos(Vector2 posGroup)
    {
        m_groupC.SetPos(posGroup);
    }

    #endregion
    #region - Getter -
    #endregion
    #region ~ Attack Func ~
    

    #endregion

   

    void MakeDie()
    {
             
        m_anim.SetTrigger("DIE");

        RealDie(1f);        
    }

    public void PlayAction()
    {
        m_anim.SetTrigger("RANGE");
    }
    #region - State -

    #region - Idle -
    void StartStateIdle()
    {}

    void UpdateStateIdle()
    {   
        // Unity's bool conversion also treats a destroyed target as absent.
        if (m_baseTarget && m_baseTarget.isDetectable())
        {
            m_sm.TransferState((int)STATE.DASH);
        }
    }

    #endregion

    #region - Walk -

    void StartStateWalk()
    {
        m_anim.SetTrigger("run");
    }

    void UpdateStateWalk()
    {
        // Re-triggers run whenever the animator has left that state.
        if(!m_anim.GetCurrentAnimatorStateInfo(0).IsName("run"))
                m_anim.SetTrigger("run");

        
        Vector2 nextPos ;
        bool isGoingLeft;
        bool isTickedChange;
        bool isDoneMove = m_moveC.Calc_NextPos(out nextPos, out isGoingLeft, out isTickedChange);


        // Facing flips only on frames when the path reports a change, not every frame.
        if (isTickedChange)
        {
            if (isGoingLeft)
            {
                SetLeft();
            }
            else
            {
                SetRight();
            }

        }

        // The hero and the path's current point are kept in step; reaching the end sets the idle
        // animation and IDLE state.
        SetGroundPos(nextPos);
        m_moveC.Reset_CurrPos(nextPos);

        if (isDoneMove)
        {            
            m_anim.SetTrigger("idle");
            m_sm.TransferState((int)STATE.IDLE);
        }
    }

    #endregion
    
    #region -Magic -- dont use.
    void StartState_Magic_ing()
    {}

    void UpdateState_Magic_ing()
    {}

    void EndState_Magic_ing()
    {}
    #endregion

    #region - Dash -
    void StartState_Dash()
    {

    }

    void UpdateState_Dash()
    {

    }
    #endregion

    #region - Attack -

    void StartState_Attack()
    {}

    void UpdateState_Attack()
    {

    }
    #endregion

    #region - Relax -

    void StartState_Relax()
    {}

    void Delay_Relax()
    {
        m_isRelaxForAttack = false;
    }

    void UpdateState_Relax()
    {

        if (!m_isRelaxForAttack)
        {            
            
            // A missing or undetectable target sends the hero to Idle and clears the target; a
            // target out of reach leads to Dash; otherwise Attack.
            if (m_baseTarget == null || !m_baseTarget.isDetectable())
            {
                m_sm.TransferState((int)STATE.IDLE);
                m_baseTarget = null;
            }
            else if (!IsOn_reachDetect(m_baseTarget))
            {                
                m_sm.TransferState((int)STATE.DASH);
            }
            else
            {
                m_sm.TransferState((int)STATE.ATTACK);
            }
        }

    }

    #endregion    

    #region  - Etc- detect
    public BTBaseActor GetDetectedGuard()
    {
        // A held minion that is undetectable or out of reach is cleared; the result may be null.
        if (m_detectedMinion == null || !m_detectedMinion.isDetectable() || !IsOn_reachDetect(m_detectedMinion))
        {
            if (m_detectedMinion != null)
            {
                m_detectedMinion = null;
            }
        }

        return m_detectedMinion;
    }

    public BTBaseActor GetDetectedFacility()
    {
        if (m_detectedFacility == null || !m_detectedFacility.isDetectable() || !IsOn_reachDetect(m_detectedFacility))
        {
            m_detectedFacility = null;
        }

        return m_detectedFacility;
    }

    
    #endregion

    public void Request_Move(Vector2 pos)
    {
        // call state
        MoveTo(pos);

        // play sound
        m_RandAudioPlayer.RandomPlay();

    }

    public void Request_Target(BTBaseActor target)
    {
        ActTo(target);

    }

    void MoveTo(Vector2 destPt)
    {        
        m_anim.SetTrigger("run");
        m_sm.TransferState((int)STATE.WALK);
                
        
        Vector2 currPos = GetPos();
        // The path restarts from the current position with the current speed; Walk's update then
        // follows it each frame.
        m_moveC.ResetInfo(currPos, destPt, Get_CurrentSpeed());
        
    }

    void ActTo(BTBaseActor target)
    {
        m_baseTarget = target;
        m_sm.TransferState((int)STATE.DASH);      
    }
    
    public void Spawn(BTMinionData mbi)
    {
    }

    public void RemoveMinion(BTMinion servant)
    {
        s_all_ownActors.Remove(servant);
    }


    public override string GetName()
    {
        return m_name;
    }

    public BTGroupAssist GetGroupController()
    {
        return m_groupC;
    }

    public List<BTMinion> Get_servants()
    {
        return m_groupC.Get_Servants();
    }

    public List<BTMinion> Get_all_owenActors()
    {
        return s_all_ownActors;
    }

    public int GetNum_allActors()
    {
        return s_all_ownActors.Count;
    }



    public bool IsMagicing()
    {
        if (m_sm.GetState() == (int)STATE.MAGIC_ING)
            return true;


        return false;
    }

    public int GetState() { return m_sm.GetState(); }

    public override float GetDistance_ToDestination()
    {
        return m_distance_toDestination;
    }


    /// <summary>
    /// Each axis gets a random offset of 20 to 100, negated when its roll is positive. At (0,0),
    /// offsets 50 and 30 with positive rolls give (-50,-30).
    /// </summary>
    public Vector2 GetPos_ForSpawn()
    {
        
        Vector2 pos = GetPos();

        float offsetX = UnityEngine.Random.Range(20f, 100f);
        float autoX = UnityEngine.Random.Range(-1f, 1f);
        if (autoX > 0) offsetX *= -1;        

        float offsetY = UnityEngine.Random.Range(20f, 100f);
        float autoY = UnityEngine.Random.Range(-1f, 1f);
        if (autoY > 0) offsetY *= -1;
                

        Vector2 result = pos;
        result.x += offsetX;
        result.y += offsetY;

        return result;
    }


    bool IsRight()
    {
        return m_sprite.IsRight();
    }

    void SetRight()
    {
        m_sprite.SetRight();
    }

    void SetLeft()
    {
        m_sprite.SetLeft();
    }



    #endregion

    #region - Delegates from Hero Sprite -
    public void Run_Spawn()
    {

        GetComponent<AudioSource>().PlayOneShot(m_sound_spawn);
        
    }

    /// <summary>
    /// Both the spawn and magic animations end by returning the hero to IDLE.
    /// </summary>
    public void Run_SpawnDone()
    {

        m_sm.TransferState((int)STATE.IDLE);
    }

    public void Run_MagicDone()
    {        
        m_sm.TransferState((int)STATE.IDLE);       
    }


    public void Run_Action()
    {

    }

    public void Run_ActionDone()
    {
       
    }

    public void Run_DieDone()
    {

    }
    #endregion
}
