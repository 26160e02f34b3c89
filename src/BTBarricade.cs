/*
 * A destructible barricade that gets 100 HP from InitBarricadeInfo and dies in its per-frame
 * Update once HP is zero or less. On death it plays its sound, triggers DIE, sets its z to the
 * under layer, and tells its BTBarricadeSet, which then calls DieSelf on each other member. It
 * finally hands itself to RealDie.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTBarricade : BTBaseActor
{
    /// <summary>
    /// Stays false until InitBarricadeInfo finishes, so Update never reads HP before the BTDouble
    /// fields and HP bar exist.
    /// </summary>
    bool _init;
    private BTBarricadeSet m_barricadeSet;
    
    /* Animation */    
    protected Animator m_anim;
    
    /* Sound */
    public AudioClip m_sound_destroy;
    #region - Init -
    void Awake ()
    {
        _init = false;
        m_anim = GetComponent<Animator>();
    }
    #endregion


    public void InitBarricadeInfo(BTGameController gc, BTBarricadeSet barricadeSet, Defs.BTALLY_TYPE allyIndex)
    {
        m_gc = gc;
        m_barricadeSet = barricadeSet;
        m_allyIndex = allyIndex;


        SetAlive(true);
        InitActorInfo();
         
        m_hp.AssignIntNum(100);     
        m_currentHp.AssignIntNum(100);
        
        ResetInfo();       
        _init = true;
    }


    // Update is called once per frame
    protected override void Update ()
    {
        if (!_init)
            return;
        

        if (IsAlive())
        {
            if (m_currentHp.IsLessEqual(new BTDouble(0)))
            {
                MakeDie();                
            }
        }
    }

    void MakeDie()
    {
        GetComponent<AudioSource>().PlayOneShot(m_sound_destroy);
        m_anim.SetTrigger("DIE");
        SetUnderPos(GetPos());
        m_barricadeSet.NotifyBarricadeDie(this);
        RealDie(0.5f);
    }

    void DieSelf()
    {
        // Zeroing HP here does not kill the barricade at once; its own next Update sees HP at zero
        // and runs MakeDie.
        m_currentHp.AssignIntNum(0);
        m_displayBar.SetHP(m_currentHp.GetHigh2Unit(m_firstUnitIndex));
    }
}
