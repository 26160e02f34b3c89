/*
 * Homing bolt. ResetInfo places it and starts movement, and Update steers it toward the target's
 * core point every frame. On arrival it plays the bolt animation, deals direct damage and trashes
 * itself after m_delayBolt seconds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTBolt : BTWeapon
{
    protected Animator m_anim;
    public float m_speed;
    public float m_delayBolt;
    private bool _isOverlaped;
    public bool m_fixRotate;

    #region Unity methods

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        SetBulletPos(posStart);
        m_target = target;
        m_attacker = attacker;

        Vector2 targetPoint = target.GetPos_Core();
        if (!m_fixRotate) HeadFromTo(posStart, targetPoint);
        m_isMoving = true;
        _isOverlaped = false;
    }

    protected override void Update()
    {
        if (m_isMoving) ToMove();
    }

    #endregion

    #region Private methods
    private void ToMove()
    {
        Vector2 targetPoint = m_target.GetPos_Core();
        Vector2 posArrow = GetPos();

        if (!m_fixRotate) HeadFromTo(posArrow, targetPoint);

        float movingDist = m_speed * Time.deltaTime;

        // After arrival, the bolt is pinned to the moving target until Delay_bolt stops movement.
        if (_isOverlaped) SetBulletPos(targetPoint);
        else
        {
            // The gap is compared with the squared step; e.g. m_speed 600 at deltaTime 0.02 gives
            // a 12-unit step and a threshold of 144.
            if (Formula.LengthDoubleVector2(targetPoint, posArrow) < movingDist * movingDist) //적에게 도착시
            {
                _isOverlaped = true;
                ToExplosion();
                ApplyAttack();
            }
            else
            {
                Vector2 dirArrow = targetPoint - posArrow;
                dirArrow.Normalize();
                Vector2 newPos = new Vector2(posArrow.x + dirArrow.x * movingDist, posArrow.y + dirArrow.y * movingDist);
                SetBulletPos(newPos);
            }
        }
    }
    #endregion

    #region Public methods
    protected override void ToExplosion()
    {
        m_anim.SetTrigger("bolt");


        // Movement continues until Delay_bolt runs, so the animation plays while the bolt keeps
        // following the target.
        m_gc.Start_Timer(this.gameObject, "Delay_bolt", m_delayBolt, false, null);
    }

    void Delay_bolt()
    {
        m_isMoving = false;
        Trash();
    }

    public override void ApplyAttack()
    {
        if (m_gc != null && m_target != null)
        {
            // Whether the damage is magic or physical follows the attacker's IsMagicAtk.
            m_gc.Attack_Direct(m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk());
        }
    }
    #endregion
}
