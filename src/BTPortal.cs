/*
 * A fixed actor with health, a state machine and an HP bar. It can be damaged and killed but has
 * no attack of its own. InitInfo builds the state machine and lays out the bar once. ResetInfo
 * then places it, sets its side and loads level stats. Update runs the state machine and kills the
 * portal when current HP is zero or below. Damage goes through ApplyDamage, which lowers HP,
 * refreshes the bar and passes the attacker to ApplyTarget.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class BTPortal : BTBaseActor {
    protected enum STATE {
        IDLE = 0,
        ATTACK,
        RELAX,
        DIE,
        MAX,
    }

	/* components */
	public Animator m_anim;
	public AudioClip m_sound_die;
    public Transform m_spriteTransform;


    protected bool m_isLeft;

	/// <summary>
	/// Must run before ResetInfo or Update, since both use m_sm and the laid-out bar; the state
	/// machine lives on a new child object named "sm".
	/// </summary>
	public virtual void InitInfo() {
        m_gc = BTGameController.Instance;

        GameObject gameObjSM = new GameObject("sm");
		gameObjSM.transform.parent = this.gameObject.transform;
		m_sm = gameObjSM.AddComponent<BTStateMachine>();
		m_sm.AddState((int) STATE.IDLE, this.StartState_idle);
        m_sm.AddState((int) STATE.ATTACK);
        m_sm.AddState((int) STATE.RELAX);
        m_sm.AddState((int) STATE.DIE, this.StartState_Die);

        InitActorInfo();

        m_boxHeight = 25;
        m_radiusSelf = 60;

        m_posHpBar.y = 145;

        // The bar is laid out from m_hp as it stands now, before ResetInfo assigns level stats,
        // and m_firstUnitIndex fixes which unit ApplyHP reads from then on.
        int firstAuthenticNum = m_hp.FindHigh2Unit_IntNum(out m_firstUnitIndex);
        float halfWidth;
        m_displayBar.InitBarInfo (firstAuthenticNum, m_sizeHpBar, out halfWidth);

        m_displayBar.gameObject.transform.localPosition = new Vector3(m_posHpBar.x - halfWidth, m_posHpBar.y, m_posHpBar.z);
    }
    
    public virtual void ResetInfo(Defs.BTALLY_TYPE ally, int lev, Vector2 posSpawn) {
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

        SpecMinion specMinion = Formula.GetPortalSpec(lev);

        m_hp.AssignNumer(specMinion.hpNum);

        m_currentHp.AssignNumer(specMinion.hpNum);
        m_atkPhysic.AssignNumer(specMinion.atkNum);
        m_defPhysic.AssignNumer(specMinion.defPhysicNum);
        m_defMagic.AssignNumer(specMinion.defMagicNum);

        // Hands the rest of the reset to the inherited single-argument overload.
        ResetInfo(0u);
    }

    /* Unity Default Functions */
    protected override void Update() {
        if (IsAlive()) {
            base.Update();
            m_sm.UpdateState();

            if (m_currentHp.IsLessEqual(new BTDouble(0))) {
                MakeDie();
            }
        }
    }

    /* Funcs */
    public virtual void SetHead(bool isLeft) {
        m_isLeft = isLeft;
        if (isLeft) {
            // A negative x scale mirrors the sprite so it faces left.
            m_spriteTransform.localScale = new Vector3(-1, 1, 1);
        } else {
            m_spriteTransform.localScale = new Vector3(1, 1, 1);
        }
    }

    public override void ApplyDamage (BTBaseActor attacker, int atkF, int atkJ, bool isMagic) {
		if (!IsAlive()) {
			return;
		}

		BTDouble damage = new BTDouble (atkF, atkJ);

        if (isMagic) {
            m_currentHp.Sub(damage);
        } else {
            m_currentHp.Sub(damage);
        }

        Display_UnderAttack ();
        this.ApplyHP ();
		ApplyTarget (attacker);
	}

    protected void ApplyHP() {
        float rate = m_currentHp.GetHigh2Unit(m_firstUnitIndex);
        m_displayBar.SetHP(rate);
    }

    public void TransiteSpawn() {
        m_sm.TransferState((int) STATE.IDLE);
    }
    
    protected void StartState_idle() {
	}

    protected void StartState_Die() {
    }

    /// <summary>
    /// Death runs in this order: sound, the "die" animator trigger, the DIE state, then RealDie
    /// with a one-second argument.
    /// </summary>
    public virtual void MakeDie() {
        this.GetComponent<AudioSource>().PlayOneShot(m_sound_die);

        m_anim.SetTrigger("die");
        m_sm.TransferState((int) STATE.DIE);

        this.RealDie(1.0f);
    }
}
