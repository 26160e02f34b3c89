/*
 * Lobbed bomb that flies a gravity arc to where a moving target is predicted to be, then deals
 * area damage on landing. ResetInfo predicts the landing point from the target's speed and flight
 * time, then derives a vertical launch speed and a constant horizontal speed. Update integrates
 * the arc each frame. ToDrop shows the ground decal, applies radius damage, plays the hit effect
 * and starts a fade whose completion returns the bomb to its trasher.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTBomb : BTWeapon
{
    protected SpriteRenderer m_renderer;
    public Sprite m_decalGround;

    private Sprite m_originSprite;
    public bool m_isRolling;

    protected float m_gravity;
    protected float m_groundY;
    protected float m_upPower;
    protected float m_offsetX;
    protected bool m_isDownMoving;
    public float m_baseHeight = 60.0f;
    public float m_torque = 800.0f;

    private Vector2 m_supposeEndPos;

    #region multi damage
    private BTHit m_hit;
    public float m_radius_multiDamage;
    #endregion
    public GameObject _hitGO;

    #region Unity methods
    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);

        // Gravity is fixed at 2000 and shared by the flight-time prediction and the per-frame
        // integration.
        m_gravity = 2000.0f;

        m_renderer = GetComponent<SpriteRenderer>();
        m_originSprite = m_renderer.sprite;

        GameObject hit = null;
        // Uses the inspector-assigned hit prefab if one is set, otherwise loads hit_cannon_4;
        // either way the effect becomes a hidden child of the bomb.
        if (_hitGO == null)
        {
            hit = Instantiate(Resources.Load("hit_effect/hit_cannon_4")) as GameObject;
        }
        else
        {
            hit = Instantiate(_hitGO);
        }
        m_hit = hit.GetComponent<BTHit>();
        hit.transform.SetParent(this.transform);
        hit.SetActive(false);
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        // 인수분해 계수
        // (2H/g)^1/2 + (2(y_GND-y_초기-H)/g)^1/2 = T
        // T * (x_GND-x_초기) / [(2H/g)^1/2 + (2(y_GND-y_초기-H)/g)^1/2] = x_target_speed / g
        Vector2 posTarget = target.GetPos();
        Vector2 dirMoving = target.GetOffsetVetor2();
        dirMoving.Normalize();
        float speedTarget = target.Get_CurrentSpeed();
        
        // t1 = sqrt(2H/g), and t2 covers the vertical gap plus H; e.g. with g 2000 and H 60, t1 ≈
        // 0.245 s, and a target 100 below gives t2 = sqrt(0.16) = 0.4 s, so t ≈ 0.645 s.
        float t1 = Mathf.Sqrt(2.0f * m_baseHeight / m_gravity);
        float t2;
        float dist_y_from_arrow_to_target = posTarget.y - posStart.y;
        if (dist_y_from_arrow_to_target < 0)
        {
            t2 = Mathf.Sqrt((-dist_y_from_arrow_to_target + m_baseHeight) * 2.0f / m_gravity);
            m_upPower = t1 * m_gravity;
        }
        else
        {
            dist_y_from_arrow_to_target += m_baseHeight;
            t2 = Mathf.Sqrt(dist_y_from_arrow_to_target * 2.0f / m_gravity);
            m_upPower = t2 * m_gravity;
        }
        float t = t1 + t2;
        // The predicted landing point subtracts the target's normalised offset vector, times its
        // speed and the flight time, from the target's current position.
        Vector2 posEnd = new Vector2(posTarget.x - dirMoving.x * speedTarget * t,
                                     posTarget.y - dirMoving.y * speedTarget * t);
        m_supposeEndPos = posEnd;

        base.ResetInfo(target, attacker, posStart);
        SetBulletPos(posStart);

        // The landing y becomes the ground line that ToMove checks; the second pass below keeps t1
        // but recomputes t2 and m_upPower for posEnd.
        m_groundY = posEnd.y;
        m_isDownMoving = false;

        float dist_x_init_to_target = posEnd.x - posStart.x;
        float dist_y_init_to_target = posEnd.y - posStart.y;

        // (-gx^2/h1)^1/2 + (2(y_GND-y_초기-H)/g)^1/2 = T

        // x_Target = x_arrow = -ax^2 + (v0cos)x * t = -ax^2 + m_offsetX * t
        // y_Target = v0sin(it)-gt^2/2 = y_arrow = m_upPower * t - ct^2
        // here, a = mg/2m, c = g/2
        
        if (dist_y_init_to_target < 0)
        {
            t2 = Mathf.Sqrt((-dist_y_init_to_target + m_baseHeight) * 2.0f / m_gravity);
            m_upPower = t1 * m_gravity;
        }
        else
        {
           dist_y_init_to_target += m_baseHeight;
            t2 = Mathf.Sqrt(dist_y_init_to_target * 2.0f / m_gravity);
            m_upPower = t2 * m_gravity;
        }

       // x = v0cos * t
        // m_upPower = v0sin =  (2gh)^1/2
        float time = (t1 + t2);
        // Horizontal speed covers the x gap plus 2.5% over the total time; e.g. a 300-unit gap
        // over 0.645 s gives 307.5 / 0.645 ≈ 477 per second. A zero time sets the maximum float
        // instead of dividing.
        if(time == 0.0f)
        {
            m_offsetX = float.MaxValue;
        }
        else
        {
            m_offsetX = (dist_x_init_to_target + dist_x_init_to_target * 0.025f) / (t1 + t2);
        }

        Vector2 aimmingPoint = new Vector2(posStart.x + m_offsetX, posStart.y + m_upPower);


        HeadFromTo(posStart, aimmingPoint);

        GetComponent<AudioSource>().Play();

        m_renderer.sprite = m_originSprite;

        // Resets the colour to opaque white at once, undoing the alpha fade left from a previous
        // use of this pooled bomb.
        iTween.ColorTo(this.gameObject, Color.white, 0f);
    }

    protected override void Update()
    {
        if (m_isMoving) ToMove();
    }
    #endregion

    #region Private methods
    private void ToMove()
    {
        Vector2 posArrow = GetPos();

        // Explicit Euler step: gravity lowers the vertical speed first, then both axes advance by
        // speed times deltaTime.
        m_upPower -= m_gravity * Time.deltaTime;
        float x = posArrow.x + m_offsetX * Time.deltaTime;
        float y = posArrow.y + m_upPower * Time.deltaTime;

        Vector2 nextPos = new Vector2(x, y);
        SetBulletPos(nextPos);


        if (m_isRolling)
        {
            transform.Rotate(0, 0, m_torque * Time.deltaTime);
        }
        else
        {
            // Atan2 of (dx, dy) gives the angle from straight up, which is negated for the z
            // rotation.
            float rot = Mathf.Atan2(nextPos.x - posArrow.x, nextPos.y - posArrow.y) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, -rot);
        }



        // Landing is only checked once the vertical speed has reached zero, so a launch that
        // starts below m_groundY does not land at once.
        if (!m_isDownMoving && m_upPower <= 0) m_isDownMoving = true;

        if (y <= m_groundY && m_isDownMoving) ToDrop();
    }

    private void ToDrop()
    {
        // On landing, rotation is reset, the ground decal is shown and the bomb is placed on the
        // ground line via SetUnderPos before damage is applied.
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        m_renderer.sprite = m_decalGround;

        Vector2 posArrow = GetPos();
        posArrow.y = m_groundY;

        SetUnderPos(posArrow);

        m_isMoving = false;

        DestroyDropedArrow();
        ApplyAttack();

        m_hit.SetBulletPos(posArrow);
        m_hit.gameObject.SetActive(true);
        m_hit.Hit(m_target);
    }

    #endregion

    #region Public methods
    public override void ApplyAttack()
    {
        m_gc.Attack_Broad_object(m_attacker, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(), GetPos(), m_radius_multiDamage, true, false);
        Camera.main.gameObject.SendMessage("ShakeCamera_normal");
    }

    private void DestroyDropedArrow()
    {
        // Two-second fade whose completion calls DestroyDropedArrow2 on this object, which hands
        // the bomb to its trasher.
        iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 2.0f, "onComplete", "DestroyDropedArrow2", "oncompletetarget", this.gameObject));
    }
    
    protected void DestroyDropedArrow2()
    {
        m_trasher.TrashRangeWeapon(this);
    }


    #endregion



    void OnDrawGizmos()
    {
        // Show end point
        Gizmos.color = Color.blue;
        // Editor gizmos: the predicted landing point and, in local space, the damage radius.
        Gizmos.DrawWireSphere(m_supposeEndPos, 20.0f);

        // Show damage radius
        Gizmos.matrix = this.transform.localToWorldMatrix;
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(Vector3.zero, m_radius_multiDamage);
    }
}
