/*
 * Turns the strongest enemy minion into a sheep for a time. Run shows this effect on the target
 * and starts two timers. After m_timeMorphAnimation, Morph spawns a sheep minion for the side
 * opposite the caster at the target's spot and parks the real minion far away, out of the alive
 * lists. After m_timeMorphing, Done_Morph either schedules the swap back or kills the minion if
 * the sheep died. Update keeps the effect over the target or the sheep, and Finish_Morph hides it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MagicMorph : MonoBehaviour, IMagicCaller
{
    private const int INDEX_SKILL = 100;

    private BTBaseActor _attacker;

    private BTMinion m_minionTarget;
    private BTMinion m_sheep;
    protected Animator m_anim;
    private Transform _transform;

    public float m_speed;
    public float m_timeMorphAnimation;
    public float m_timeMorphing;

    public AudioClip m_sound_sheep;
    public AudioClip m_sound_shot;

    private bool _isMoving;
    private bool _isTrackSheep;

    public float _radiusBolt = 20.0f;

    public void InitInfo()
    {
        m_anim = GetComponent<Animator>();
        _transform = transform;
    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        _isMoving = false;
        _isTrackSheep = false;
        _attacker = attacker;

        gameObject.SetActive(true);

        GetComponent<AudioSource>().PlayOneShot(m_sound_shot);

        Fire();
    }
    
    private void Fire()
    {
        BTBaseActor targetMinion;
        bool isEnemy = BTGameController.Instance.DetectStrongestEnemy_Global(_attacker,  out targetMinion);
        m_minionTarget = targetMinion as BTMinion;

        if (isEnemy && m_minionTarget != null)
        {
            Vector2 target = m_minionTarget.GetPos_Core();
            _transform.position = new Vector3(target.x, target.y, BTZOrderController.GetZOrderForBullet(target));

            // Both timers start now, so Done_Morph comes after Morph only when m_timeMorphing is
            // the larger; Morph stops Done_Morph if the target has already died.
            ToExplosion();

            _isMoving= true;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void  Update ()
    {
        if (_isMoving)
        {
            ToMove();
        }
    }

    private void ToMove()
    {        
        // After Morph the effect follows the sheep and stays put once the sheep is gone;
        // Delay_Morph_Done clears the flag, and the effect follows the real minion again.
        if (_isTrackSheep)
        {
            if (m_sheep != null && m_sheep.IsAlive())
            {
                Vector2 sheepPos = m_sheep.GetPos_Core();
                _transform.position = new Vector3(sheepPos.x, sheepPos.y, BTZOrderController.GetZOrderForBullet(sheepPos));
            }
        }
        else
        {
            Vector2 targetPos = m_minionTarget.GetPos_Core();
            _transform.position = new Vector3(targetPos.x, targetPos.y, BTZOrderController.GetZOrderForBullet(targetPos));
        }
    }

    private void ToExplosion()
    {
        m_anim.SetTrigger("bolt");
        BTGameController.Instance.Start_Timer(gameObject, "Delay_Morph", m_timeMorphAnimation);
        BTGameController.Instance.Start_Timer(gameObject, "Done_Morph", m_timeMorphing);
    }

    private void Delay_Morph()
    {
        Morph();
    }

    /// <summary>
    /// Runs m_timeMorphAnimation after Done_Morph. A dead sheep takes the real minion with it.
    /// Otherwise the minion returns to the sheep's spot and rejoins both alive lists, and the sheep
    /// is parked and killed.
    /// </summary>
    private void Delay_Morph_Done()
    {
        _isTrackSheep = false;

        if (m_sheep == null || !m_sheep.IsAlive())
        {
            m_minionTarget.MakeDie(true);
            return;
        }

        Vector2 posSheep = m_sheep.GetPos();
        m_minionTarget.MoveInstantly(posSheep);
        BTGameController.Instance.AddActor_fromAllAliveActors(m_minionTarget);
        BTGameController.Instance.Add_Minion_AllAliveMinions(m_minionTarget);

        m_sheep.MoveInstantly(new Vector2(30000.0f, 30000.0f));
        m_sheep.MakeDie(true);
    }

    /// <summary>
    /// Finish_Morph is scheduled on the same delay as Delay_Morph_Done, whichever branch runs.
    /// </summary>
    private void Done_Morph()
    {

        if (m_sheep != null && m_sheep.IsAlive())
        {
            BTGameController.Instance.Start_Timer(gameObject, "Delay_Morph_Done", m_timeMorphAnimation);
            m_anim.SetTrigger("bolt");
        }
        else
        {
            m_minionTarget.MakeDie(true);
        }

        BTGameController.Instance.Start_Timer(gameObject, "Finish_Morph", m_timeMorphAnimation);
    }

    private void Finish_Morph()
    {
        _isMoving = false;

        gameObject.SetActive(false);
    }

    private void Morph()
    {
        if (!m_minionTarget.IsAlive())
        {
            BTGameController.Instance.Stop_Timer(gameObject, "Done_Morph");
            Finish_Morph();
            return;
        }

        // Draws ids until the deck check accepts one as new.
        uint id = BTGameController.Instance.GetSeqIdForEnemy();
        while (!BTGameController.Instance.m_myDeckC.CheckNewID(id))
        {
            id = BTGameController.Instance.GetSeqIdForEnemy();
        }

        // Sheep level: the local floor by default and for unlisted modes, the dungeon level in a
        // dungeon, or in PvP the caster side's average plus one.
        int reinforce = BTLocalUser.Instance.GetCurrentFloor();
        TYPE_INGAME curScene = BTGameController.Instance.GetTypeIngame();
        switch (curScene)
        {
            case TYPE_INGAME.NONE:
                break;

            case TYPE_INGAME.DUNGEON:
                reinforce = BTGameController.Instance.GetDungeonProperReinforce();
                break;
            
            case TYPE_INGAME.PVP:
            {
                if (_attacker.GetAllyIndex() == Defs.BTALLY_TYPE.ALLIANCE)
                {
                    int reinforceForPush = BTGameController.Instance.m_myDeckC.GetAverageMinionReinforce();
                    reinforce = reinforceForPush + 1;
                }
                else
                {
                    int reinforceForCounter = BTGameController.Instance.m_pvpC.GetCurrentEnemyAverageReinforce();
                    reinforce = reinforceForCounter + 1;
                }
                break;
            }
            default:
                break;
        }

        BTMinionData sheepData = new BTMinionData(id, 107, 1, reinforce);

        Vector2 posMinion = m_minionTarget.GetPos();
        m_sheep = BTGameController.Instance.SpawnInstanceMinion(_attacker.GetOppositeAllyIndex(), sheepData, posMinion);

        GetComponent<AudioSource>().PlayOneShot(m_sound_sheep);

        // The parking spot is x 30000 for an allied caster and -30000 otherwise, with y 30000;
        // Delay_Morph_Done undoes this and the list removal.
        if (_attacker.IsAlliance())
        {
            m_minionTarget.MoveInstantly(new Vector2(30000.0f, 30000.0f));
        }
        else
        {
            m_minionTarget.MoveInstantly(new Vector2(-30000.0f, 30000.0f));
        }
        BTGameController.Instance.Remove_Minion_AllAliveMinions(m_minionTarget);
        BTGameController.Instance.RemoveActor_fromAllAliveActors(m_minionTarget);

        _isTrackSheep = true;
    }
}
