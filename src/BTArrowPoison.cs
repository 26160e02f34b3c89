/*
 * On impact, clears the sprite and schedules DestroyDropedArrow2 after one second; when the target
 * is a BTMinion, it also starts a poison ability on it.
 */
using UnityEngine;

public class BTArrowPoison : BTArrow
{
    #region Unity methods

    protected override void ToExplosion()
    {
        m_renderer.sprite = null;
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f);

        if (m_gc != null && m_target != null)
        {
            var boss = m_target as BTMinion;
            if (boss != null)
            {
                var ability = m_gc.ReuseAbility();
                if (ability != null)
                {
                    // Poison strength is the arrow's attack scaled by Multiple(500) and then
                    // ShiftUnitDown(1), five times the multiplier BTBoltPoison uses, and is passed
                    // on as integer and fraction parts.
                    BTDouble dAtk = new BTDouble(m_value.m_atkF, m_value.m_atkJ);
                    dAtk.Multiple(500);
                    dAtk.ShiftUnitDown(1);

                    int integ, frac;
                    dAtk.GetIntNum_jiSu(out integ, out frac);
                    ability.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.POISON, integ, frac, 2f));
 
                    ability.RunAbility_Direct(boss);
                }
            }
        }
    }



    #endregion
}
