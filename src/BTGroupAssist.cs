/*
 * Keeps a group of minions in formation around their owner hero. A state machine on a child object
 * moves this group's anchor: IDLE waits until the hero is more than 30 units from where idling
 * began, WALK pulls the formation radius in toward 15 and steps the anchor toward the hero with
 * BTMoveTrack, and STOPING regrows the radius to 100 once the anchor sits on the hero, then
 * returns to IDLE. After each state step, every alive servant gets a guard offset spaced evenly on
 * a circle of the current radius. Init must run before Run, and Run before Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Assist는 Hero 근처에서 따라다니는 Minion들을 뜻한다.
/// Wave 등으로 등장하는 Group 몬스터들은 BTGroupMonster를 이용한다.
/// </summary>
public class BTGroupAssist : BTBase {
    /// <summary>
    /// 하위 State
    /// </summary>
    private enum STATE {
        /// <summary>
        /// NONE has no callbacks, so the group stays inert from Init until Run switches to IDLE.
        /// </summary>
        NONE,
        IDLE,
        WALK,
        STOPING,
        MAX
    };

    private BTStateMachine m_sm;
    private BTMoveTrack m_moveTrack;

    private BTHero m_owner;
    private List<BTMinion> m_group_aliveServants;

    private float m_radius_idleState;
    private Vector2 m_pos_idleState;

    /// <summary>
    /// Rest radius of the formation; m_radius_minionCurrBoundary starts equal to it, is pulled
    /// toward 15 while walking and grows back to it while stopping.
    /// </summary>
    private float m_radius_minionBoundary;
    private float m_radius_minionCurrBoundary;

    private bool m_isContracting_forWalk;                   // 걷기 시작할 때 서로 붙어있지 않도록 정렬

    /// <summary>
    /// Dash targets cached from the owner's detection queries; NotifyTarget_toGroupC and the
    /// GetIsIdle/GetIsAttack checks overwrite them, and the GetDash methods only read them.
    /// </summary>
    private BTBaseActor m_guardForDash;
    private BTBaseActor m_facilityForDash;
    private float m_reach_release;

    public BTGroupAssist() : base() {
    }

    public void Init() {
        m_group_aliveServants = new List<BTMinion>(10);

        GameObject tmp = new GameObject("sm");
        tmp.transform.parent = gameObject.transform;

        m_sm = tmp.AddComponent<BTStateMachine>();
        m_sm.AddState((int)STATE.NONE, null, null, null);
        m_sm.AddState((int)STATE.IDLE, StartStateIdle, UpdateStateIdle, null);
        m_sm.AddState((int)STATE.WALK, StartStateWalk, UpdateStateWalk, null);
        m_sm.AddState((int)STATE.STOPING, null, UpdateState_stoping, null);
        m_sm.TransferState((int)STATE.NONE);

        m_moveTrack = new BTMoveTrack();

        m_radius_idleState = 30f;
        m_radius_minionBoundary = 100f;
        m_radius_minionCurrBoundary = m_radius_minionBoundary;

        m_pos_idleState = Vector2.zero;

        m_guardForDash = null;
        m_facilityForDash = null;
        m_reach_release = 0.0f;
    }

    /// <summary>
    /// 실행하고 Group을 가지고 있는 Tower Hero를 Setting.
    /// BTGroupMonster는 Monster별 Update에서 동작을 실행한다.
    /// </summary>
    public void Run(BTHero owner) {
        m_owner = owner;

        m_moveTrack.InitInfo(m_owner.Get_CurrentSpeed() * 0.7f);

        m_sm.TransferState((int)STATE.IDLE);
    }

    /// <summary>
    /// 아군은 Owner Hero로부터 생성되므로 Register가 없이 바로 리스트에 추가된다.
    /// </summary>
    public int AddServant(BTMinion servant) {
        int localIndex = -1;

        m_group_aliveServants.Add(servant);

        return localIndex;
    }

    /// <summary>
    /// 파괴되거나 사용이 불가능한 병력을 제거.
    /// Attack Target 갱신에서도 처리하지만 DieMinion에서도 처리함.
    /// </summary>
    public void RemoveServant(BTMinion servant) {
        // Removing a servant not in the list leaves it unchanged; the next Update respaces the
        // remaining servants over the full circle.
        m_group_aliveServants.Remove(servant);
    }

    /// <summary>
    /// Tower 같이 이동하지 않아도 될 정도의 거리에서 목표물이 있는 경우
    /// 명시적으로 Target을 지정해 준다.
    /// </summary>
    public void NotifyTarget_toGroupC(BTBaseActor dashTarget) {
        // The target stays until a non-tower GetIsIdle or GetIsAttack call replaces it with the
        // owner's detected guard, which may be null.
        m_guardForDash = dashTarget;
    }

    /// <summary>
    /// Update를 명시적으로 호출
    /// </summary>
    protected override void Update() {
        // The state update runs first so the formation below uses the radius this frame's state
        // just changed.
        m_sm.UpdateState();
        Update_Common();
    }

    //--------------------------
    private void Update_Common() {
        Calc_LocalLogicPos();
    }

    // --------------------------
    /// <summary>
    /// Idle
    /// </summary>
    private void StartStateIdle() {
        m_pos_idleState = m_owner.GetPos();
    }

    private void UpdateStateIdle() {
        Vector2 hPos = m_owner.GetPos();

        float dx = hPos.x - m_pos_idleState.x;
        float dy = hPos.y - m_pos_idleState.y;

        // Squared lengths avoid a square root: a drift of (20, 25) gives 400 + 625 = 1025, above
        // 30 squared = 900, so the group starts walking.
        float lengSq = dx * dx + dy * dy;

        //.. owner hero 주변의 원 바깥에 벗어나면 이동을 시작한다.
        if (lengSq > m_radius_idleState * m_radius_idleState) {
            m_sm.TransferState((int)STATE.WALK);
            return;
        }
    }

    // --------------------------
    /// <summary>
    /// Walk
    /// </summary>
    private void StartStateWalk() {
        // Each walk first pulls the formation radius in, and the track speed is reset to 70% of
        // the hero's speed, for example 140 when the hero moves at 200.
        m_isContracting_forWalk = true;
        m_moveTrack.InitInfo(m_owner.Get_CurrentSpeed() * 0.7f);
    }

    /// <summary>
    /// 그룹원들의 배치 가능 반경을 갱신
    /// sin 그래프 처럼 점진적으로 간격이 늘어나도록 한다.
    /// </summary>
    private void UpdateStateWalk() {
        // Starting at 100, one frame of contraction gives 100 + (15 - 100) * 0.1 = 91.5; the flag
        // stays set until the snap below.
        if (m_isContracting_forWalk == true) {
            float src = m_radius_minionCurrBoundary;
            float dst = 15f;
            // Lerp toward 15 closes 10% of the gap each frame. Once the radius is at or below
            // 16.5 it snaps to 15 and the contraction ends.
            m_radius_minionCurrBoundary = Mathf.Lerp(src, dst, 0.1f);
            if (m_radius_minionCurrBoundary <= 16.5f) {
                m_radius_minionCurrBoundary = 15f;
                m_isContracting_forWalk = false;
            }
        }

        Vector2 owner_pos = m_owner.GetPos();
        Vector2 src_pos = GetPos();
        float distance = Mathf.Abs(owner_pos.x - src_pos.x) + Mathf.Abs(owner_pos.y - src_pos.y);

        // Speed grows with the Manhattan distance: 40 units gives 0.7 + 0.1 = 0.8 of hero speed,
        // and from 120 units on the factor is capped at 1.0.
        float tmp_speed = 0.7f + distance * 0.0025f;
        float velocity = Mathf.Min(1.0f, tmp_speed);
        m_moveTrack.ResetSpeed(m_owner.Get_CurrentSpeed() * velocity);

        Vector2 result_pos;
        m_moveTrack.CalcPos(src_pos, owner_pos, out result_pos);
        SetPos(result_pos);

        // Once the track reports the end reached, the group switches to STOPING to regrow the
        // formation.
        if (m_moveTrack.IsReachedEnd() == true) {
            result_pos = owner_pos;
            m_sm.TransferState((int)STATE.STOPING);
            return;
        }
    }

    // --------------------------
    /// <summary>
    /// STOPING
    /// </summary>
    private void UpdateState_stoping() {
        Vector2 owner_pos = m_owner.GetPos();
        Vector2 src_pos = GetPos();
        // Vector2.Equals compares components exactly, so any hero movement since the anchor
        // reached it sends the group back to WALK, which contracts the radius again.
        if (owner_pos.Equals(src_pos) == true) {
            float src = m_radius_minionCurrBoundary;
            float dst = m_radius_minionBoundary;
            // The lerp factor depends on frame time: at 60 fps it is about 0.067, so from 15 the
            // first frame reaches about 20.7.
            m_radius_minionCurrBoundary = Mathf.Lerp(src, dst, Time.deltaTime * 4f);
            // Snaps to the full radius at 95% (95 with the default 100), since the lerp alone only
            // approaches it.
            if (m_radius_minionCurrBoundary >= m_radius_minionBoundary * 0.95f) {    // 95 %
                m_radius_minionCurrBoundary = m_radius_minionBoundary;
                m_sm.TransferState((int)STATE.IDLE);
                return;
            }
        } else {
            m_sm.TransferState((int)STATE.WALK);
            return;
        }
    }

    // --------------------------
    private void StartState_attack() {
        m_moveTrack.ResetSpeed(m_owner.Get_CurrentSpeed());
    }

    private void UpdateState_attack() {
        m_guardForDash = m_owner.GetDetectedGuard();
        m_facilityForDash = m_owner.GetDetectedFacility();
        if (m_guardForDash != null || m_facilityForDash != null) {
            Vector2 owner_pos = m_owner.GetPos();
            Vector2 src_pos = GetPos();

            Vector2 result_pos;
            m_moveTrack.CalcPos(src_pos, owner_pos, out result_pos);
            SetPos(result_pos);
        } else {
            Vector2 owner_pos = m_owner.GetPos();
            Vector2 src_pos = GetPos();
            float release = m_reach_release * m_reach_release;
            float distance = Formula.LengthDoubleVector2(owner_pos, src_pos);
            if (release <= distance) {
                m_sm.TransferState((int)STATE.WALK);
                return;
            }
        }
    }

    // --------------------------

    private void Calc_LocalLogicPos() {
        int num_minions = GetNum_GroupMinions();
        // With 4 servants each gets 2π/4 = 90 degrees; with none the float division yields
        // infinity, but the loop below does not run.
        float radian_for_per_minion = 2.0f * Mathf.PI / num_minions;

        int localIndex = 0;
        foreach (var servant in m_group_aliveServants) {
            float cosVal = Mathf.Cos(radian_for_per_minion * localIndex);
            float sinVal = Mathf.Sin(radian_for_per_minion * localIndex);
            float radius = m_radius_minionCurrBoundary;
            // Radius 100 with 4 servants gives (100, 0), (0, 100), (-100, 0), (0, -100) in list
            // order, so removing one shifts every later servant's slot.
            servant.SetGuardPos(radius * cosVal, radius * sinVal);
            localIndex++;
        }
    }

    public List<BTMinion> Get_Servants() {
        return m_group_aliveServants;
    }

    /// <summary>
    /// minion 개수. (command 개수와 다름)
    /// </summary>
    public int GetNum_GroupMinions() {
        return m_group_aliveServants.Count;
    }

    /// <summary>
    /// Besides answering, the check refreshes the cached dash targets; tower-like mode looks only
    /// at facilities and leaves the cached guard untouched.
    /// </summary>
    public bool GetIsIdle(bool isLikeTower) {
        if (isLikeTower == true) {
            m_facilityForDash = m_owner.GetDetectedFacility();
            if (m_facilityForDash != null)
                return false;

            return true;
        } else {
            m_guardForDash = m_owner.GetDetectedGuard();
            if (m_guardForDash != null)
                return false;

            m_facilityForDash = m_owner.GetDetectedFacility();
            if (m_facilityForDash != null)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Mirror of GetIsIdle with the same side effect on the cached targets: non-tower mode reports
    /// attack if a guard or a facility is detected, tower-like mode only for a facility.
    /// </summary>
    public bool GetIsAttack(bool isLikeTower) {
        if (isLikeTower == true) {
            m_facilityForDash = m_owner.GetDetectedFacility();
            if (m_facilityForDash != null)
                return true;

            return false;
        } else {
            m_guardForDash = m_owner.GetDetectedGuard();
            if (m_guardForDash != null)
                return true;

            m_facilityForDash = m_owner.GetDetectedFacility();
            if (m_facilityForDash != null)
                return true;
        }

        return false;
    }

    public bool GetIsWalking(bool isLikeTower) {
        // STOPING also counts as walking, so the group reads as walking until the radius has
        // regrown and IDLE is entered.
        if (m_sm.GetState() == (int)STATE.WALK || m_sm.GetState() == (int)STATE.STOPING)
            return true;

        return false;
    }

    public bool GetDashPos(out Vector2 dashPos) {
        dashPos = Vector2.zero;

        // A detectable guard wins over a facility; a cached target that is no longer detectable is
        // skipped but stays cached.
        if (m_guardForDash != null && m_guardForDash.isDetectable() == true) {
            dashPos = m_guardForDash.GetPos();
            return true;
        }

        if (m_facilityForDash != null && m_facilityForDash.isDetectable() == true) {
            dashPos = m_facilityForDash.GetPos();
            return true;
        }

        return false;
    }

    public bool GetDashGuardPos(out Vector2 dashPos) {
        dashPos = Vector2.zero;

        if (m_guardForDash != null && m_guardForDash.isDetectable() == true) {
            dashPos = m_guardForDash.GetPos();
            return true;
        }

        return false;
    }

    public bool GetDashFacilityPos(out Vector2 dashPos) {
        dashPos = Vector2.zero;

        if (m_facilityForDash != null && m_facilityForDash.isDetectable() == true) {
            dashPos = m_facilityForDash.GetPos();
            return true;
        }

        return false;
    }

    public float GetSpeed() {
        float speed = m_moveTrack.GetSpeed();
        return speed;
    }

    public void Notify_Minions_All(Defs.KIND_NOTIFY noti) {
        foreach (var servant in m_group_aliveServants) {
            servant.NotifyTo(noti);
        }
    }
}
