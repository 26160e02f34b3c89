/*
 * Bolt that adds a poison ability on top of the normal direct hit, but only when the target is a
 * BTMinion.
 */
using UnityEngine;

public class BTBoltPoison : BTBolt
{
    #region Unity methods
    #endregion

    #region Public methods
    public override void ApplyAttack()
    {
        // Direct damage is applied before the poison, and is applied even when the poison step is
        // skipped.
        base.ApplyAttack();

        if (m_gc != null && m_target != null)
        {
            var boss = m_target as BTMinion;
            if (boss != null)
            {
                var ability = m_gc.ReuseAbility();
                if (ability != null)
                {
                    BTDouble dAtk = new BTDouble(m_value.m_atkF, m_value.m_atkJ);
                    // Poison strength is the attack scaled by Multiple(100) and ShiftUnitDown(1),
                    // then split into integer and fraction parts for BTEffectData.
                    dAtk.Multiple(100);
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

    #region Private methods
    #endregion
}
