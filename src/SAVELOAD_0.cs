/*
 * Saves and restores the player's game state as an encrypted FlatBuffers file in Unity's
 * persistent data folder. SaveUserData reads state from BTGameController's sub-controllers and
 * from BTLocalUser. It builds the buffer bottom-up: vectors, strings and sub-tables first, then
 * the root Save table. It encrypts the result through SF, writes it to the main file, and can also
 * return it as Base64. OverWriteUserData stores such a Base64 payload in a separate temporary
 * file. LoadUserData and LoadTmpUserData read one of the two files back, decrypt it, check the
 * buffer identifier and push each section into BTLocalUser's loaded-data setters.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using FlatBuffers;
using FB_BT_SAVE;

public class SAVELOAD_0
{
	/// <summary>
	/// Written into the root table's version field on every save.
	/// </summary>
	public const int		VERSION_SAVEFILE	=	0;
	/// <summary>
	/// Stored as the last field of the root table; the loaders read this field back into a local
	/// variable.
	/// </summary>
	private const int		SIGNATURE			=	770414;

	/// <summary>
	/// {0} takes a slot number; every call in this class passes 0, so the main file is "im_0.dat".
	/// </summary>
	private const string	FILENAME_FORMAT_SAVE		=	"im_{0}.dat";
	/// <summary>
	/// Same slot scheme for the temporary file: OverWriteUserData writes "imtmp_0.dat" and
	/// LoadTmpUserData reads it.
	/// </summary>
	private const string	FILENAME_FORMAT_SAVE_TMP	=	"imtmp_{0}.dat";

	/// <summary>
	/// Returns true when BTGameController is not yet initialized, so a true result means the caller
	/// must not save. It tests initialization, not null references.
	/// </summary>
	static private bool	CheckNullError()
	{
		bool bInited = BTGameController.Instance.IsInited();
		if(bInited) return false;

		return true;
	}

	/// <summary>
	/// Looks for the main save file, slot 0, under Application.persistentDataPath.
	/// </summary>
	static public bool IsExistFile()
	{
		string fileName = string.Format(FILENAME_FORMAT_SAVE, 0);
		return System.IO.File.Exists(Application.persistentDataPath + "/" + fileName);
	}

	/// <summary>
	/// Looks for the temporary file that OverWriteUserData writes.
	/// </summary>
	static public bool IsExistTmpFile()
	{
		string fileName = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
		return System.IO.File.Exists(Application.persistentDataPath + "/" + fileName);
	}

	/// <summary>
	/// Serializes the whole game state into one buffer, encrypts it and writes it to the main file.
	/// isSuccess is false if the controller is not initialized (returns an empty string) or if
	/// encryption or writing throws (returns null). On success it returns the Base64 of the
	/// encrypted bytes only when isReturnString is true; otherwise it returns null. Exceptions
	/// raised while gathering state, before the try block, propagate to the caller.
	/// </summary>
	static public string SaveUserData(out bool isSuccess, bool isReturnString=false)
	{
		if(CheckNullError())
		{
			isSuccess = false;
			return string.Empty;
		}

		// The initial size of 1 only seeds the buffer; the builder grows as data is added.
		// FlatBuffers builds back to front, so every vector, string and sub-table must be finished
		// before the Start call of the table that refers to it. No two Start calls may be open at
		// once.
		FlatBufferBuilder builder = new FlatBufferBuilder(1);

		//
		// 1. marge Magic
		List<BTMagicData> datas = BTGameController.Instance.m_magicC.GetAllMagicDatas();

		// Each Create call inside the open vector writes its element in place, so the returned
		// offsets are not kept. The loop runs backward because FlatBuffers prepends elements: a
		// list [A,B,C] pushed as C,B,A reads back as A,B,C.
		FBMagic.StartMagicListVector(builder, datas.Count);
		for(int i = datas.Count - 1; i >= 0; --i)
		{
			BTMagicData data = datas[i];

			int	degreeTime = BTGameController.Instance.m_magicC.GetDegreeTime(data._index);
			// A negative degree time is saved as 0; for example, -5 becomes 0.
			FBMagicInfo.CreateFBMagicInfo(builder, data._index, data._isOpened, data._deckNum, data._level, Mathf.Max(degreeTime, 0) );
		}
		VectorOffset offsetMagicInfo = builder.EndVector();

		int unlockIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex();
		FBMagic.StartFBMagic(builder);

		FBMagic.AddMagicList(builder, offsetMagicInfo);
		FBMagic.AddUnlockMagicIndex(builder, unlockIndex);

		var magic = FBMagic.EndFBMagic(builder);

		//
		// 2. marge Dungeon
		List<BTDungeonData> dungeonDatas = BTGameController.Instance.m_dungeonC.GetDungeonDatas();


		FBMagic.StartMagicListVector(builder, dungeonDatas.Count);
		// Walks from last to first so the saved dungeon vector keeps the controller's list order.
		for(int i = dungeonDatas.Count - 1; i >= 0; --i)
		{
			BTDungeonData data = dungeonDatas[i];

			bool isDoing		= BTGameController.Instance.m_dungeonC.IsOpenDungeon(data._index);
			double endTime		= BTGameController.Instance.m_dungeonC.GetDungeonEndTime(data._index);

			// Difficulty is capped at 5 and progress at 9 before writing; for example, difficulty
			// 7 is saved as 5 and progress 12 as 9.
			if(data._difficulty >= 6)	data._difficulty = 5;
			if(data._progress >= 10)	data._progress = 9;
			FBDungeonInfo.CreateFBDungeonInfo(builder, isDoing, endTime, data._difficulty, data._progress );
		}
		VectorOffset offsetDungeonInfo = builder.EndVector();

		bool isDoingSearch = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon();
		double endTimeSearch = BTGameController.Instance.m_dungeonC.GetSearchEndTime();

		FBDungeon.StartFBDungeon(builder);
		FBDungeon.AddDungeonList(builder, offsetDungeonInfo);

		// The time-info struct is written while the FBDungeon table is open, directly before the
		// field that refers to it, which is how struct fields are added to a table.
		var  offsetDungeonTimeInfo = FBDungeonTimeInfo.CreateFBDungeonTimeInfo(builder, isDoingSearch, endTimeSearch);
		FBDungeon.AddLastSearch(builder, offsetDungeonTimeInfo);

		var dungeon = FBDungeon.EndFBDungeon(builder);

		//
		// 3. marge Token
		var offsetGold		= builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData() );
		var offsetMedal		= builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MEDAL).GetData() );
		var offsetDia		= builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData() );
		var offsetHighMedal	= builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetData() );
		var offsetTrophy	= builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.TROPHY).GetData() );

		// Material amounts are stored as strings, like the other currencies, taken from each
		// token's GetData.
		var offsetMaterial0 = builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_0).GetData() );
		var offsetMaterial1 = builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_1).GetData() );
		var offsetMaterial2 = builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_2).GetData() );
		var offsetMaterial3 = builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_3).GetData() );
		var offsetMaterial4 = builder.CreateString( BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_4).GetData() );

		// All token strings above are created before this Start call, because the builder cannot
		// write a string while a table is open.
		FBTokens.StartFBTokens(builder);
		FBTokens.AddGold(builder, offsetGold);
		FBTokens.AddMedal(builder, offsetMedal);
		FBTokens.AddDia(builder, offsetDia);
		FBTokens.AddHighMedal(builder, offsetHighMedal);
		FBTokens.AddTrophy(builder, offsetTrophy);
		double endTime2		= BTGameController.Instance.m_dungeonC.GetTicketEndTime();
		// Each ticket pairs a count from GetInt1000ForSecure with an end time from the controller
		// that owns it: dungeon, deck shop, then relic shop.
		var ticketDungeon	= FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure(), endTime2);
		FBTokens.AddTicketDungeon(builder, ticketDungeon);
		double endTime3		= BTGameController.Instance.m_myDeckC.GetShopEndTime();
		var ticketMinion	= FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.MINION_TICKET).GetInt1000ForSecure(), endTime3);
		FBTokens.AddTicketMinion(builder, ticketMinion);
		double endTime4		= BTGameController.Instance.m_relicC.GetShopEndTime();
		var ticketRelic		= FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.RELIC_TICKET).GetInt1000ForSecure(), endTime4);
		FBTokens.AddTicketRelic(builder, ticketRelic);
		// The PVP ticket gets the fixed end time 1234 instead of a controller value.
		var ticketPVP		= FBTicket.CreateFBTicket(builder, BTLocalUser.Instance.GetToken(TOKEN.PVP_TICKET).GetInt1000ForSecure(), 1234);
		FBTokens.AddTicketPVP(builder, ticketPVP);
		FBTokens.AddMaterial0(builder, offsetMaterial0);
		FBTokens.AddMaterial1(builder, offsetMaterial1);
		FBTokens.AddMaterial2(builder, offsetMaterial2);
		FBTokens.AddMaterial3(builder, offsetMaterial3);
		FBTokens.AddMaterial4(builder, offsetMaterial4);
		var tokens = FBTokens.EndFBTokens(builder);


		//
		// 4. marge Quest
		int questNum = BTGameController.Instance.m_questC.GetQuestNum();
		FBQuest.StartQuestListVector(builder, questNum);
		// Quests are fetched by index from last to first, so the vector reads back in index order.
		for(int i = questNum - 1; i >= 0; --i)
		{
			QuestData questData = BTGameController.Instance.m_questC.GetQuestData(i);
			bool isOpend = questData._isOpened;

			int	level	= questData._level.GetValue();

			bool isDoning;
			double startTime;

			// An auto quest always takes its running state from the quest controller. A manual
			// quest does so only when it is opened; an unopened manual quest is saved as closed,
			// not running, with start time 0.
			if(questData._isAuto)
			{
				BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoning, out startTime);
			}
			else
			{
				if(questData._isOpened)
				{
					BTGameController.Instance.m_questC.GetDoingInfo(i, out isDoning, out startTime);
				}
				else
				{
					isDoning = false;
					isOpend = false;
					startTime = 0d;
				}
			}
			

			FBQuestInfo.CreateFBQuestInfo(builder, isOpend, isDoning, level, startTime );
		}
		VectorOffset offsetQuestInfo2 = builder.EndVector();
		FBQuest.StartFBQuest(builder);
		FBQuest.AddQuestList(builder, offsetQuestInfo2);
		FBQuest.AddAutoIndex(builder, BTGameController.Instance.m_questC.GetAutoQuestNextIndex());
		// AutoTime records the current UTC Unix timestamp at the moment of saving. The loaders
		// pass it to SetLoadedQuestLastTime.
		FBQuest.AddAutoTime(builder, Formula.GetUnixTimeStampUTC());
		var quest = FBQuest.EndFBQuest(builder);

		//
		// 5. marge Minion
		List<BTItem> minionList = BTGameController.Instance.m_myDeckC.GetAllItemList();
		FBMinion.StartMinionListVector(builder, minionList.Count);
		// Unlike the other loops, this one walks forward, so the stored minion vector is reversed:
		// items [M1,M2,M3] read back as [M3,M2,M1]. An item that is not a BTMinionData becomes
		// null after the as cast, and the GetId call then throws.
		foreach(BTItem item in minionList)
		{
			BTMinionData minionData = item as BTMinionData;
			FBMinionInfo.CreateFBMinionInfo(builder, minionData.GetId(), minionData._index, minionData._rank, minionData._level, minionData._reinforce.GetValue(), minionData._isOnDeck);
		}
		VectorOffset offsetMinion = builder.EndVector();


		List<BTShopItem> listShopItem = BTGameController.Instance.m_myDeckC.GetShopList();
		FBMinion.StartShopListVector(builder, listShopItem.Count);
		// Shop entries go backward, keeping the shop list's order; the item type is stored as its
		// int value.
		for(int i = listShopItem.Count - 1; i >= 0; i--)
		{
			BTShopItem shopItem = listShopItem[i];
			FBShopInfo.CreateFBShopInfo(builder, shopItem._index, (int)(shopItem._type) );
		}
		VectorOffset offsetShopMinion = builder.EndVector();


		FBMinion.StartFBMinion(builder);
		FBMinion.AddMinionList(builder, offsetMinion);
		FBMinion.AddShopList(builder, offsetShopMinion);
		var minion = FBMinion.EndFBMinion(builder);

		//
		// 6. marge Relic
		List<BTItem> relicList = BTGameController.Instance.m_relicC.GetAllItemList();
		FBRelic.StartRelicListVector(builder, relicList.Count);
		// Also walks forward, so relics are stored in reverse list order. An item that is not a
		// BTRelicData fails the same way as in the minion loop.
		foreach(BTItem item in relicList)
		{
			BTRelicData relicData = item as BTRelicData;
			FBRelicInfo.CreateFBRelicInfo(builder, relicData.GetId(), relicData._index, relicData._rank, relicData._reinforce.GetValue(), relicData._isOnDeck);
		}
		VectorOffset offsetRelic = builder.EndVector();


		List<BTShopItem> listShopItemR = BTGameController.Instance.m_relicC.GetShopList();
		FBRelic.StartShopListVector(builder, listShopItemR.Count);
		for(int i = listShopItemR.Count - 1; i >= 0; i--)
		{
			BTShopItem shopItem = listShopItemR[i];
			FBShopInfo.CreateFBShopInfo(builder, shopItem._index, (int)(shopItem._type) );
		}
		VectorOffset offsetShopRelic = builder.EndVector();

		// Each gear slot stores its status as an int plus the relic id, in slot order.
		var arrGear = BTLocalUser.Instance._gearRelics;
		FBRelic.StartEquipGearVector(builder, arrGear.Length);
		for(int i = arrGear.Length - 1; i >= 0; --i)
		{
			var v = arrGear[i];
			FBEquipGearInfo.CreateFBEquipGearInfo(builder, (int)v._statusGear, v._idRelic);
		}
		VectorOffset offsetEqupGear = builder.EndVector();

		FBRelic.StartFBRelic(builder);
		FBRelic.AddRelicList(builder, offsetRelic);
		FBRelic.AddShopList(builder, offsetShopRelic);
		FBRelic.AddEquipGear(builder, offsetEqupGear);
		var relic = FBRelic.EndFBRelic(builder);


		//
		// 7. marge User
		StringOffset id					= builder.CreateString(BTLocalUser.Instance.GetUserId());
		StringOffset userName			= builder.CreateString(BTLocalUser.Instance.GetUserName());
		StringOffset lastCoupon			= builder.CreateString(BTLocalUser.Instance.GetLastCoupon());
		int currentFloor				= BTLocalUser.Instance.GetCurrentFloor();
		int currentMaxFloor				= BTLocalUser.Instance.GetMaxThisTimeStage();
		int lev_inventory_minion		= BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION);
		int lev_inventory_relic			= BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC);
		int lev_deck_minion				= BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION);
		int archievement_totalMedal		= BTLocalUser.Instance.GetArchievement_totalMedal();
		int archievement_totalReinforce	= BTLocalUser.Instance.GetArchievement_totalReinforce();
		int archievement_totalRev		= BTLocalUser.Instance.GetArchievement_totalRev();
		int score_maxStage				= BTLocalUser.Instance.GetScore_maxStage();

		// Exactly 35 purchase counts are copied. A shorter array from GetNumBuyShopItems throws
		// IndexOutOfRangeException, and entries past 35 are dropped.
		BTSafeInt[] arrNumBuyShopItems	= BTLocalUser.Instance.GetNumBuyShopItems();
		int[] arrNumBuyShopItemsTemp	= new int[35];
		for(int i = 0; i < 35; i++)	arrNumBuyShopItemsTemp[i] = arrNumBuyShopItems[i].GetValue();
		// The whole int array is written as a vector in one call, before StartFBUser opens the
		// user table.
		VectorOffset offsetNumBuyShopItems = FBUser.CreateNumBuyShopItemVector(builder, arrNumBuyShopItemsTemp);

		FBUser.StartFBUser(builder);
		FBUser.AddId(builder, id);
		FBUser.AddName(builder, userName);
		FBUser.AddLastCoupon(builder, lastCoupon);
		FBUser.AddCurrentFloor(builder, currentFloor);
		FBUser.AddCurrentMaxFloor(builder, currentMaxFloor);
		FBUser.AddLevDeckMinion(builder, lev_deck_minion);
		FBUser.AddLevInvenMinion(builder, lev_inventory_minion);
		FBUser.AddLevInvenRelic(builder, lev_inventory_relic);
		FBUser.AddLevDungeonTicket(builder, 0);	//썼던 변수 안씀
		FBUser.AddArchievementTotalMedal(builder, archievement_totalMedal);
		FBUser.AddArchievementTotalReinforce(builder, archievement_totalReinforce);
		FBUser.AddArchievementTotalRev(builder, archievement_totalRev);
		FBUser.AddScoreMaxStage(builder, score_maxStage);

		// Shop upgrade end times for ids 121 and 122 are truncated to int. Id 123 keeps its double
		// value in TimeReserve1, which the loaders hand to SetLoadedShopGetGoldTime, while
		// GetGoldTime itself is written as 0.
		FBUser.AddSpeed2Time(builder,		(int)(BTGameController.Instance.m_shopC.GetUpgradeEndTime(121)) );
		FBUser.AddPowerup10Time(builder,	(int)(BTGameController.Instance.m_shopC.GetUpgradeEndTime(122)) );
		FBUser.AddGetGoldTime(builder,		0 );

		FBUser.AddNumBuyShopItem(builder, offsetNumBuyShopItems);
		double timeTmp = BTGameController.Instance.m_boxC.GetRewardAttendTime();
		FBUser.AddTimeAttedReward(builder, timeTmp);
		FBUser.AddTimeReserve1(builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime(123) );

		// Time reserve slots 2 to 10 are written as 0.
		FBUser.AddTimeReserve2(builder, 0);
		FBUser.AddTimeReserve3(builder, 0);
		FBUser.AddTimeReserve4(builder, 0);
		FBUser.AddTimeReserve5(builder, 0);
		FBUser.AddTimeReserve6(builder, 0);
		FBUser.AddTimeReserve7(builder, 0);
		FBUser.AddTimeReserve8(builder, 0);
		FBUser.AddTimeReserve9(builder, 0);
		FBUser.AddTimeReserve10(builder, 0);

		// Reserve slots 0 to 3 hold the rebirth total, the last opened dungeon number, the rebirth
		// stage level and the quest buff level. The loaders read them back from the same slots;
		// slots 4 to 10 are 0.
		FBUser.AddReserve0(builder, BTLocalUser.Instance.GetArchievement_totalRebirth());
		FBUser.AddReserve1(builder, BTLocalUser.Instance.GetLastOpenDungeonNum());
		FBUser.AddReserve2(builder, BTLocalUser.Instance.GetLevel_RebirthStage50());
		FBUser.AddReserve3(builder, BTLocalUser.Instance.GetLevel_QuestBuff());
		FBUser.AddReserve4(builder, 0);
		FBUser.AddReserve5(builder, 0);
		FBUser.AddReserve6(builder, 0);
		FBUser.AddReserve7(builder, 0);
		FBUser.AddReserve8(builder, 0);
		FBUser.AddReserve9(builder, 0);
		FBUser.AddReserve10(builder, 0);
		var user = FBUser.EndFBUser(builder);


		//
		// 튜토리얼 진행도
		bool[] tutorialList = new bool[22];
		// Fills flags by casting each enum value to an array index, stepping the enum up to 21.
		// Any index below FIRST_GAME_START's value stays false.
		for(TUTORIAL_INDEX it= TUTORIAL_INDEX.FIRST_GAME_START; (int)it < tutorialList.Length; ++it)
		{
			tutorialList[(int)it] = BTLocalUser.Instance.GetTutorialDone(it);
		}
		// The whole bool array becomes one vector before the root table is opened.
		var tutorial = Save.CreateTutoialVector(builder, tutorialList);

		//
		// 마지막 Save
		Save.StartSave(builder);
		// The root table links every finished section offset; all of them were completed above, so
		// no other table is open here.
		Save.AddVersion(builder, VERSION_SAVEFILE);
		Save.AddToken(builder, tokens);
		Save.AddQuest(builder, quest);
		Save.AddMinion(builder, minion);
		Save.AddRelic(builder, relic);
		Save.AddUser(builder, user);
		Save.AddMagic(builder, magic);
		Save.AddDungeon(builder, dungeon);
		Save.AddDungeon(builder, dungeon);
		Save.AddTutoial(builder, tutorial);
		Save.AddSignature(builder, SIGNATURE);
		var save = Save.EndSave(builder);

		// Writes the root offset and the schema's file identifier, which both loaders check with
		// SaveBufferHasIdentifier.
		Save.FinishSaveBuffer(builder, save);

		string fileName = string.Format(FILENAME_FORMAT_SAVE, 0);

		// The builder fills its array from the end, so the finished bytes start at
		// DataBuffer.Position and span builder.Offset bytes. The stream covers only that region.
		using(MemoryStream memoryStrm = new MemoryStream( builder.DataBuffer.Data, builder.DataBuffer.Position, builder.Offset ))
		{
			try
			{
				// Encrypts the serialized bytes and replaces any existing main file with the
				// result.
				byte[] bytes = SF.EncryptByte(memoryStrm.ToArray());
				File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bytes );

				// The returned string is the Base64 of the encrypted bytes, the form that
				// OverWriteUserData accepts.
				if(isReturnString)
				{
					isSuccess = true;
					return Convert.ToBase64String(bytes);
				}
			}
			catch
			{
				// Any exception from encryption or writing is swallowed and reported as isSuccess
				// false with a null result.
				isSuccess = false;
				return null;
			}
		}

		// Reached when saving succeeded without a requested string.
		isSuccess = true;
		return null;
	}

	/// <summary>
	/// Decodes Base64 and writes the raw bytes to the temporary file, leaving the main file
	/// untouched. The bytes are expected to be encrypted output of SaveUserData so that
	/// LoadTmpUserData can read them. Invalid Base64 throws FormatException before anything is
	/// written.
	/// </summary>
	static public void OverWriteUserData(string encryptedBase64String)
	{
		byte[] bytes = Convert.FromBase64String(encryptedBase64String);
		string fileName = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
		File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bytes );
	}

	/// <summary>
	/// Returns false only when the main file is missing. Decryption or identifier failures throw
	/// instead. Sections load in this order: tokens, dungeon, quest, minion, relic, user, magic,
	/// tutorial. Each section clears its loaded list before adding, so repeated loads do not
	/// accumulate entries.
	/// </summary>
	static public bool LoadUserData()
	{
		string fileName = string.Format(FILENAME_FORMAT_SAVE, 0);
		if(!System.IO.File.Exists(Application.persistentDataPath + "/" + fileName)) return false;

		byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);

		// SF.DecryptByte must reverse the SF.EncryptByte call used when saving.
		ByteBuffer bb = new ByteBuffer(SF.DecryptByte(bytes));

		// The identifier check comes before any BTLocalUser call, so a bad file throws without
		// changing loaded state.
		if(!Save.SaveBufferHasIdentifier(bb))
		{
			throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");
		}

		BTLocalUser.Instance.ClearLoadUserInfoLists();

		var save = Save.GetRootAsSave(bb);

		var token = new FBTokens();
		save.GetToken(token);
		// Currency strings from the file are wrapped in BTDouble. Tickets restore only their
		// counts here, and their end times follow below.
		BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(token.Gold) );
		BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(token.Medal) );
		BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(token.Dia) );
		BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(token.HighMedal) );
		BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(token.Trophy) );
		BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(token.TicketDungeon.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(token.TicketMinion.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(token.TicketRelic.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(token.TicketPVP.Num) );

		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(token.Material0) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(token.Material1) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(token.Material2) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(token.Material3) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(token.Material4) );

		// Restores each ticket's end time, which was saved from the dungeon, deck shop and relic
		// shop controllers; PVP gets the fixed value written at save time.
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, token.TicketDungeon.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, token.TicketMinion.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, token.TicketRelic.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, token.TicketPVP.Time); 
	

		//
		// load dungeon
		var dungeon = new FBDungeon();
		save.GetDungeon(dungeon);

		BTLocalUser.Instance.ClearLoadedDungeonInfo();
		int dungeonNum = dungeon.DungeonListLength;

		for(int i = 0; i < dungeonNum; i++)
		{
			FBDungeonInfo info = dungeon.GetDungeonList(i);
			BTDungeonInfo dungeonInfo = new BTDungeonInfo(info.IsDoing, info.Time, info.Difficulty, info.Progress);
			BTLocalUser.Instance.AddLoadedDungeonInfo(dungeonInfo);
		}

		FBDungeonTimeInfo lastSearch = dungeon.LastSearch;
		// A search end time is kept only while a search was running; otherwise 0 is passed.
		if(lastSearch.IsDoing)
		{
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo(lastSearch.Time);
		}
		else
		{
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
		}

		//
		// load quest
		var quest = new FBQuest();
		save.GetQuest(quest);
		// Quest entries are passed through as raw FBQuestInfo in saved order, which is quest index
		// order.
		BTLocalUser.Instance.SetLoadedQuestNextAutoIndex(quest.AutoIndex);
		BTLocalUser.Instance.SetLoadedQuestLastTime(quest.AutoTime);
		BTLocalUser.Instance.ClearLoadedQuestInfo();
		int questNum = quest.QuestListLength;

		for(int i = 0; i < questNum; i++)
		{
			FBQuestInfo info = quest.GetQuestList(i);
			BTLocalUser.Instance.AddLoadedQuestInfo(info);
		}

		//
		// load minion
		var minion = new FBMinion();
		save.GetMinion(minion);
		BTLocalUser.Instance.ClearLoadedMinionData();
		int minionNum = minion.MinionListLength;

		for(int i = 0; i < minionNum; i++)
		{
			FBMinionInfo info = minion.GetMinionList(i);
			// The file's fields map onto the BTMinionData constructor in this argument order; the
			// vector order is the reverse of the order saved.
			BTMinionData minionData = new BTMinionData(info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);
			BTLocalUser.Instance.AddLoadedMinionData(minionData);
		}

		BTLocalUser.Instance.ClearLoadedShopMinionData();
		int shopMinionNum = minion.ShopListLength;

		for(int i = 0; i < shopMinionNum; i++)
		{
			FBShopInfo info = minion.GetShopList(i);
			BTShopItem shopItem = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
			BTLocalUser.Instance.AddLoadedShopMinionData(shopItem);
		}


		//
		// load relic
		var relic = new FBRelic();
		save.GetRelic(relic);
		BTLocalUser.Instance.ClearLoadedRelicData();
		int relicNum = relic.RelicListLength;

		for(int i = 0; i < relicNum; i++)
		{
			FBRelicInfo info = relic.GetRelicList(i);
			BTLocalUser.Instance.AddLoadedRelicData(info);
		}

		BTLocalUser.Instance.ClearLoadedShopRelicData();
		int shopRelicNum = relic.ShopListLength;

		for(int i = 0; i < shopRelicNum; i++)
		{
			FBShopInfo info = relic.GetShopList(i);
			BTShopItem shopItem = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
			BTLocalUser.Instance.AddLoadedShopRelicData(shopItem);
		}
		
		// All 10 gear slots are first reset to LOCKED with relic 0. Saved entries then overwrite
		// from slot 0 upward, so with 3 saved entries, slots 3 to 9 stay locked.
		for(int i = 0; i < 10; i++)
		{
			BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
		}

		for(int i = 0; i < relic.EquipGearLength; i++)
		{
			FBEquipGearInfo info = relic.GetEquipGear(i);
			BTLocalUser.Instance.AssignGearRelic(i, info);
		}

		//
		// load user
		var user = new FBUser();
		save.GetUser(user);
		BTLocalUser.Instance.SetUserId(user.Id);
		BTLocalUser.Instance.SetName(user.Name);
		BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);
		BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
		BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);
		BTLocalUser.Instance.SetArchievement_totalMedal( user.ArchievementTotalMedal );
		BTLocalUser.Instance.SetArchievement_totalReinforce( user.ArchievementTotalReinforce );
		BTLocalUser.Instance.SetArchievement_totalRev( user.ArchievementTotalRev );
		BTLocalUser.Instance.SetScore_maxStage( user.ScoreMaxStage );

		BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
		BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);
		BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);

			
		BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
		BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);
		BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
		BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);

		// TimeReserve1 carries the upgrade 123 end time written at save and is restored as the
		// shop get-gold time.
		BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);

		// Restores as many purchase counts as the vector holds, which is 35 for files from
		// SaveUserData.
		for(int i = 0; i < user.NumBuyShopItemLength; ++i)
		{
			BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
		}

		var magic = new FBMagic();
		save.GetMagic(magic);
		BTLocalUser.Instance.ClearLoadedMagicData();

		int magicNum = magic.MagicListLength;
		for(int i = 0; i < magicNum; i++)
		{
			FBMagicInfo info = magic.GetMagicList(i);
			// The constructor takes (index, opened, level, deck number, time), while the save
			// writes deck number before level. Each value is read by name, so the order difference
			// does not matter here.
			BTMagicData md = new BTMagicData(info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);
			BTLocalUser.Instance.AddLoadedMagicData(md);
		}

		BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

		//
		// tutorial
		for(int i = 0; i < save.TutoialLength; i++)
		{
			// Each stored flag's position is cast back to TUTORIAL_INDEX, matching the array index
			// used when saving.
			BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
		}

		int  signature = save.Signature;

		return true;
	}

	/// <summary>
	/// Runs the same steps as LoadUserData, but reads the temporary file that OverWriteUserData
	/// writes. It returns false when that file is missing and throws on a bad identifier. The
	/// temporary file is neither deleted nor copied to the main file, and state lands in
	/// BTLocalUser exactly as a normal load would.
	/// </summary>
	static public bool LoadTmpUserData()
	{
		string fileName = string.Format(FILENAME_FORMAT_SAVE_TMP, 0);
		if(!System.IO.File.Exists(Application.persistentDataPath + "/" + fileName)) return false;

		byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);

		// Expects bytes produced by SF.EncryptByte, the form that OverWriteUserData stores after
		// Base64 decoding.
		ByteBuffer bb = new ByteBuffer(SF.DecryptByte(bytes));

		if(!Save.SaveBufferHasIdentifier(bb))
		{
			throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");
		}

		// Clearing happens only after the identifier check passes, so a rejected temporary file
		// leaves the current state intact.
		BTLocalUser.Instance.ClearLoadUserInfoLists();

		var save = Save.GetRootAsSave(bb);

		var token = new FBTokens();
		save.GetToken(token);
		BTLocalUser.Instance.AssignToken(TOKEN.GOLD, new BTDouble(token.Gold) );
		BTLocalUser.Instance.AssignToken(TOKEN.MEDAL, new BTDouble(token.Medal) );
		BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(token.Dia) );
		BTLocalUser.Instance.AssignToken(TOKEN.HONOR, new BTDouble(token.HighMedal) );
		BTLocalUser.Instance.AssignToken(TOKEN.TROPHY, new BTDouble(token.Trophy) );
		BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(token.TicketDungeon.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.MINION_TICKET, new BTDouble(token.TicketMinion.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(token.TicketRelic.Num) );
		BTLocalUser.Instance.AssignToken(TOKEN.PVP_TICKET, new BTDouble(token.TicketPVP.Num) );

		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_0, new BTDouble(token.Material0) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_1, new BTDouble(token.Material1) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_2, new BTDouble(token.Material2) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_3, new BTDouble(token.Material3) );
		BTLocalUser.Instance.AssignToken(TOKEN.MATERIAL_4, new BTDouble(token.Material4) );

		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, token.TicketDungeon.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.MINION_TICKET, token.TicketMinion.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.RELIC_TICKET, token.TicketRelic.Time); 
		BTLocalUser.Instance.SetLoadedTicketEndTime(TOKEN.PVP_TICKET, token.TicketPVP.Time); 
	

		//
		// load dungeon
		var dungeon = new FBDungeon();
		save.GetDungeon(dungeon);

		BTLocalUser.Instance.ClearLoadedDungeonInfo();
		int dungeonNum = dungeon.DungeonListLength;

		for(int i = 0; i < dungeonNum; i++)
		{
			FBDungeonInfo info = dungeon.GetDungeonList(i);
			BTDungeonInfo dungeonInfo = new BTDungeonInfo(info.IsDoing, info.Time, info.Difficulty, info.Progress);
			BTLocalUser.Instance.AddLoadedDungeonInfo(dungeonInfo);
		}

		FBDungeonTimeInfo lastSearch = dungeon.LastSearch;
		// Same rule as the main load: a search end time is restored only while a search was
		// running.
		if(lastSearch.IsDoing)
		{
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo(lastSearch.Time);
		}
		else
		{
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo(0);
		}

		//
		// load quest
		var quest = new FBQuest();
		save.GetQuest(quest);
		BTLocalUser.Instance.SetLoadedQuestNextAutoIndex(quest.AutoIndex);
		BTLocalUser.Instance.SetLoadedQuestLastTime(quest.AutoTime);
		BTLocalUser.Instance.ClearLoadedQuestInfo();
		int questNum = quest.QuestListLength;

		for(int i = 0; i < questNum; i++)
		{
			FBQuestInfo info = quest.GetQuestList(i);
			BTLocalUser.Instance.AddLoadedQuestInfo(info);
		}

		//
		// load minion
		var minion = new FBMinion();
		save.GetMinion(minion);
		BTLocalUser.Instance.ClearLoadedMinionData();
		int minionNum = minion.MinionListLength;

		for(int i = 0; i < minionNum; i++)
		{
			FBMinionInfo info = minion.GetMinionList(i);
			BTMinionData minionData = new BTMinionData(info.Id, info.Index, info.Rank, info.Lev, info.Reinforce, info.IsOnDeck);
			BTLocalUser.Instance.AddLoadedMinionData(minionData);
		}

		BTLocalUser.Instance.ClearLoadedShopMinionData();
		int shopMinionNum = minion.ShopListLength;

		for(int i = 0; i < shopMinionNum; i++)
		{
			FBShopInfo info = minion.GetShopList(i);
			BTShopItem shopItem = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
			BTLocalUser.Instance.AddLoadedShopMinionData(shopItem);
		}


		//
		// load relic
		var relic = new FBRelic();
		save.GetRelic(relic);
		BTLocalUser.Instance.ClearLoadedRelicData();
		int relicNum = relic.RelicListLength;

		for(int i = 0; i < relicNum; i++)
		{
			FBRelicInfo info = relic.GetRelicList(i);
			BTLocalUser.Instance.AddLoadedRelicData(info);
		}

		BTLocalUser.Instance.ClearLoadedShopRelicData();
		int shopRelicNum = relic.ShopListLength;

		for(int i = 0; i < shopRelicNum; i++)
		{
			FBShopInfo info = relic.GetShopList(i);
			BTShopItem shopItem = new BTShopItem(info.Index, (TYPE_SHOP_ITEM)info.Type);
			BTLocalUser.Instance.AddLoadedShopRelicData(shopItem);
		}
		
		// Resets all 10 gear slots before applying saved entries, so slots with no saved entry
		// remain LOCKED.
		for(int i = 0; i < 10; i++)
		{
			BTLocalUser.Instance.AssignGearRelic(i, STATUS_GEAR.LOCKED, 0);
		}

		for(int i = 0; i < relic.EquipGearLength; i++)
		{
			FBEquipGearInfo info = relic.GetEquipGear(i);
			BTLocalUser.Instance.AssignGearRelic(i, info);
		}

		//
		// load user
		var user = new FBUser();
		save.GetUser(user);
		BTLocalUser.Instance.SetUserId(user.Id);
		BTLocalUser.Instance.SetName(user.Name);
		BTLocalUser.Instance.SetLastCoupon(user.LastCoupon);
		BTLocalUser.Instance.SetCurrentFloor(user.CurrentFloor);
		BTLocalUser.Instance.SetMaxThisTimeStage(user.CurrentMaxFloor);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, user.LevDeckMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, user.LevInvenMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, user.LevInvenRelic);
		BTLocalUser.Instance.SetArchievement_totalMedal( user.ArchievementTotalMedal );
		BTLocalUser.Instance.SetArchievement_totalReinforce( user.ArchievementTotalReinforce );
		BTLocalUser.Instance.SetArchievement_totalRev( user.ArchievementTotalRev );
		BTLocalUser.Instance.SetScore_maxStage( user.ScoreMaxStage );

		BTLocalUser.Instance.SetLoadedShopSpeed2Time(user.Speed2Time);
		BTLocalUser.Instance.SetLoadedShopPowerup10Time(user.Powerup10Time);
		BTLocalUser.Instance.SetLoadedTimeAttendReward(user.TimeAttedReward);

			
		BTLocalUser.Instance.SetArchievement_totalRebirth(user.Reserve0);
		BTLocalUser.Instance.SetLastOpenDungeonNum(user.Reserve1);
		BTLocalUser.Instance.SetLevel_RebirthStage50(user.Reserve2);
		BTLocalUser.Instance.SetLevel_QuestBuff(user.Reserve3);

		// Restores the upgrade 123 end time from TimeReserve1, as in the main load.
		BTLocalUser.Instance.SetLoadedShopGetGoldTime(user.TimeReserve1);

		for(int i = 0; i < user.NumBuyShopItemLength; ++i)
		{
			BTLocalUser.Instance.SetNumBuyShopItem(i, user.GetNumBuyShopItem(i));
		}

		var magic = new FBMagic();
		save.GetMagic(magic);
		BTLocalUser.Instance.ClearLoadedMagicData();

		int magicNum = magic.MagicListLength;
		for(int i = 0; i < magicNum; i++)
		{
			FBMagicInfo info = magic.GetMagicList(i);
			BTMagicData md = new BTMagicData(info.Index, info.IsOpened, info.Lev, info.DeckNum, info.Time);
			BTLocalUser.Instance.AddLoadedMagicData(md);
		}

		BTLocalUser.Instance.SetLoadedUnlockMagicIndex(magic.UnlockMagicIndex);

		//
		// tutorial
		for(int i = 0; i < save.TutoialLength; i++)
		{
			// Restores each tutorial flag by position; indexes with no stored flag are left
			// unchanged.
			BTLocalUser.Instance.SetTutorialDone((TUTORIAL_INDEX)i, save.GetTutoial(i));
		}


		int  signature = save.Signature;

		// Returns true whenever loading reaches the end without throwing.
		return true;
	}
}
