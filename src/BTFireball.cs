/*
 * Fireball lobbed in a gravity arc to a scattered point near where a moving target is predicted to
 * be, leaving a burning area where it lands. The root stays at the origin, while the child
 * _fireballGO carries the sprite, animator and audio and is moved by local position; a shadow
 * marks the landing spot. In flight, Update advances the arc and emits a pooled trail particle
 * about every 0.05 s. On landing, ToDrop plays the burn animation, starts a timed damage area and
 * deals radius impact damage; after m_timeBurn and a 1.5 s fade, the fireball returns to its
 * trasher.
 */
using UnityEngine;

public class BTFireball : BTWeapon, IReuserParticle
{
    private const float DELAY_PARTICLE = 0.05f;

    protected SpriteRenderer m_renderer;
    public Sprite m_decalGround;

    public GameObject _fireballGO;
    private Transform _trFireball;

    private Sprite m_originSprite;
    private Animator m_anim;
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
    private GameObject _shadowGo;
    public float m_radius_multiDamage;
    #endregion
    #region damage ovs time flow
    public float m_timeBurn = 4.0f;
    #endregion
    #region Particle reusing
    private BTPoolScript<BTParticle> m_particlePool;
    private float m_elapseTime;
    #endregion

    #region Unity methods
    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);

        // Gravity is 800, lower than BTBomb's 2000, so the same arc height takes longer to fly.
        m_gravity = 800.0f;

        // The root is fixed at the origin so that _fireballGO's local coordinates serve as the
        // positions that ToMove, ApplyAttack and BurnNow read directly.
        transform.position = Vector3.zero;
        m_particlePool = new BTPoolScript<BTParticle>();

        _trFireball = _fireballGO.transform;
        m_renderer = _fireballGO.GetComponent<SpriteRenderer>();
        m_originSprite = m_renderer.sprite;

        m_anim = _fireballGO.GetComponent<Animator>();

        GameObject hit = Instantiate(Resources.Load("hit_effect/hit_fireball")) as GameObject;
        hit.transform.SetParent(_fireballGO.transform);
        hit.transform.localPosition = Vector3.zero;
        m_hit = hit.GetComponent<BTHit>();
        hit.SetActive(false);

        _shadowGo = Instantiate(Resources.Load("hit_effect/shadow_fireball")) as GameObject;
        _shadowGo.transform.SetParent(this.transform);
        _shadowGo.SetActive(false);


        #region load particle
        Object obj = Resources.Load("hit_effect/particle_fireball");
        // Fifteen trail particles are created, each reporting back through TrashParticle; Update
        // tests each reused particle before using it.
        for (int i = 0; i < 15; ++i)
        {
            GameObject particles = Instantiate(obj) as GameObject;
            particles.transform.SetParent(this.transform);
            BTParticle particle = particles.GetComponent<BTParticle>();
            particle.InitInfo(this);
            m_particlePool.AddItemsToPool(particles, particle);
        }
        #endregion
    }
    #endregion

    #region Public methods

    #region Particle reusing
    public void TrashParticle(BTParticle particle)
    {
        particle.gameObject.SetActive(false);
        m_particlePool.TrashItem(particle.gameObject, particle);
    }
    #endregion

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        // 인수분해 계수
        // (2H/g)^1/2 + (2(y_GND-y_초기-H)/g)^1/2 = T
        // T * (x_GND-x_초기) / [(2H/g)^1/2 + (2(y_GND-y_초기-H)/g)^1/2] = x_target_speed / g
        Vector2 posTarget = target.GetPos_Core();
        Vector2 dirMoving = target.GetOffsetVetor2();
        dirMoving.Normalize();
        float speedTarget = target.Get_CurrentSpeed();
        
        // Same timing as BTBomb with gravity 800: for H 60, t1 = sqrt(0.15) ≈ 0.387 s, and a
        // target 100 below gives t2 = sqrt(0.4) ≈ 0.632 s and m_upPower ≈ 310, about 1.02 s of
        // flight.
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
        Vector2 posEnd = new Vector2(posTarget.x - dirMoving.x * speedTarget * t,
                                     posTarget.y - dirMoving.y * speedTarget * t);

        // The landing point is scattered by up to 40 units on each axis from the prediction, so
        // repeated shots land at varied spots.
        float rangeX = Random.Range(-40.0f, 40.0f);
        float rangeY = Random.Range(-40.0f, 40.0f);
        posEnd.x += rangeX;
        posEnd.y += rangeY;


        // The ground line uses the target's GetPos rather than the GetPos_Core used for aiming,
        // plus the same rangeY; the shadow sits on this line at posEnd's x.
        m_groundY = target.GetPos().y;
        m_groundY += rangeY;
        m_supposeEndPos = posEnd;
        m_supposeEndPos.y = m_groundY;


        base.ResetInfo(target, attacker, posStart);
        // Starts the child at posStart with the bullet z order for that height.
        _trFireball.localPosition = new Vector3(posStart.x, posStart.y, BTZOrderController.GetZOrderForBullet(posStart));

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
        // The second pass recomputes t2 and m_upPower for the scattered posEnd; horizontal speed
        // adds 2.5%, e.g. 300 units over 1.02 s gives 307.5 / 1.02 ≈ 301 per second, and a zero
        // time sets the maximum float.
        if(time == 0.0f)
        {
            m_offsetX = float.MaxValue;
        }
        else
        {
            m_offsetX = (dist_x_init_to_target + dist_x_init_to_target * 0.025f) / (t1 + t2);
        }
        Vector2 aimmingPoint = new Vector2(posStart.x + m_offsetX, posStart.y + m_upPower);

        _trFireball.rotation = Formula.GetRotFromVectors(posStart, aimmingPoint);
        _fireballGO.GetComponent<AudioSource>().Play();
        m_renderer.sprite = m_originSprite;

        // The opaque white reset undoes the alpha fade from a previous flight of this reused
        // object.
        iTween.ColorTo(this.gameObject, Color.white, 0f);

        m_anim.SetTrigger("fly");
        _shadowGo.SetActive(true);
        _shadowGo.transform.position = new Vector3(m_supposeEndPos.x, m_supposeEndPos.y, BTZOrderController.GetZOrderForUnder(m_supposeEndPos));
    }

    public void SetBurnDuration(float dur)
    {
        // Only affects later landings, because BurnNow reads m_timeBurn when it runs.
        m_timeBurn = dur;
    }

    protected override void Update()
    {
        if (m_isMoving)
        {
            ToMove();

            // Emits at most one particle per frame once more than 0.05 s has built up, then
            // restarts the count from this frame's deltaTime.
            if(m_elapseTime > DELAY_PARTICLE)
            {
                var particle = m_particlePool.ReuseItem();
                if(particle)
                {
                    particle.gameObject.SetActive(true);
                    Vector2 pos = _trFireball.localPosition;
                    particle.Reset(pos);
                }
                m_elapseTime = 0.0f;
            }
            m_elapseTime += Time.deltaTime;
        }
    }
    #endregion

    #region Private methods
    private void ToMove()
    {
        Vector2 posArrow = _trFireball.localPosition;

        // Same explicit Euler step as BTBomb, applied to the child transform with the bullet z
        // order for the new height.
        m_upPower -= m_gravity * Time.deltaTime;
        float x = posArrow.x + m_offsetX * Time.deltaTime;
        float y = posArrow.y + m_upPower * Time.deltaTime;

        Vector2 nextPos = new Vector2(x, y);
        _trFireball.localPosition = new Vector3(nextPos.x, nextPos.y, BTZOrderController.GetZOrderForBullet(nextPos));

        if (m_isRolling)
        {
            _trFireball.Rotate(0, 0, m_torque * Time.deltaTime);
        }
        else
        {
            float rot = Mathf.Atan2(nextPos.x - posArrow.x, nextPos.y - posArrow.y) * Mathf.Rad2Deg;
            _trFireball.rotation = Quaternion.Euler(0, 0, -rot);
        }

        if (!m_isDownMoving && m_upPower <= 0) m_isDownMoving = true;

        // Lands only after the vertical speed has reached zero and y has come down to m_groundY.
        if (y <= m_groundY && m_isDownMoving) ToDrop();
    }

    private void ToDrop()
    {
        // Rotation is reset and the sprite is cleared so only the burn animation shows; the child
        // drops to the ground line with the under-layer z order.
        _trFireball.rotation = Quaternion.Euler(0f, 0f, 0f);

        m_anim.SetTrigger("burn");
        m_renderer.sprite = null;

        Vector2 posArrow = _trFireball.localPosition;
        posArrow.y = m_groundY;

        _trFireball.localPosition = new Vector3(posArrow.x, posArrow.y, BTZOrderController.GetZOrderForUnder(posArrow));

        m_isMoving = false;

        // The burn area is created before the impact damage. If the attacker is dead, no burn is
        // applied, but the fade timer still starts.
        BurnNow();
        ApplyAttack();


        m_hit.SetBulletPos(posArrow);
        m_hit.gameObject.SetActive(true);
        m_hit.Hit(m_target);
    }

    #endregion

    #region BTWeapon implement
    public override void ApplyAttack()
    {
        Vector2 posArrow = _trFireball.localPosition;
        m_gc.Attack_Broad_object(m_attacker, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(), posArrow, m_radius_multiDamage, true, true);
        Camera.main.gameObject.SendMessage("ShakeCamera_normal");
    }

    private void BurnNow()
    {
        if (m_attacker != null && m_attacker.IsAlive())
        {
            Vector2 posArrow = _trFireball.localPosition;
            var ability = m_gc.ReuseAbility();
            if (ability != null)
            {
                // Burn damage is the attack scaled by Multiple(250) and ShiftUnitDown(1), between
                // BTBoltPoison's 100 and BTArrowPoison's 500 multipliers.
                BTDouble dDamage = new BTDouble(m_value.m_atkF, m_value.m_atkJ);
                dDamage.Multiple(250);
                dDamage.ShiftUnitDown(1);

                ability.Reset_Ability(
                    m_gc, m_attacker,
                    m_gc.GetAbilityId(),

                    new BTEffectData(Defs.TYPE_EFFECT.DAMAGE,
                        dDamage,
                        1));

                // The burn covers radius 30 around the landing point for m_timeBurn seconds,
                // passing the target and false to RunAbility_Area.
                ability.RunAbility_Area(m_target, false, posArrow, 30.0f, m_timeBurn);                
            }
        }

        // The fade waits for the full burn time; e.g. the default 4 s burn plus the 1.5 s fade
        // hands the fireball to its trasher 5.5 s after landing.
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow", m_timeBurn);
    }

    private void DestroyDropedArrow()
    {
        iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 1.5f, "onComplete", "DestroyDropedArrow2", "oncompletetarget", this.gameObject));
    }

    protected void DestroyDropedArrow2()
    {
        m_trasher.TrashRangeWeapon(this);
    }
    #endregion
}
