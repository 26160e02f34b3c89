/*
 * A tower variant that raises up to m_totalNum_guard minions from the controller's pool and keeps
 * them in a ring around itself. Spawning is a chain. A timer sets a reservation flag, idle turns
 * it into SPAWN_RELAX, and that state clears the flag and enters SPAWN, which plays "attack". An
 * "atk" animation event, handled in BTTower, then calls this class's Run_Range to place a guard.
 * The guard list is the shared roster: RemoveGuard shrinks it, which lets idle arm a new spawn
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTTowerGuard : BTTower {
    private bool m_isRelaxForSpawn;
    private List<BTMinion> m_currGuards;
    public const float GAP_GUARDS = 90;
    public int m_totalNum_guard;
    public float m_delaySpawnNormal;
    public Vector2 m_posSpawn;
    public float m_reachComeback;
    public int m_guardIndex;

    private bool m_isSpawnTimerOn;
    private bool m_hasReservedGuard;

    float m_delaySpawn;

    /// <summary>
    /// Same states as the base tower, with SPAWN and SPAWN_RELAX given callbacks.
    /// </summary>
    public override void Awake() {
        m_gc = BTGameController.Instance;

        GameObject gameObjSM = new GameObject("sm");
		gameObjSM.transform.parent = this.gameObject.transform;
        m_sm = gameObjSM.AddComponent<BTStateMachine>();
        m_sm.AddState((int) STATE.IDLE, null, this.UpdateState_idle);
        m_sm.AddState((int) STATE.ATTACK, this.StartState_attack, this.UpdateState_attack);
        m_sm.AddState((int) STATE.RELAX, this.StartState_relax, this.UpdateState_relax);
        m_sm.AddState((int) STATE.SPAWN, this.StartState_spawn, this.UpdateState_spawn);
        m_sm.AddState((int) STATE.SPAWN_RELAX, null, this.UpdateState_spawnRelax);
        m_sm.AddState((int) STATE.DIE);
        m_sm.AddState((int) STATE.FREEZE);
    }

    /// <summary>
    /// Spawns first use the 4-second delay, which may later switch to m_durationRelax; one servant
    /// per allowed guard is added to the controller's pool up front.
    /// </summary>
    public override void InitTowerInfo(Vector2 posSpawn, int currLev) {
        base.InitTowerInfo(posSpawn, currLev);

        m_delaySpawnNormal = m_durationRelax;
        m_delaySpawn = 4f;
        m_reachComeback = 700;
        m_hasReservedGuard = false;
        
        m_isRelaxForSpawn = false;
        m_isSpawnTimerOn = false;

        m_currGuards = new List<BTMinion>();

        // 첫방웨이브때 터레트와 친해지는 걸 방지하려는 조치
        m_gc.Start_Timer(this.gameObject, "Delay_SpawnRelax", m_delaySpawn, false, null);

        for (int i = 0; i < m_totalNum_guard; i++) {
            BTGameController.Instance.AddServantToPool(m_guardIndex);
        }
    }

    protected override void UpdateState_idle() {
        // A reserved spawn takes priority over everything else while the roster has room.
        if (m_hasReservedGuard && m_currGuards.Count < m_totalNum_guard) {
            m_sm.TransferState((int) STATE.SPAWN_RELAX);
            return;
        }

        // Arms at most one spawn timer at a time; Delay_SpawnRelax clears the flag when it fires.
        if (!m_isSpawnTimerOn && m_currGuards.Count < m_totalNum_guard) {
            m_isSpawnTimerOn = true;
            m_gc.Start_Timer(this.gameObject, "Delay_SpawnRelax", m_delaySpawn, false, null);
        }

        // idle
        if(!m_canRangeAttack) {
            return;
        }

        m_target = this.hasDetectedEnemy();
        if (m_target != null) {
            m_sm.TransferState((int) STATE.ATTACK);
            return;
        }
    }

    private void Delay_SpawnRelax() {
        m_hasReservedGuard = true;
        m_isSpawnTimerOn = false;
    }

    private void StartState_spawn() {
        m_player.state.SetAnimation(0, "attack", false);
        m_isRelaxForSpawn = true;
        m_gc.Start_Timer(this.gameObject, "Delay_SpawnFinished", m_delaySpawnNormal, false, null);

        // The count is taken before Run_Range adds the new guard. The switch happens once, when a
        // spawn starts with the roster already at m_totalNum_guard.
        if (m_currGuards.Count == m_totalNum_guard && m_delaySpawn != m_delaySpawnNormal) {
            Set_SpawnDelayNormal();
        }
    }
   
    private void Delay_SpawnFinished() {
        m_isRelaxForSpawn = false;
    }

    /// <summary>
    /// Stays in SPAWN until Delay_SpawnFinished fires after m_delaySpawnNormal seconds.
    /// </summary>
    private void UpdateState_spawn() {
        if(!m_isRelaxForSpawn) {
            m_sm.TransferState((int) STATE.IDLE);
            return;
        }
    }

    private void UpdateState_spawnRelax() {
        m_hasReservedGuard = false;
        m_sm.TransferState((int) STATE.SPAWN);        
    }

    private void Set_SpawnDelayNormal() {
        m_delaySpawn = m_delaySpawnNormal;
    }

    /// <summary>
    /// Replaces the projectile shot. It pulls a servant and places it at m_posSpawn from the tower.
    /// Its data uses level 0, the current floor in a stage, or the dungeon's reinforce value in a
    /// dungeon. Every guard is then notified again and the ring is recomputed.
    /// </summary>
    public override void Run_Range() {
        BTMinion guard = m_gc.UseServant(m_guardIndex, false);
        Vector2 posMot = this.GetPos();
        Vector2 posSpawn = new Vector2(posMot.x + m_posSpawn.x, posMot.y + m_posSpawn.y);
        BT_DB.MinionParam infoMinion = BTDataManager.Instance.GetMinionInfo(m_guardIndex);
        uint uniqueKey = 0;
        int currLev = 0;
        if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.STAGE) {
            currLev = BTLocalUser.Instance.GetCurrentFloor();
        } else if (BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.DUNGEON) {
            currLev = BTGameController.Instance.GetDungeonProperReinforce();
        }
        int reinforce = 0;
        BTMinionData minionData = new BTMinionData(uniqueKey, m_guardIndex, infoMinion.Rank, currLev, reinforce, false);
        guard.ResetServantInfo(m_allyIndex, this, minionData, posSpawn, false);
        guard.TransiteSpawn();
        guard.gameObject.SetActive(true);

        m_currGuards.Add(guard);

        // 댕기라 명령 하달
        foreach (BTMinion aGuard in m_currGuards) {
            aGuard.NotifyTo(Defs.KIND_NOTIFY.BIRTH);
        }

        Calc_LocalLogicPos();        
    }

    /// <summary>
    /// Returns the path point nearest the tower.
    /// </summary>
    public virtual Vector2 GetRoadPos() {
        Vector2 posSelf = this.GetPos();
        int idxClosest = m_gc.m_pathC.GetIdx_ClosestFrom(posSelf);
        Vector2 posClosest = m_gc.m_pathC.GetPos_AtPoint(idxClosest);
        
        return posClosest;
    }

    /// <summary>
    /// Spaces guards evenly on a circle of radius GAP_GUARDS. With 4 guards the step is π/2, giving
    /// (90, 0), (0, 90), (-90, 0) and (0, -90); a single guard sits at (0, 0).
    /// </summary>
    private void Calc_LocalLogicPos() {
        int numGuards = m_currGuards.Count;
        float resolution = (2 * Mathf.PI)/numGuards;

        int cntIdx = 0;
        if (numGuards == 1) {
            BTMinion onlyGuard = m_currGuards[0];
            onlyGuard.SetGuardPos(0f, 0f);
            return;
        }
        foreach(BTMinion aGuard in m_currGuards) {
            float h = Mathf.Cos(resolution * cntIdx);
            float e = Mathf.Sin(resolution * cntIdx);

            aGuard.SetGuardPos(BTTowerGuard.GAP_GUARDS*h, BTTowerGuard.GAP_GUARDS*e);
            cntIdx++;
        }
    }

    /// <summary>
    /// Freeing a slot lets idle arm a new spawn timer.
    /// </summary>
    public void RemoveGuard(BTMinion guard) {
        m_currGuards.Remove(guard);
    }

    public void NotifyCall() {
        foreach(BTMinion aGuard in m_currGuards) {
            aGuard.NotifyTo(Defs.KIND_NOTIFY.BIRTH);
        }
    }

    // 적을 또는 용병을 따라 갈 수 있는 제한
    public bool IsReachLimitedOn(BTBaseActor actor) {
        Vector2 mySelf = this.GetPos();
        Vector2 targetPos = actor.GetPos();
        
        float distance = Formula.LengthDoubleVector2(mySelf, targetPos);
        
        if (m_reachComeback*m_reachComeback > distance) {
            return true;
        }
        
        return false;
    }

    public int GetGuardIndex() {
        return m_guardIndex;
    }
}
