/*
 * Casts a global heal: Run builds a HEAL effect from param0 and param1 with a fixed 7 s duration
 * and runs it through a pooled ability, skipping the cast when the pool returns null.
 */
using UnityEngine;

public class MagicHealAngel : MonoBehaviour, IMagicCaller
{
    private int _healF;
    private int _healJ;

    public void InitInfo()
    {

    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        _healF = param0;
        _healJ = param1;

        BTAbility ability = BTGameController.Instance.ReuseAbility();
         if (ability != null)
         {
            ability.Reset_Ability(BTGameController.Instance, attacker, BTGameController.Instance.GetAbilityId(), 
                                    new BTEffectData(Defs.TYPE_EFFECT.HEAL, _healF, _healJ, 7.0f));
            ability.RunAbility_Global();
         }
    }
}
