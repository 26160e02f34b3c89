/*
 * Casts a global freeze: Run turns param0 from tenths of a second into a duration (25 gives 2.5 s)
 * and runs a pooled FREEZE ability globally, skipping the cast if the pool gives null.
 */
using UnityEngine;

public class MagicFreeze : MonoBehaviour, IMagicCaller
{
    public void InitInfo()
    {

    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        float duration = param0 * 0.1f;

        BTAbility ability = BTGameController.Instance.ReuseAbility();
         if (ability != null)
         {
            ability.Reset_Ability(BTGameController.Instance, attacker, BTGameController.Instance.GetAbilityId(), 
                                    new BTEffectData(Defs.TYPE_EFFECT.FREEZE, 0, 0, duration));
            ability.RunAbility_Global();
         }
    }
}
