/*
 * One-shot shield cast. ResetInfo places the object and at once runs a physical-shield area
 * ability around the attacker; it then fades for one second and returns to its trasher.
 */
using UnityEngine;

public class BTCarpetShield : BTWeapon
{
    #region Unity methods
    public override void InitInfo(int index, IWeapon trasher)
    {
        base.InitInfo(index, trasher);
    }

    public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
    {
        base.ResetInfo(target, attacker, posStart);

        SetBulletPos(posStart);
        ApplyAttack();
        DestroyDropedArrow();
    }
    #endregion

    #region Private methods
    #endregion

    #region Public methods
    public override void ApplyAttack()
    {
        // A target is required even though the shield is centred on the attacker.
        if (m_gc != null && m_target != null)
        {
            var ability = m_gc.ReuseAbility();

            if (ability != null)
            {
                ability.Reset_Ability(	
                    m_gc,
                    m_attacker,
                    m_gc.GetAbilityId(),
                    new BTEffectData(Defs.TYPE_EFFECT.SHIELD_PHYSIC, 0, 0, 1f));

                // The area has radius 200 around the attacker's position and lasts m_duration from
                // the base weapon.
                ability.RunAbility_Area(m_attacker, true, m_attacker.GetPos(), 200f, m_duration);
            }
        }
    }

    private void DestroyDropedArrow()
    {
        iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 1.0f));
        // The timer length matches the fade, so the object is trashed once it is fully
        // transparent.
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f);
    }

    protected void DestroyDropedArrow2()
    {
        m_trasher.TrashRangeWeapon(this);
    }
    #endregion
}
