/*
 * Sends enemy minions within m_radius_effect of a teleport point far away for a while. Run waits
 * 0.1 s, then RealRun picks the point, shows the portal and teleports once. It also schedules
 * StopTeleport after the duration and FinishTeleport 6 s after that, and in between Update tries
 * one more teleport each 0.3 s. A teleported minion is parked far off, and 5 s later
 * UnfreezeMinion moves it to its side's GetPosZero or GetPosLast point. Five pooled hit effects
 * are lent out for 0.7 s each.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MagicTeleport : MonoBehaviour, IMagicCaller
{
    private const float TIME_FREEZE_AFTER_TELEPORT = 5.0f;
     
    public float m_radius_effect = 220.0f;
    /// <summary>
    /// Holds the idle hit effects; each is popped while shown and pushed back by TrashEffect.
    /// </summary>
    private Stack<GameObject> m_effectList;

    public AudioClip m_sound_teleportEffect;
    public AudioClip m_sound_teleport;

    private bool _isMagicing;
    private BTBaseActor _attacker;

    private Vector2 _posTeleport;
    private GameObject _teleportGO;

    private int _numTeleport;
    private float _elapse;
    private float _duration;

    public void InitInfo()
    {
        transform.position = Vector3.zero;

        _teleportGO = GameObject.Instantiate(Resources.Load("hit_effect/teleport")) as GameObject;
        _teleportGO.transform.SetParent(transform);
        _teleportGO.SetActive(false);

        const int NUM_EFFECT = 5;

        m_effectList = new Stack<GameObject>();
        GameObject effectInst = Resources.Load("hit_effect/hit_teleport") as GameObject;
        for (int i = 0; i < NUM_EFFECT; ++i)
        {
            GameObject effect = GameObject.Instantiate(effectInst) as GameObject;
            effect.transform.SetParent(transform);
            effect.SetActive(false);
            m_effectList.Push(effect);
        }
    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        // Tenths of a second: a param0 of 40 gives 4 s of teleports, with FinishTeleport at 4 + 5
        // + 1 = 10 s after RealRun.
        _duration = param0 * 0.1f;
        _attacker = attacker;

        gameObject.SetActive(true);
        BTGameController.Instance.Start_Timer(gameObject, "RealRun", 0.1f);
    }

    private void RealRun()
    {
        _isMagicing = true;
        
        Vector2 posLastMinion;
        // Falls back to GetPosLast(0) when no enemy minion position is found.
        bool success = BTGameController.Instance.GetLastPos_EnemyMinion(_attacker, out posLastMinion);
        if (success)
        {
            _posTeleport = posLastMinion;
        }
        else
        {
            _posTeleport = BTGameController.Instance.GetPosLast(0);
        }

        _teleportGO.SetActive(true);
        _teleportGO.transform.position = new Vector3(_posTeleport.x, _posTeleport.y, BTZOrderController.GetZOrderForUnder(_posTeleport));

        GetComponent<AudioSource>().PlayOneShot(m_sound_teleport);
        TeleportMinion();

        BTGameController.Instance.Start_Timer(gameObject, "StopTeleport", _duration);
        BTGameController.Instance.Start_Timer(gameObject, "FinishTeleport", _duration + TIME_FREEZE_AFTER_TELEPORT + 1.0f);
    }

    void Update()
    {
        if (_isMagicing)
        {
            _elapse += Time.deltaTime;
            if (_elapse < 0.3f)
            {
                return;
            }
            _elapse = 0.0f;


            TeleportMinion();
        }
    }

    private void TeleportMinion()
    {
       // The radius is squared before the comparison with LengthDoubleVector2's result; 220 gives
       // 48400.
       float lengthSquare = m_radius_effect * m_radius_effect;
        List<BTMinion> minionList= BTGameController.Instance.Get_AllAliveMinions();
        // Only the first qualifying minion in list order is taken per call; the break ends the
        // scan.
        foreach (BTMinion minion in minionList)
        {
            if (minion == null)
            {
                continue;
            }

            if (!minion.isDetectable())
            {
                continue;
            }

            if (!BTGameController.Instance.IsEnemy(_attacker, minion))
            {
                continue;
            }

            Vector2 posEnemyMinion = minion.GetPos();  
            float curLengthSquare = Formula.LengthDoubleVector2(_posTeleport, posEnemyMinion);

            // The check is strict, so a minion exactly at the radius stays.
            if (lengthSquare > curLengthSquare)
            {
                GameObject effect = m_effectList.Pop();
                if (effect == null) 
                {
                    return;
                }

                effect.transform.localPosition = posEnemyMinion;
                effect.SetActive(true);
                // Each timer carries an object: the effect goes back after 0.7 s, and the minion
                // returns after 5 s.
                BTGameController.Instance.Start_Timer(gameObject, "TrashEffect", 0.7f, false, effect);
                BTGameController.Instance.Start_Timer(gameObject, "UnfreezeMinion", TIME_FREEZE_AFTER_TELEPORT, false,  minion.gameObject);

                if (_attacker.IsAlliance())
                {
                    minion.MoveInstantly(new Vector2(30000.0f, 30000.0f));
                }
                else
                {
                    minion.MoveInstantly(new Vector2(-30000.0f, 30000.0f));
                }

                GetComponent<AudioSource>().PlayOneShot(m_sound_teleportEffect);
                break;
            }
        }
    }

    /// <summary>
    /// Objects without a BTMinion are ignored; allied minions go to GetPosZero(0), others to
    /// GetPosLast(0).
    /// </summary>
    private void UnfreezeMinion(GameObject obj)
    {
        BTMinion minion = obj.GetComponent<BTMinion>();
        if (minion)
        {
            if (minion.IsAlliance())
            {
                minion.MoveInstantly(BTGameController.Instance.GetPosZero(0));
            }
            else
            {
                minion.MoveInstantly(BTGameController.Instance.GetPosLast(0));
            }
        }
    }

    private void StopTeleport()
    {
        _isMagicing = false;
        _teleportGO.SetActive(false);
    }

    /// <summary>
    /// Runs 6 s after StopTeleport, past the 5 s return delay of a teleport made just before the
    /// stop.
    /// </summary>
    private void FinishTeleport()
    {
        gameObject.SetActive(false);
    }

    private void TrashEffect(GameObject effectGO)
    {
        m_effectList.Push(effectGO);
        effectGO.SetActive(false);
    }
}
