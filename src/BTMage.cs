/*
 * Runs a timed ground-zone skill. InitInfo builds a hidden zone marker and a pool of 20 shot
 * effects under this object, ResetInfo places the zone and starts the run, and Update then calls
 * UpdateZone each frame while m_isMoving is set. UpdateZone applies the area ability once after
 * 0.3 s and spawns a pooled shot at a random spot each 0.1 s. Once m_duration has passed, it
 * schedules Delay_bolt, which pools the still-active shots and calls Trash. BTZoneSpeedUp keeps
 * this flow but centres on the attacker and applies a speed-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTZoneSkill : BTWeapon, IMageTrash
{
    /// <summary>
    /// Both checks are strict: a shot needs more than 0.1 s since the last attempt, and ApplyAttack
    /// waits for more than 0.3 s from ResetInfo.
    /// </summary>
    protected const float intervalShot = 0.1f;
    protected const float _delayAttack = 0.3f;

    protected Animator _anim;
    public GameObject _zone;
    public GameObject _shot;
    public float _radiusZone;

    /// <summary>
    /// m_allShots holds all 20 shots, pooled or not, so Delay_bolt can also reach those still
    /// showing.
    /// </summary>
    protected BTPoolScript<BTMageShot> m_rangePool;
    List<BTMageShot> m_allShots;

    protected BTMageShot m_zone;
    protected Vector2 m_posTarget;
    protected float _elapsedTime;
    protected float _elapsedShotTime;
    protected bool _isAttacked;
    
    public override void InitInfo(int index, IWeapon trasher)
    {
        m_skillIndex = index;
        m_gc = BTGameController.Instance;
        m_trasher = trasher;

        m_isMoving = false;
        transform.position = Vector3.zero;

        GameObject zone = GameObject.Instantiate(_zone) as GameObject;
        zone.transform.SetParent(transform);
        m_zone = zone.GetComponent<BTMageShot>();
        zone.transform.localPosition = Vector3.zero; 
        zone.SetActive(false);

        m_rangePool = new BTPoolScript<BTMageShot>();
        m_allShots = new List<BTMageShot>();
        // UpdateZone treats a null from ReuseItem as no shot and skips that spawn.
        for (int i = 0; i < 20; ++i)
        {
            GameObject shot = GameObject.Instantiate(_shot) as GameObject;
            shot.transform.SetParent(transform);

            BTMageShot bts = shot.GetComponent<BTMageShot>();
            bts.Init(this);
            m_rangePool.AddItemsToPool(shot, bts);
            m_allShots.Add(bts);
        }
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        GetComponent<AudioSource>().Play();

        // The position is captured once, so the zone and the damage area stay here even if the
        // target moves.
        m_posTarget = target.GetPos();
        m_zone.gameObject.SetActive(true);
        m_zone.gameObject.transform.position = new Vector3(m_posTarget.x, m_posTarget.y, BTZOrderController.GetZOrderForUnder(m_posTarget));
        
        m_target = target;
        m_attacker = attacker;
        m_isMoving = true;
        _elapsedTime = 0.0f;
        _isAttacked = false;
    }

    protected override void Update()
    {
        if (m_isMoving)
        {
            UpdateZone();
        }
    }

    protected virtual void UpdateZone()
    {
        // Example with m_duration 2.0: ApplyAttack runs on the first frame past 0.3 s and about 19
        // shots appear at 0.1 s steps. On the first frame past 2.0 s the ending is scheduled and
        // the updates stop.
        _elapsedTime += Time.deltaTime;
        _elapsedShotTime += Time.deltaTime;
        if (!_isAttacked && _elapsedTime > _delayAttack)
        {
            ApplyAttack();
            _isAttacked= true;
        }

        // If m_duration is under 0.3 s, this branch ends the zone before the attack delay passes,
        // so ApplyAttack never runs.
        if (_elapsedTime > m_duration)
        {
            ToExplosion();
            m_isMoving= false;
        }
        else if (_elapsedShotTime > intervalShot)
        {
            BTMageShot shot = m_rangePool.ReuseItem();
            if (shot != null)
            {
                shot.gameObject.SetActive(true);

                // Offsets fill a box of ±_radiusZone across and ±0.7×_radiusZone down; a radius of
                // 100 gives x in -100..100 and y in -70..70.
                float randX = UnityEngine.Random.Range(-1.0f * _radiusZone, _radiusZone);
                float randY = UnityEngine.Random.Range(-1.0f * _radiusZone * 0.7f, _radiusZone * 0.7f);
                Vector2 randPos = new Vector2(m_posTarget.x + randX, m_posTarget.y + randY);

                shot.gameObject.transform.position = new Vector3(randPos.x, randPos.y, BTZOrderController.GetZOrderForGroundObject(randPos));
                
                shot.Shot();
            }

            _elapsedShotTime = 0.0f;
        }
    }

    /// <summary>
    /// Passes the private Delay_bolt by name to the controller's timer with a 1.1 s delay.
    /// </summary>
    protected override void ToExplosion()
    {
        m_gc.Start_Timer(gameObject, "Delay_bolt", 1.1f);
    }
    
    private void Delay_bolt()
    {
        foreach (BTMageShot shot in m_allShots)
        {
            BTGameController.Instance.Stop_Timer(shot.gameObject, "DelayTrash");
            if (shot.gameObject.activeInHierarchy)
            {
                TrashRange(shot);
            }
        }
        Trash();
    }

    /// <summary>
    /// Only a BTMinion target counts. A damage area built from m_value's attack pair is run at
    /// m_posTarget with _radiusZone for m_duration seconds, and a null ability skips it.
    /// </summary>
    public override void ApplyAttack()
    {
        if (m_target != null)
        {
            BTMinion targetMinion = m_target as BTMinion;
            if (targetMinion != null)
            {
                BTAbility ability = m_gc.ReuseAbility();
                if (ability != null)
                {
                    ability.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(),  
                                           new BTEffectData(Defs.TYPE_EFFECT.DAMAGE, m_value.m_atkF, m_value.m_atkJ, 1.0f));
                    ability.RunAbility_Area(targetMinion, false, m_posTarget, _radiusZone, m_duration);
                   
                }
            }
        }
    }

    public void TrashRange(BTMageShot shot)
    {
        m_rangePool.TrashItem(shot.gameObject, shot);
    }
}

public class BTZoneSpeedUp : BTZoneSkill
{
    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        GetComponent<AudioSource>().Play();

        m_posTarget = attacker.GetPos();
        m_zone.gameObject.SetActive(true);
        m_zone.gameObject.transform.position = new Vector3(m_posTarget.x, m_posTarget.y, BTZOrderController.GetZOrderForUnder(m_posTarget));
       
        m_target = target;
        m_attacker = attacker;
        m_isMoving = true;
        _elapsedTime = 0.0f;
        _isAttacked = false;
    }

    public override void ApplyAttack()
    {
        // Both actors must be minions. The area is run for the attacker with flag true at the
        // ResetInfo position, while the marker moves with the attacker.
        BTMinion attackerMinion = m_attacker as BTMinion;
        if (attackerMinion != null && m_target != null)
        {
            BTMinion targetMinion = m_target as BTMinion;
            if (targetMinion != null)
            {
                BTAbility ability = m_gc.ReuseAbility();
                if (ability != null)
                {
                    ability.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(),  
                                           new BTEffectData(Defs.TYPE_EFFECT.SPEED_UP, 0, 0, 1.0f));
                    ability.RunAbility_Area(attackerMinion, true, m_posTarget, _radiusZone, m_duration);
                   
                }
            }
        }
    }

    protected override void UpdateZone()
    {
        Vector2 posAttacker = m_attacker.GetPos();
        m_zone.gameObject.transform.position = new Vector3(posAttacker.x, posAttacker.y, BTZOrderController.GetZOrderForUnder(posAttacker));
        
        _elapsedTime += Time.deltaTime;
        _elapsedShotTime += Time.deltaTime;
        if (!_isAttacked && _elapsedTime > _delayAttack)
        {
            ApplyAttack();
            _isAttacked= true;
        }

        if (_elapsedTime > m_duration)
        {
            ToExplosion();
            m_isMoving= false;
        }
        else if (_elapsedShotTime > intervalShot)
        {
            BTMageShot shot = m_rangePool.ReuseItem();
            if (shot != null)
            {
                shot.gameObject.SetActive(true);

                // Integer Random.Range excludes the top value, so offsets are -80..79 and -50..49,
                // not scaled by _radiusZone.
                int randX = UnityEngine.Random.Range(-80, 80);
                int randY = UnityEngine.Random.Range(-50, 50);
                // Set as localPosition, with z 0 from the Vector2; InitInfo put the parent at the
                // origin.
                shot.gameObject.transform.localPosition =  new Vector2(posAttacker.x + randX, posAttacker.y + randY);
                
                shot.Shot();
            }

            _elapsedShotTime = 0.0f;
        }
    }
}
