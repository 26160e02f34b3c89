/*
 * Drops ten fireballs on random enemies. InitInfo pools ten copies of the skill_8 prefab. Run sets
 * the attack pair by game mode and a burn duration; the mode rules match the arrow rain except for
 * a dungeon base of 50. Update fires one fireball each 0.07 s, each starting at its target's x and
 * at height 1300, and TrashRangeWeapon returns it to the pool.
 */
using UnityEngine;

public class MagicFireballs : MonoBehaviour, IWeapon, IMagicCaller
{
    private const int INDEX_SKILL = 8;
    private const int COUNT_BALLS = 10;

    private const int ATK_BASE_FOR_DUNGEON = 50;
    private const int ATK_BASE_FOR_PVP = 20;

    private BTPoolScript<BTWeapon> m_rangePool;
    private int _numArrow;

    private bool _isMagicing;
    private BTBaseActor _attacker;
    private int _atkF;
    private int _atkJ;
    private float _duration;

    private float _elapse;

    public void InitInfo()
    {
        m_rangePool = new BTPoolScript<BTWeapon>();

        GameObject ballIns = Resources.Load(string.Format("skill/skill_{0}", INDEX_SKILL)) as GameObject;
        for (int i = 0; i < COUNT_BALLS; ++i)
        {
            GameObject ball = GameObject.Instantiate(ballIns) as GameObject;
            ball.transform.SetParent(transform);

            BTWeapon range = ball.GetComponent<BTWeapon>();
            range.InitInfo(INDEX_SKILL, this);

            m_rangePool.AddItemsToPool(ball, range);
        }
    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        _attacker = attacker;
        _isMagicing = true;
        // The count is always ten; param2 sets the burn time instead.
        _numArrow = COUNT_BALLS;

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

        // Tenths of a second: a param2 of 30 gives a 3.0 s burn.
        _duration = param2 * 0.1f;
    }

    void Update()
    {
        if (_isMagicing)
        {
            _elapse += Time.deltaTime;
            if (_elapse < 0.07f)
            {
                return;
            }
            _elapse = 0.0f;


            // Ten ticks are spent whether or not enemies are found, so the volley lasts at least
            // 0.7 s and may fire fewer than ten.
            if (_numArrow > 0)
            {
                FireArror();
                _numArrow--;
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
            Vector2 targetPos = targetMinion.GetPos();
            // Only x follows the target; y is fixed at 1300 as the posStart given to ResetInfo.
            Vector2 skyPos = new Vector2(targetPos.x, 1300.0f);

            BTWeapon shot = m_rangePool.ReuseItem();
            shot.gameObject.SetActive(true);
            
            // The pooled weapons must be BTFireball for this cast and for SetBurnDuration; height
            // and burn time are set before ResetInfo.
            BTFireball fireball = (BTFireball)shot;
            fireball.m_baseHeight = 100.0f;

            shot.SetAtk(_atkF, _atkJ, 0);
            fireball.SetBurnDuration(_duration);

            shot.ResetInfo(targetMinion, _attacker, skyPos);
        }
    }
}
