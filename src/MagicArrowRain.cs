/*
 * Rains arrows on random enemies. InitInfo loads the skill_11 prefab and pools 100 arrows tied to
 * this caller. Run sets the attack pair for the current game mode and takes the arrow count from
 * param2. Update then fires one arrow each 0.03 s until the count is spent, and TrashRangeWeapon
 * takes arrows back into the pool.
 */
using System;
using UnityEngine;

public class MagicArrowRain : MonoBehaviour, IWeapon, IMagicCaller
{
    private const int INDEX_SKILL = 11;
    private const int ATK_BASE_FOR_DUNGEON = 60;
    private const int ATK_BASE_FOR_PVP = 20;

    private BTPoolScript<BTWeapon> m_rangePool;
    private int _numArror;
    private int _atkF;
    private int _atkJ;

    private bool _isMagicing;
    private BTBaseActor _attacker;
    private float _elapse;

    public void InitInfo()
    {
        const int numArror = 100;
        _numArror = numArror;
        m_rangePool = new BTPoolScript<BTWeapon>();

        GameObject arrowInst = Resources.Load(string.Format("skill/skill_{0}", INDEX_SKILL)) as GameObject;
        for (int i = 0; i < numArror; ++i)
        {
            GameObject arrow = GameObject.Instantiate(arrowInst) as GameObject;
            arrow.transform.parent = transform;            

            BTWeapon range = arrow.GetComponent<BTWeapon>();
            range.InitInfo(INDEX_SKILL, this);

            m_rangePool.AddItemsToPool(arrow, range);
        }
    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        _attacker = attacker;
        _isMagicing = true;
        // Mode NONE uses param0 and param1 as given. Dungeon and PvP derive the pair from a base
        // of 60 or 20 and a reinforce level, and any other mode keeps the previous Run's values.
        if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.NONE)
        {
                _atkF = param0;
                _atkJ = param1;
        }
        else if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.DUNGEON)
        {
            int dungeonReinforce = BTGameController.Instance.GetDungeonProperReinforce();
            BTDouble properAttack = Formula.GetProperAtk(ATK_BASE_FOR_DUNGEON, dungeonReinforce);
            properAttack.GetIntNum_jiSu(out _atkF, out _atkJ);
        }
        else if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.PVP)
        {
            int reinforce = 1;
            // PvP takes the level from the opposing side: the enemy average for an allied caster,
            // otherwise the player's deck average, floored at 1.
            if (attacker.IsAlliance())
            {
               reinforce = BTGameController.Instance.m_pvpC.GetCurrentEnemyAverageReinforce();
            }
            else
            {
                reinforce = BTGameController.Instance.m_myDeckC.GetAverageMinionReinforce();
            }

            reinforce = Mathf.Max(reinforce, 1);
            Formula.GetProperAtk(ATK_BASE_FOR_PVP, reinforce).GetIntNum_jiSu(out _atkF, out _atkJ);
        }
        _numArror = param2;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (_isMagicing)
        {
            _elapse += Time.deltaTime;
            // At most one arrow fires per frame, and only after 0.03 s, so 100 arrows take at
            // least 3 s.
            if (_elapse < 0.03f)
            {
                return;
            }
            _elapse = 0.0f;


            if (_numArror > 0)
            {
                FireArror();
                // The count drops even when FireArror found no enemy or no pooled arrow, so such
                // ticks use up arrows.
                _numArror--;
            }
            else
            {
                _isMagicing = false;
            }
        }
    }

    public void TrashRangeWeapon(BTWeapon range)
    {
        m_rangePool.TrashItem(range.gameObject, range);
    }

    private void FireArror()
    {
        BTBaseActor targetMinion;
        bool isEnemy = BTGameController.Instance.DetectRandomEnemy(_attacker, false, out targetMinion);
        if (isEnemy)
        {
            Vector2 randOffset = new Vector2(UnityEngine.Random.Range(-1000.0f,1000.0f), UnityEngine.Random.Range(-1200.0f,-2000.0f));

            BTWeapon shot = m_rangePool.ReuseItem();
            if (shot == null)
            {               
                return;
            }

            shot.gameObject.SetActive(true);

            // The pooled weapons must be BTArrow for this cast to succeed.
            BTArrow arrow = (BTArrow)shot;
            arrow.m_baseHeight = 600.0f;

            shot.SetAtk(_atkF, _atkJ, 0);

            shot.ResetInfo(targetMinion, _attacker, randOffset);
        }
    }
}
