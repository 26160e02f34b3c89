/*
 * Straight-line bullet aimed once at the target's core point; it moves each frame until
 * DetectCollision reports a hit, then explodes and applies its attack.
 */
using UnityEngine;

public class BTBullet : BTWeapon
{
    Vector2 m_offsetV;
    private float m_bulletSpeed;
    
    #region Unity methods
    private void Awake()
    {
        Vector3 v = transform.position;
        SetBulletPos(new Vector2(v.x, v.y));

        m_isMoving = false;
    }

    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);

        m_bulletSpeed = 100.0f;
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        m_target = target;
        m_attacker = attacker;

        Vector2 targetPoint = target.GetPos_Core();
        // Velocity is the start-to-target gap times 100, so every shot covers that gap in 0.01 s
        // whatever the distance; e.g. a 200-unit gap gives 20000 units per second.
        m_offsetV.x = (targetPoint.x - posStart.x) * m_bulletSpeed;
        m_offsetV.y = (targetPoint.y - posStart.y) * m_bulletSpeed;

        HeadFromTo(posStart, targetPoint);

        SetBulletPos(posStart);
        m_isMoving = true;
    }

    protected override void Update()
    {
        ToMove();
    }

    #endregion

    #region Private methods
    private void ToMove()
    {
        // The moving check lives here, so Update can call ToMove every frame.
        if (m_isMoving)
        {
            Vector2 posBullet = GetPos();
            float x = posBullet.x + m_offsetV.x * Time.deltaTime;
            float y = posBullet.y + m_offsetV.y * Time.deltaTime;

            Vector2 nextPos = new Vector2(x, y);
            SetBulletPos(nextPos);

            if (DetectCollision())
            {
                ToExplosion();
                ApplyAttack();
            }
        }
    }
    #endregion
}
