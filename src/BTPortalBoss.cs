/*
 * A portal that fights back. It cycles through idle, attack and relax, picks enemies within
 * detection reach, and fires pooled projectiles from a Spine skeleton. InitInfo wires the state
 * machine, reads anchor bones, fills the weapon pool and subscribes to Spine callbacks, and
 * ResetInfo loads boss stats for a level. Each Update runs the state, checks for death, then
 * refreshes the candidate target that the next idle update reads. An attack plays the "attack"
 * animation, and its "atk" event calls Run_Range, so the animation sets when a shot fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class BTPortalBoss : BTPortal, IWeapon {
	/* components */
	public SkeletonAnimation m_player;

    protected bool m_isAttacking;
    protected bool m_isRelaxForAttack;
    protected bool m_canRangeAttack;
    /// <summary>
    /// Used both in the prefab path "skill/skill_" plus this number and as the pool key.
    /// </summary>
    public int m_rangeIndex;
    protected BTPoolsScript<BTWeapon> m_skillPool;

    /// <summary>
    /// When set, matching damage is ignored in ApplyDamage; magic immunity also turns m_isMagicAtk
    /// off in InitInfo, and physical immunity scales outgoing shots in Run_Range.
    /// </summary>
    public bool m_isImmunMagicAtk;
    public bool m_isImmunPhysicAtk;

	/* Overrided Funcs */
	public void TrashRangeWeapon(BTWeapon skill) {
        m_skillPool.TrashItem(skill.gameObject, skill, skill.GetSkillIndex());
    }

    public override void InitInfo() {
        m_gc = BTGameController.Instance;

        GameObject gameObjSM = new GameObject("sm");
        gameObjSM.transform.parent = this.gameObject.transform;
        m_sm = gameObjSM.AddComponent<BTStateMachine>();
        m_sm.AddState((int) STATE.IDLE, this.StartState_idle, this.UpdateState_idle);
        m_sm.AddState((int) STATE.ATTACK, this.StartState_attack, this.UpdateState_attack);
        m_sm.AddState((int) STATE.RELAX, this.StartState_relax, this.UpdateState_relax);
        m_sm.AddState((int) STATE.DIE, this.StartState_Die);

        InitActorInfo();

        // The skeleton needs an "hp" bone; "rp" and "core" are optional, and when missing their
        // positions keep whatever values they already held.
        Bone boneHPBar = m_player.skeleton.FindBone("hp");
        Bone boneRangeSpawn = m_player.skeleton.FindBone("rp");
		Bone boneCoreDefence = m_player.skeleton.FindBone("core");

		m_posHpBar = new Vector3(boneHPBar.x, boneHPBar.y, -1);
		if (boneRangeSpawn != null) {
			m_posRangeSpawn = new Vector2 (boneRangeSpawn.x, boneRangeSpawn.y);
		}
		if (boneCoreDefence != null) {
			m_posCore = new Vector2 (boneCoreDefence.x, boneCoreDefence.y);
		}

        m_boxHeight = 25;
        m_radiusSelf = 60;

        // Only the x of the hp bone is kept, because the height is overwritten here.
        m_posHpBar.y = 145;

        int firstAuthenticNum = m_hp.FindHigh2Unit_IntNum(out m_firstUnitIndex);
        float halfWidth;
        m_displayBar.InitBarInfo (firstAuthenticNum, m_sizeHpBar, out halfWidth);

        m_displayBar.gameObject.transform.localPosition = new Vector3(m_posHpBar.x - halfWidth, m_posHpBar.y, m_posHpBar.z);
        m_isTower = true;

        // Range
        m_skillPool = new BTPoolsScript<BTWeapon>();
        // Starts with one projectile; Run_Range grows the pool by two whenever it runs dry.
        ChargeRangePool(1);

        m_player.state.Event += HandleEvent;
        m_player.state.Start += HandleStart;
        m_player.state.End += HandleEnd;

        if (m_isImmunMagicAtk)
        {
            m_isMagicAtk = false;
        } else {
            m_isMagicAtk = true;
        }
    }
    
    public override void ResetInfo(Defs.BTALLY_TYPE ally, int lev, Vector2 posSpawn) {
		m_allyIndex = ally;

        SetGroundPos(posSpawn);

        bool isEnemy = !this.IsAlliance();
		if (isEnemy) {
            m_displayBar.ResetBarColor(Color.red);
        } else {
            m_displayBar.ResetBarColor(Color.green);
        }

        m_sm.TransferState((int) STATE.IDLE);
		m_targetDetected = null;
        m_target = null;
        m_hubo_target = null;

        SpecMinion specMinion = Formula.GetPortalBossSpec(lev);

        m_hp.AssignNumer(specMinion.hpNum);

        m_currentHp.AssignNumer(specMinion.hpNum);
        m_atkPhysic.AssignNumer(specMinion.atkNum);
        m_atkMagic.AssignNumer(specMinion.atkNum);
        m_defPhysic.AssignNumer(specMinion.defPhysicNum);
        m_defMagic.AssignNumer(specMinion.defMagicNum);

        ResetInfo(0u);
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
    /// Waits one frame before switching to the looping idle animation, and skips it if the boss
    /// died during that frame.
    /// </summary>
    private IEnumerator DelayPlayAnimationIdle() {
        yield return null;

        if (IsAlive()) {
            m_player.state.SetAnimation(0, "idle", true);
        }
    }

    private void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        if (e.Data.Name == "atk") {
            Run_Range();
        }
    }

    /* Unity Default Functions */
    protected override void Update() {
        // Nothing runs outside a fight; the candidate target is refreshed after the state update,
        // so idle reads the value found on the previous frame.
        if (IsAlive() && m_gc.IsFighting()) {
            m_sm.UpdateState();

            if (m_currentHp.IsLessEqual(new BTDouble(0))) {
                MakeDie();
            }

            m_hubo_target = Get_ProperEnemy();
        }
    }
    
    /* Funcs */
    public override void SetHead(bool isLeft) {
        m_isLeft = isLeft;
        m_player.skeleton.FlipX = isLeft;
    }
    
    public override void MakeDie() {
        this.GetComponent<AudioSource>().PlayOneShot(m_sound_die);

        m_target = null;
        m_hubo_target = null;

        m_player.state.SetAnimation(0, "die", false);
        m_player.skeleton.a = 0.65f;
        m_sm.TransferState((int) STATE.DIE);

        SetUnderPos(GetPos());

        this.RealDie(1.0f);
    }

    /// <summary>
    /// Scans every alive actor, skipping undetectable ones and non-enemies, and keeps the last one
    /// whose Formula.LengthDoubleVector2 value is below m_reach_detect squared, so list order, not
    /// nearness, decides among several in reach. Returns null when none qualify.
    /// </summary>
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

    public override void ApplyDamage (BTBaseActor attacker, int atkF, int atkJ, bool isMagic) {
		if (!IsAlive()) {
			return;
		}

		BTDouble damage = new BTDouble (atkF, atkJ);

        // An immune hit loses no HP but still flashes, refreshes the bar and retargets the
        // attacker.
        if (isMagic)
        {
            if (!m_isImmunMagicAtk) {
                m_currentHp.Sub(damage);
            }

        } else {
            if (!m_isImmunPhysicAtk) {
                m_currentHp.Sub(damage);
            }
        }

        Display_UnderAttack ();
        this.ApplyHP ();
		ApplyTarget (attacker);
	}

    protected void UpdateState_idle() {
        // A held target still within detection reach goes straight to attack; otherwise the
        // candidate from Get_ProperEnemy is adopted, and a null one keeps the boss idle.
        if (m_target && IsOn_reachDetect(m_target)) {
            m_sm.TransferState((int) STATE.ATTACK);
        } else {
            m_target = this.hasDetectedEnemy();

            if (m_target != null) {
                m_sm.TransferState((int) STATE.ATTACK);
            }
        }
    }
    
    protected virtual void StartState_attack() {
	}

	protected virtual void UpdateState_attack() {
		// Losing the target clears it and returns to idle, where a fresh one is picked.
		if (!IsStillDetectable(m_target)) {
			m_target = null;
			m_sm.TransferState((int) STATE.IDLE);
			return;
		}

		// Both flags are set together and cleared by two timers that are given these methods'
		// names as strings. With a relax duration of 2 s, m_isAttacking clears at 0.3 s and
		// m_isRelaxForAttack at 2 s, so RELAX returns to idle at 2 s; the later timer decides.
		if (!m_isRelaxForAttack) {
            PlayPunch ();
			
			m_isAttacking = true;
			m_isRelaxForAttack = true;
            m_gc.Start_Timer(this.gameObject, "Delay_Relax", this.GetRelaxDuration (), false, null);
            m_gc.Start_Timer(this.gameObject, "Delay_Attacking", 0.3f, false, null);
			m_sm.TransferState((int) STATE.RELAX);
		}
    }

    public void PlayPunch() {
        if (!IsAlive()) {
            return;
        }
        m_player.state.SetAnimation(0, "attack", false);
    }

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

    /// <summary>
    /// Does nothing without a target. The "rp" offset is mirrored in x when facing left, so (40,
    /// 80) becomes (-40, 80), and is then added to the boss position.
    /// </summary>
    public virtual void Run_Range() {
        if (m_target) {
            Vector2 selfPosition = this.GetPos();
            Vector2 rangeSpawnPosition = m_posRangeSpawn;
            if (m_isLeft) {
                rangeSpawnPosition.x = -1*rangeSpawnPosition.x;
            }

            Vector2 finalSpawnPosition = selfPosition + rangeSpawnPosition;

            // An empty pool gets two more projectiles before a second try.
            BTWeapon range = m_skillPool.ReuseItem(m_rangeIndex);
            if (range == null) {
                ChargeRangePool(2);
                range = m_skillPool.ReuseItem(m_rangeIndex);
            }

            range.gameObject.SetActive(true);
            int atkFinalF, atkFinalJ;
            Get_CurrentAtkFJ(out atkFinalF, out atkFinalJ);
            // When immune to physical damage, the attack is put through Multiple(250) and
            // ShiftUnitDown(1) before being split back into the two int parts passed to SetAtk.
            if (m_isImmunPhysicAtk)
            {
                BTDouble finalAtk = new BTDouble(atkFinalF, atkFinalJ);
                finalAtk.Multiple(250);
                finalAtk.ShiftUnitDown(1);
                finalAtk.GetIntNum_jiSu(out atkFinalF, out atkFinalJ);
            }
            range.SetAtk(atkFinalF, atkFinalJ, 4f);
            range.ResetInfo (m_target, this, finalSpawnPosition);
        }
    }
    
    /// <summary>
    /// Loads the prefab from Resources on every call and parents each copy under the controller's
    /// m_allObjects; each copy is initialised with this boss as owner before it joins the pool.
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

    /// <summary>
    /// Editor gizmos drawn in local space: red core circle, white self radius, green HP bar point,
    /// yellow projectile spawn point and blue detection reach.
    /// </summary>
    public virtual void OnDrawGizmosSelected() {
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere (new Vector3 (m_posCore.x, m_posCore.y, 0), m_radiusCore);
        
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere (Vector3.zero, m_radiusSelf);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere (m_posHpBar, 2);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere (new Vector3(m_posRangeSpawn.x, m_posRangeSpawn.y, 0), 10);

        Gizmos.color = Color.blue;        
        Gizmos.DrawWireSphere(new Vector3(0, 0, 0), m_reach_detect);
    }
}
