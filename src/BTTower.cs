/*
 * An enemy tower that detects nearby opponents and shoots pooled projectiles at them through a
 * Spine skeleton. Awake builds a state machine with seven states, and only idle, attack and relax
 * have callbacks here. InitTowerInfo must follow before Update, since it places the tower, loads
 * level stats, creates the HP bar and weapon pool, and subscribes to animation callbacks. Update
 * runs the state, checks for death and refreshes the candidate target. The attack state starts the
 * "attack" animation, whose "atk" event fires Run_Range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

[RequireComponent (typeof (AudioSource))]
public class BTTower : BTBaseActor, IWeapon {
    protected enum STATE {
        IDLE = 0,
        ATTACK,
        RELAX,
        SPAWN,
        SPAWN_RELAX,
        DIE,
        FREEZE, 
        MAX,
    }

	/* components */
	public SkeletonAnimation m_player;

    protected bool m_isAttacking;
    protected bool m_isRelaxForAttack;
    protected bool m_canRangeAttack;
    protected BTPoolsScript<BTWeapon> m_skillPool;

    bool m_isRanger;
    public int m_rangeIndex;
    public AudioClip m_sound_destroy;

    /// <summary>
    /// Only prepares the states; the callbacks depend on fields that InitTowerInfo sets up.
    /// </summary>
    public virtual void Awake() {
        m_gc = BTGameController.Instance;

        GameObject gameObjSM = new GameObject("sm");
		gameObjSM.transform.parent = this.gameObject.transform;
        m_sm = gameObjSM.AddComponent<BTStateMachine>();
        m_sm.AddState((int) STATE.IDLE, null, this.UpdateState_idle);
        m_sm.AddState((int) STATE.ATTACK, this.StartState_attack, this.UpdateState_attack);
        m_sm.AddState((int) STATE.RELAX, this.StartState_relax, this.UpdateState_relax);
        m_sm.AddState((int) STATE.SPAWN);
        m_sm.AddState((int) STATE.SPAWN_RELAX);
        m_sm.AddState((int) STATE.DIE);
        m_sm.AddState((int) STATE.FREEZE);
    }

    /// <summary>
    /// Skipped entirely when dead or outside a fight. The candidate target is refreshed after the
    /// state update, so idle reads the one found on the previous frame.
    /// </summary>
    protected override void Update() {
        if (IsAlive() && m_gc.IsFighting()) {
            m_sm.UpdateState();

            if (m_currentHp.IsLessEqual(new BTDouble(0))) {
                MakeDie();
            }

            m_hubo_target = Get_ProperEnemy();
        }
    }

    /* Funcs */
    public void TrashRangeWeapon(BTWeapon skill) {
        m_skillPool.TrashItem(skill.gameObject, skill, skill.GetSkillIndex());
    }

    public virtual void InitTowerInfo (Vector2 posSpawn, int currLev) {
		// The side is always the enemy one, whatever spawned the tower.
		m_allyIndex = Defs.BTALLY_TYPE.ENEMY;
        SetAlive (true);

        SetGroundPos(posSpawn);

        m_target = null;
        m_isAttacking = false;
        m_isRelaxForAttack = false;
        m_isTower = true;

        // Range
        m_skillPool = new BTPoolsScript<BTWeapon>();
        ChargeRangePool(1);

        SpecMinion specMinion = Formula.GetTowerlSpec(currLev);

        m_hp = new BTDouble(specMinion.hpNum);
        m_currentHp = new BTDouble(specMinion.hpNum);
        m_atkPhysic = new BTDouble(specMinion.atkNum);
        m_atkMagic = new BTDouble (specMinion.atkNum);
        m_defPhysic = new BTDouble(specMinion.defPhysicNum);
        m_defMagic = new BTDouble(specMinion.defMagicNum);

        // An "hp" bone is required; "rp" and "core" are optional and leave the old positions when
        // missing.
        Bone boneHPBar = m_player.skeleton.FindBone("hp");
        Bone boneRangeSpawn = m_player.skeleton.FindBone("rp");
        Bone boneCoreDefence = m_player.skeleton.FindBone("core");

        m_posHpBar = new Vector3(boneHPBar.x, boneHPBar.y, -1);
        if (boneRangeSpawn != null) {
            m_posRangeSpawn = new Vector2(boneRangeSpawn.x, boneRangeSpawn.y);
        }
        if (boneCoreDefence != null) {
            m_posCore = new Vector2(boneCoreDefence.x, boneCoreDefence.y);
        }


        // The HP bar prefab is created as a child, sized from max HP, and shifted left by half its
        // width from the hp bone.
        GameObject hpBarObj = GameObject.Instantiate(Resources.Load("ingame/hpbar")) as GameObject;
        hpBarObj.transform.parent = this.gameObject.transform;

        m_displayBar = hpBarObj.GetComponent<DisplayBar>();

        float halfWidth;
        int firstAuthenticNum = m_hp.FindHigh2Unit_IntNum(out m_firstUnitIndex);
        m_displayBar.InitBarInfo (firstAuthenticNum, Defs.SIZE_HP_BAR.MAX, out halfWidth);
        hpBarObj.transform.localPosition = new Vector3 (m_posHpBar.x - halfWidth, m_posHpBar.y, m_posHpBar.z);

        Get_CurrentAtkFJ(out m_atkF, out m_atkJ);

        m_player.state.Event += HandleEvent;
        m_player.state.Start += HandleStart;
        m_player.state.End += HandleEnd;

        m_sm.TransferState((int) STATE.IDLE);
    }

    /// <summary>
    /// Called from Update once current HP is zero or below. It plays the destroy sound, clears
    /// targets, plays "die" once, sets the skeleton to 0.65 alpha and hands off to RealDie.
    /// </summary>
    private void MakeDie() {
        this.GetComponent<AudioSource>().PlayOneShot(m_sound_destroy);

        m_target = null;
        m_hubo_target = null;

        m_player.state.SetAnimation(0, "die", false);
        m_player.skeleton.a = 0.65f;
        m_sm.TransferState((int) STATE.DIE);

        SetUnderPos(GetPos());

        this.RealDie(1.0f);
    }

    // 경계
    protected virtual void UpdateState_idle() {
		// A held target still in reach keeps attacking; otherwise the previous frame's candidate
		// is taken, and a null one keeps the tower idle.
		if (m_target && IsOn_reachDetect(m_target)) {
			m_sm.TransferState((int) STATE.ATTACK);
		} else {
			m_target = this.hasDetectedEnemy();

			if (m_target != null) {
				m_sm.TransferState((int) STATE.ATTACK);
			}
		}
    }

    protected virtual void EndState_idle() {
    }

    protected virtual void StartState_attack() {
	}

	protected virtual void UpdateState_attack() {
		if (!IsStillDetectable(m_target)) {
			m_target = null;
			m_sm.TransferState((int) STATE.IDLE);
			return;
		}
		// No new shot starts while m_isRelaxForAttack is set. The two timers are given the method
		// names as strings. With a relax duration of 1.2 s, m_isAttacking clears after 0.3 s and
		// m_isRelaxForAttack after 1.2 s, so RELAX returns to idle at 1.2 s; below 0.3 s the
		// shorter timer decides.
		if (!m_isRelaxForAttack) {
            this.PlayPunch ();
			
			m_isAttacking = true;
			m_isRelaxForAttack = true;
            m_gc.Start_Timer(this.gameObject, "Delay_Relax", this.GetRelaxDuration (), false, null);
            m_gc.Start_Timer(this.gameObject, "Delay_Attacking", 0.3f, false, null);
			m_sm.TransferState((int) STATE.RELAX);
		}    }

    protected virtual void StartState_relax() {
	}

	private void Delay_Relax() {
		m_isRelaxForAttack = false;
	}

    private void Delay_Attacking() {
        m_isAttacking = false;
    }

	protected virtual void UpdateState_relax() {
		if (m_isRelaxForAttack == false && m_isAttacking == false) {
			m_sm.TransferState((int) STATE.IDLE);
		}
    }

    /* Funcs */
    protected BTBaseActor Get_ProperEnemy() {
        BTBaseActor candidateEnemy = null;
        List<BTBaseActor> allyActors = m_gc.Get_AllAliveActors();

        foreach (BTBaseActor anEnemy in allyActors) {
            if (!anEnemy.isDetectable()) {
                continue;
            }
            if (!m_gc.IsEnemy(this, anEnemy)) {
                continue;
            }

            Vector2 posSelf = this.GetPos();
            Vector2 posActor = anEnemy.GetPos();
            
            float length = Formula.LengthDoubleVector2(posSelf, posActor);

            if (m_reach_detect*m_reach_detect > length) {
                candidateEnemy = anEnemy;
            }
        }

        return candidateEnemy;
    }

    public BTBaseActor hasDetectedEnemy() {
        return m_hubo_target;
    }

    public void PlayPunch() {
        if (!IsAlive()) {
            return;
        }
        m_player.state.SetAnimation(0, "attack", false);
    }

    private void HandleStart(Spine.AnimationState state, int trackIndex) {
    }

    private void HandleEnd(Spine.AnimationState state, int trackIndex) {
        if (IsAlive()) {
            string animationName = state.ToString();

            if (animationName == "attack") {
                StartCoroutine(DelayPlayAnimationIdle());
            }
        } 
    }

    /// <summary>
    /// The idle loop starts one frame later, and not at all if the tower died meanwhile.
    /// </summary>
    private IEnumerator DelayPlayAnimationIdle() {
        yield return null;

        if (IsAlive()) {
            m_player.state.SetAnimation(0, "idle", true);
        }
    }

    /// <summary>
    /// The "spawn" event is received but does nothing here; "atk" fires the shot.
    /// </summary>
    private void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        if (e.Data.Name == "spawn") {

        } else if (e.Data.Name == "atk") {
            Run_Range();
        }
    }
    
    /// <summary>
    /// Needs a target. The "rp" offset is mirrored in x when the skeleton is flipped, so (30, 90)
    /// becomes (-30, 90), and is then added to the tower position. An empty pool is grown by two
    /// before retrying.
    /// </summary>
    public virtual void Run_Range() {
        if (m_target) {
            Vector2 selfPosition = this.GetPos();
            Vector2 rangeSpawnPosition = m_posRangeSpawn;
            if (m_player.skeleton.FlipX) {
                rangeSpawnPosition.x = -1*rangeSpawnPosition.x;
            }

            Vector2 finalSpawnPosition = selfPosition + rangeSpawnPosition;

            BTWeapon range = m_skillPool.ReuseItem(m_rangeIndex);
            if (range == null) {
                ChargeRangePool(2);
                range = m_skillPool.ReuseItem(m_rangeIndex);
            }

            range.gameObject.SetActive(true);
            int atkFinalF, atkFinalJ;
            Get_CurrentAtkFJ(out atkFinalF, out atkFinalJ);
			range.SetAtk (atkFinalF, atkFinalJ, 0f);
            range.ResetInfo (m_target, this, finalSpawnPosition);
        }
    }
    
    /// <summary>
    /// Loads "skill/skill_" plus m_rangeIndex from Resources and instantiates num copies under the
    /// controller's m_allObjects. Each copy is initialised with this tower as owner and added to
    /// the pool under the same index.
    /// </summary>
    private void ChargeRangePool(int num) {
        GameObject original = Resources.Load ("skill/skill_" + m_rangeIndex.ToString()) as GameObject;
        for (int i = 0; i < num; i++) {
            GameObject toAdd = GameObject.Instantiate(original);
            toAdd.transform.parent = m_gc.m_allObjects.transform;
            BTWeapon skill = toAdd.GetComponent<BTWeapon>();
            skill.InitInfo(m_rangeIndex, this);

            m_skillPool.AddItemsToPool(toAdd, skill, m_rangeIndex);
        }
    }
}
