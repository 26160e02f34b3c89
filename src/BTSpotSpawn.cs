/*
 * Spawns one extra minion of index minionIndex on the attacker's side each time it is reset, then
 * recycles itself after one second. InitInfo asks the controller to pool that servant type.
 * ApplyAttack chooses a reinforce level from the current game mode and finds an id the player's
 * deck accepts as new. It then builds the minion data with the rank from the data manager and
 * marks the spawned unit with MakeNecromensorUnit.
 */
using UnityEngine;
using BT_DB;

public class BTSpotSpawn : BTWeapon
{
	/// <summary>
	/// This servant type is pooled in InitInfo and also spawned in ApplyAttack, so editing this one
	/// field changes both.
	/// </summary>
	int				minionIndex = 16;
	
	public BTSpotSpawn()
	{
	}
	
	public override void	InitInfo(int index, IWeapon trasher)
	{
		base.InitInfo( index, trasher );

		BTGameController.Instance.AddServantToPool( minionIndex );
	}
	
	override public void		ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		base.ResetInfo( target, attacker, posStart );
		
		SetBulletPos( posStart );
		
		ApplyAttack();
		
		DestroyDropedArrow();
	}
	
	override public void	ApplyAttack()
	{
		BT_DB.MinionParam	tMinionInfo = BTDataManager.Instance.GetMinionInfo( minionIndex );
		
		// The current floor is the fallback level, kept for NONE and for any mode other than
		// dungeon and PVP.
		int					reinforce = BTLocalUser.Instance.GetCurrentFloor();

		TYPE_INGAME			tType = BTGameController.Instance.GetTypeIngame();
		if ( tType == TYPE_INGAME.NONE )
		{
			
		}
		else if ( tType == TYPE_INGAME.DUNGEON )
		{
			reinforce = BTGameController.Instance.GetDungeonProperReinforce();
		}
		else if ( tType == TYPE_INGAME.PVP )
		{
			// In PVP the level is one above that side's average, so an alliance deck averaging 5
			// spawns at 6.
			if ( m_attacker.GetAllyIndex() == Defs.BTALLY_TYPE.ALLIANCE )
			{
				int		avrgReinforce = BTGameController.Instance.m_myDeckC.GetAverageMinionReinforce();
				
				reinforce = avrgReinforce+1;
			}
			else
			{
				int		avrgReinforce = BTGameController.Instance.m_pvpC.GetCurrentEnemyAverageReinforce();
				
				reinforce = avrgReinforce+1;
			}
		}
		else
		{
		}

		uint			iId = BTGameController.Instance.GetSeqIdForEnemy();
		// Sequential ids are drawn until CheckNewID accepts one, and the loop has no cap.
		while ( !BTGameController.Instance.m_myDeckC.CheckNewID( iId ) )
			iId = BTGameController.Instance.GetSeqIdForEnemy();
		
		BTMinionData		minionData = new BTMinionData( iId, minionIndex, tMinionInfo.Rank, reinforce, 0, false );
		
		BTMinion			tMinion = BTGameController.Instance.SpawnMinion( m_attacker.GetAllyIndex(), minionData, false, 0, m_attacker, true );
		
		tMinion.MakeNecromensorUnit();
		
	}
	
	void		DestroyDropedArrow()
	{
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1f, false, null );
		
	}
	
	protected void		DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );
	}
	
}
