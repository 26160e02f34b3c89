/*
 * Instant blast at the start position. ResetInfo places it and at once applies radius damage with
 * the bomb hit effect and a camera shake; it then fades out and deactivates itself after one
 * second.
 */
using UnityEngine;

public class BTBombman : BTWeapon
{
    private BTHit m_hit;

    public float m_scale;
    public float m_radius_multiDamage;

    #region Unity methods
    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);

        GameObject hit = Instantiate(Resources.Load("hit_effect/hit_bomb")) as GameObject;
        hit.transform.SetParent(this.transform);
        // m_scale is read only here, at init time, so later changes to it do not rescale the
        // effect.
        hit.transform.localScale = new Vector3(m_scale, m_scale, 1.0f);

        m_hit = hit.GetComponent<BTHit>();
        hit.SetActive(false);
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        base.ResetInfo(target, attacker, posStart);

        SetBulletPos(posStart);
        ApplyAttack();
        DestroyDropedArrow();

        iTween.ColorTo(this.gameObject, Color.white, 0f);
    }
    #endregion

    #region Private methods
    #endregion

    #region Public methods
    public override void ApplyAttack()
    {
        m_hit.SetBulletPos(GetPos());
        m_hit.gameObject.SetActive(true);
        m_hit.Hit(m_target);
        // Forces the hit effect to opaque white at once before it plays.
        iTween.ColorTo(m_hit.gameObject, Color.white, 0f);

        m_gc.Attack_Broad_object(m_attacker, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(), GetPos(), m_radius_multiDamage, true, false);
        Camera.main.gameObject.SendMessage("ShakeCamera_normal");
    }

    private void DestroyDropedArrow()
    {
        iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 1.0f));
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f);
    }
    
    protected void DestroyDropedArrow2()
    {
        // Ends by deactivating only; unlike BTBomb, it does not call the trasher.
        this.gameObject.SetActive(false);
    }
    #endregion
}
