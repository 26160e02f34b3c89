/*
 * Casts a global magic shield: param0 is in tenths of a second, so 50 gives a 5 s SHIELD_MAGIC
 * effect run through a pooled ability, and a null ability skips the cast.
 */
using UnityEngine;

public class MagicShieldMagic : MonoBehaviour, IMagicCaller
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
                                    new BTEffectData(Defs.TYPE_EFFECT.SHIELD_MAGIC, 0, 0, duration));
            ability.RunAbility_Global();
         }
    }
}
