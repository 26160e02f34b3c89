/*
 * Spawns param1 minions of type param0 for the caster's side. Each gets a fresh id, the rank from
 * BTDataManager's entry for that type, and a reinforce level chosen by game mode.
 */
using UnityEngine;

public class MagicSpawnArmor : MonoBehaviour, IMagicCaller
{
    public void InitInfo()
    {
        
    }

    public void Run(BTBaseActor attacker, int param0, int param1, int param2)
    {
        int spawnMob = param0;
        int spawnNum = param1;
     
        // The local floor serves mode NONE and unlisted modes. PvP uses the caster side's own
        // average plus one, unlike the arrow and fireball spells, which use the opposing side.
        int reinforce = BTLocalUser.Instance.GetCurrentFloor();
        TYPE_INGAME curScene = BTGameController.Instance.GetTypeIngame();
        switch (curScene)
        {
            case TYPE_INGAME.NONE:
                break;

            case TYPE_INGAME.DUNGEON:
                reinforce = BTGameController.Instance.GetDungeonProperReinforce();
                break;
            
            case TYPE_INGAME.PVP:
            {
                if (attacker.GetAllyIndex() == Defs.BTALLY_TYPE.ALLIANCE)
                {
                    int reinforceForPush = BTGameController.Instance.m_myDeckC.GetAverageMinionReinforce();
                    reinforce = reinforceForPush + 1;
                }
                else
                {
                    int reinforceForCounter = BTGameController.Instance.m_pvpC.GetCurrentEnemyAverageReinforce();
                    reinforce = reinforceForCounter + 1;
                }
                break;
            }
            default:
                break;
        }

        BT_DB.MinionParam minionData = BTDataManager.Instance.GetMinionInfo(spawnMob);

        // A zero or negative param1 spawns nothing.
        for (int i = 0; i < spawnNum; ++i)
        {
            uint id = BTGameController.Instance.GetSeqIdForEnemy();
            while (!BTGameController.Instance.m_myDeckC.CheckNewID(id))
            {
                id = BTGameController.Instance.GetSeqIdForEnemy();
            }
            BTMinionData miniondata = new BTMinionData(id, spawnMob, minionData.Rank, reinforce);
            BTGameController.Instance.SpawnMinion(attacker.GetAllyIndex(), miniondata);
        }
    }
}
