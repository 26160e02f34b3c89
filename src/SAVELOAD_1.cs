/*
 * Turns the player's game state into a single FlatBuffers Save buffer, writes it to a file under
 * Application.persistentDataPath, and loads it back into BTLocalUser. SaveUserData reads values
 * from the BTGameController sub-controllers and BTLocalUser. It builds each nested table from the
 * inside out: vectors, strings and child tables first, then the table that points at them, and the
 * root Save table last. OverWriteUserData writes Base64-decoded bytes to the same file that
 * LoadUserData later reads. LoadUserData checks the buffer identifier, then clears and refills the
 * loaded data section by section. Saving needs the game controller to report that it is
 * initialized.
 */
using UnityEngine;

using System;
using System.IO;
using FlatBuffers;
using FB_BT_SAVE;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so saving and loading share nothing but the constants and the file path
/// built from FILENAME_FORMAT_SAVE.
/// </summary>
public class SAVELOAD_1
{
	/// <summary>
	/// This value goes into the Save table's version field and also fills the file name, so with 1
	/// the file is "im_1.dat". Changing it points save and load at a different file name.
	/// </summary>
	public const int VERSION_SAVEFILE = 1;
	/// <summary>
	/// Written into the Save table's signature field on every save.
	/// </summary>
	private const int SIGNATURE = 770414;

	/// <summary>
	/// Save and load fill {0} with VERSION_SAVEFILE, but IsExistFile uses a literal 1. All three
	/// name the same file only while VERSION_SAVEFILE is 1.
	/// </summary>
	private const string FILENAME_FORMAT_SAVE = "im_{0}.dat";
	/// <summary>
	/// Inverts IsInited: it returns true when the controller is not yet initialized, and
	/// SaveUserData then stops before touching any controller.
	/// </summary>
	private static bool CheckNullError () {
		bool isInited = BTGameController.Instance.IsInited ();
		if (isInited)
			return false;
		else
			return true;
	}

	/// <summary>
	/// Looks for "im_1.dat" directly under persistentDataPath.
	/// </summary>
	public static bool IsExistFile () {
		string _fileName = string.Format (FILENAME_FORMAT_SAVE, 1);
		return File.Exists (Application.persistentDataPath + "/" + _fileName);
	}

	/// <summary>
	/// If the controller is not initialized, returns string.Empty with isSuccess false. If writing
	/// throws, returns null with isSuccess false. Otherwise isSuccess is true, and the result is
	/// the Base64 of the written bytes when isReturnString is set, or null when it is not.
	/// </summary>
	public static string SaveUserData (out bool isSuccess, bool isReturnString = false) {

		if (CheckNullError ()) {
			isSuccess = false;
			return string.Empty;
		}

		// The builder starts at 1 byte and grows as it writes. FlatBuffers writes back to front,
		// so each vector loop below pushes elements from last to first to keep list order. For
		// example, pushing C, B, A reads back as A, B, C.
		var builder = new FlatBufferBuilder (1);
		List<BTMagicData> magicDatas =  BTGameController.Instance.m_magicC.GetAllMagicDatas ();
		// Each FBMagicInfo is created inline inside the open vector, so no other object may be
		// built until EndVector.
		FB_BT_SAVE.FBMagic.StartMagicListVector (builder, magicDatas.Count);
		for (int i = magicDatas.Count - 1 ; i >= 0; i--) {
			BTMagicData data = magicDatas[i];
			// Mathf.Max clamps a negative degree time to 0, so -5 is saved as 0.
			int degreeTime = BTGameController.Instance.m_magicC.GetDegreeTime (data._index);
			FB_BT_SAVE.FBMagicInfo.CreateFBMagicInfo (builder, data._index, data._isOpened,
																						data._deckNum, data._level, Mathf.Max(degreeTime, 0));
		}

		// The vector must be closed before StartFBMagic, because FlatBuffers allows only one
		// object under construction at a time.
		var magicListOffset = builder.EndVector ();
		int ulockIndex = BTGameController.Instance.m_magicC.GetUnlocakMagicIndex ();
		FB_BT_SAVE.FBMagic.StartFBMagic (builder);
		FB_BT_SAVE.FBMagic.AddMagicList(builder, magicListOffset);
		FB_BT_SAVE.FBMagic.AddUnlockMagicIndex (builder, ulockIndex);
		var _fbMagc = FB_BT_SAVE.FBMagic.EndFBMagic (builder);

		List<BTDungeonData> dungeonDatas =  BTGameController.Instance.m_dungeonC.GetDungeonDatas ();
		FB_BT_SAVE.FBMagic.StartMagicListVector (builder, dungeonDatas.Count);
		for (int i = dungeonDatas.Count - 1 ; i >= 0; i--) {
			BTDungeonData data = dungeonDatas[i];
			bool isDoing = BTGameController.Instance.m_dungeonC.IsOpenDungeon (data._index);
			double endTime = BTGameController.Instance.m_dungeonC.GetDungeonEndTime (data._index);
			// Clamps the values before writing: difficulty 7 becomes 5 and progress 12 becomes 9,
			// so saved difficulty stays at or below 5 and progress at or below 9.
			if (data._difficulty >= 6)
				data._difficulty = 5;
			if (data._progress >= 10)
				data._progress =9;

			FB_BT_SAVE.FBDungeonInfo.CreateFBDungeonInfo (builder, 
																			isDoing, 
																			endTime, 
																			data._difficulty, 
																			data._progress);
		}

		var dungeonListOffset = builder.EndVector ();
		bool isSearch = BTGameController.Instance.m_dungeonC.GetIsSearchDungeon ();
		double searchEndTime = BTGameController.Instance.m_dungeonC.GetSearchEndTime ();
		FB_BT_SAVE.FBDungeon.StartFBDungeon (builder);
		FB_BT_SAVE.FBDungeon.AddDungeonList(builder, dungeonListOffset);
		// The search time struct is created inside the open FBDungeon table, right before
		// AddLastSearch, which is where FlatBuffers expects inline structs.
		var lastSearchOffset = FB_BT_SAVE.FBDungeonTimeInfo.CreateFBDungeonTimeInfo
											(builder, isSearch, searchEndTime);

		FB_BT_SAVE.FBDungeon.AddLastSearch(builder, lastSearchOffset);
		var _fbDungeon = FB_BT_SAVE.FBDungeon.EndFBDungeon (builder);

		// Every token string is created before StartFBTokens, because strings cannot be built
		// while a table is open. Each token is stored as the string from GetData.
		var _gold = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.GOLD).GetData ());
		var _medal = builder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MEDAL).GetData ());
		var _dia = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.DIAMOND).GetData ());
		var _highMedal = builder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.HONOR).GetData ());
		var _trophy = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.TROPHY).GetData ());

		var _material0 = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_0).GetData ());
		var _material1 = builder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_1).GetData ());
		var _material2 = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_2).GetData ());
		var _material3 = builder.CreateString (BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_3).GetData ());
		var _material4 = builder.CreateString(BTLocalUser.Instance.GetToken (TOKEN.MATERIAL_4).GetData ());

		FB_BT_SAVE.FBTokens.StartFBTokens(builder);
		FB_BT_SAVE.FBTokens.AddGold(builder, _gold);
		FB_BT_SAVE.FBTokens.AddMedal(builder, _medal);
		FB_BT_SAVE.FBTokens.AddDia(builder, _dia);
		FB_BT_SAVE.FBTokens.AddHighMedal(builder, _highMedal);
		FB_BT_SAVE.FBTokens.AddTrophy(builder, _trophy);
			 
		// Each ticket pairs the count from GetInt1000ForSecure with the end time from its
		// controller. The struct is built immediately before its Add call.
		double ticketEndTime = BTGameController.Instance.m_dungeonC.GetTicketEndTime ();
		var ticketDungeonOffset = FB_BT_SAVE.FBTicket.CreateFBTicket (builder, 
																		BTLocalUser.Instance.GetToken (TOKEN.DUNGEON_TICKET).GetInt1000ForSecure(),
																		ticketEndTime);
		FB_BT_SAVE.FBTokens.AddTicketDungeon(builder, ticketDungeonOffset);

		ticketEndTime = BTGameController.Instance.m_myDeckC.GetShopEndTime ();
		var ticketMinionOffset = FB_BT_SAVE.FBTicket.CreateFBTicket (builder, 
			BTLocalUser.Instance.GetToken (TOKEN.MINION_TICKET).GetInt1000ForSecure(),
			ticketEndTime);
		FB_BT_SAVE.FBTokens.AddTicketMinion(builder, ticketMinionOffset);

		ticketEndTime = BTGameController.Instance.m_relicC.GetShopEndTime ();
		var ticketRelicOffset = FB_BT_SAVE.FBTicket.CreateFBTicket (builder, 
			BTLocalUser.Instance.GetToken (TOKEN.RELIC_TICKET).GetInt1000ForSecure(),
			ticketEndTime);
		FB_BT_SAVE.FBTokens.AddTicketRelic(builder, ticketRelicOffset);

		// The PVP ticket is written with a fixed time value, not an end time from a controller.
		var ticketPVPOffset = FB_BT_SAVE.FBTicket.CreateFBTicket (builder, 
			BTLocalUser.Instance.GetToken (TOKEN.PVP_TICKET).GetInt1000ForSecure(),
			1234);
		FB_BT_SAVE.FBTokens.AddTicketPVP(builder, ticketPVPOffset);

		FB_BT_SAVE.FBTokens.AddMaterial0(builder, _material0);
		FB_BT_SAVE.FBTokens.AddMaterial1(builder, _material1);
		FB_BT_SAVE.FBTokens.AddMaterial2(builder, _material2);
		FB_BT_SAVE.FBTokens.AddMaterial3(builder, _material3);
		FB_BT_SAVE.FBTokens.AddMaterial4(builder, _material4);

		var _fbTokens = FB_BT_SAVE.FBTokens.EndFBTokens (builder);

		// Quests are addressed by index, from questNum - 1 down to 0, so the vector keeps index
		// order.
		int questNum = BTGameController.Instance.m_questC.GetQuestNum ();
		FB_BT_SAVE.FBQuest.StartQuestListVector(builder, questNum);
		for(int i = questNum - 1; i >= 0; i--)
		{
			var d  = BTGameController.Instance.m_questC.GetQuestData(i);

			bool isOpened = d._isOpened;
			int level = d._level.GetValue ();

			bool isRuning;
			double endTime;
			// Auto quests and opened quests take their running state and end time from
			// GetDoingInfo. An unopened quest that is not auto is written as not opened, not
			// running, with end time 0.
			if (d._isAuto) {
				BTGameController.Instance.m_questC.GetDoingInfo (i, out isRuning, out endTime);
			}
			else {
				if (d._isOpened) {
					BTGameController.Instance.m_questC.GetDoingInfo (i, out isRuning, out endTime);
				}
				else {
					isRuning = false;
					isOpened = false;
					endTime = 0;
				}
			}

			FB_BT_SAVE.FBQuestInfo.CreateFBQuestInfo(builder, isOpened, isRuning, level, endTime);
		}

		var questListOffset = builder.EndVector();

		FB_BT_SAVE.FBQuest.StartFBQuest(builder);
		FB_BT_SAVE.FBQuest.AddQuestList(builder, questListOffset);
		FB_BT_SAVE.FBQuest.AddAutoIndex (builder, BTGameController.Instance.m_questC.GetAutoQuestNextIndex ());
		// AutoTime is the current Unix UTC time at the moment of saving, and LoadUserData hands it
		// back as the quest last time.
		FB_BT_SAVE.FBQuest.AddAutoTime (builder, Formula.GetUnixTimeStampUTC ());

		var _fbQuest = FB_BT_SAVE.FBQuest.EndFBQuest(builder);

		List<BTItem> minions = BTGameController.Instance.m_myDeckC.GetAllItemList ();

		FB_BT_SAVE.FBMinion.StartMinionListVector(builder, minions.Count);
		// This loop runs forward, unlike the other vector loops, so minions are stored in reverse
		// list order: a list A, B, C reads back from the file as C, B, A.
		foreach (BTItem item in minions)
		{
			BTMinionData tempData = item as BTMinionData;

			FB_BT_SAVE.FBMinionInfo.CreateFBMinionInfo(builder, 
																	tempData.GetId (), 
																	tempData._index, 
																	tempData._rank, 
																	tempData._level, 
																	tempData._reinforce.GetValue (), 
																	tempData._isOnDeck);
		}

		var minionListOffset = builder.EndVector();

		List<BTShopItem> shop = BTGameController.Instance.m_myDeckC.GetShopList ();

		FB_BT_SAVE.FBMinion.StartShopListVector(builder, shop.Count);
		// Pushed in reverse so the shop vector reads back in list order.
		for (int i = shop.Count - 1; i >= 0; i--) {
			BTShopItem data = shop [i];
			FB_BT_SAVE.FBShopInfo.CreateFBShopInfo (builder, data._index, (int)data._type);
		}

		var shopListOffset = builder.EndVector();

		FB_BT_SAVE.FBMinion.StartFBMinion(builder);

		FB_BT_SAVE.FBMinion.AddMinionList(builder, minionListOffset);

		FB_BT_SAVE.FBMinion.AddShopList(builder, shopListOffset);

		var _fbMinion = FB_BT_SAVE.FBMinion.EndFBMinion(builder);

		List<BTItem> relics = BTGameController.Instance.m_relicC.GetAllItemList ();

		FB_BT_SAVE.FBRelic.StartRelicListVector(builder, relics.Count);
		// Also a forward loop, so relics read back in reverse list order, as with minions.
		foreach (BTItem item in relics)
		{
			BTRelicData tempData = item as BTRelicData;

			FB_BT_SAVE.FBRelicInfo.CreateFBRelicInfo(builder, tempData.GetId (), tempData._index,
																		 tempData._rank, tempData._reinforce.GetValue(), tempData._isOnDeck);
		}

		var relicListOffset = builder.EndVector();

		List<BTShopItem> relicShop = BTGameController.Instance.m_relicC.GetShopList ();

		FB_BT_SAVE.FBRelic.StartShopListVector(builder, relicShop.Count);
		for (int i = relicShop.Count - 1; i >= 0; i--) {
			BTShopItem data = relicShop [i];
			FB_BT_SAVE.FBShopInfo.CreateFBShopInfo (builder, data._index, (int)data._type);
		}


		var relicShopListOffset = builder.EndVector();

		// Gear slots are pushed in reverse so vector index equals slot index. LoadUserData assigns
		// each gear back to the slot with its vector index.
		BTGearRelic[] equipedList = BTLocalUser.Instance._gearRelics;
		FB_BT_SAVE.FBRelic.StartEquipGearVector(builder, equipedList.Length);
		for (int i = equipedList.Length - 1; i >= 0; i--) {
			BTGearRelic data = equipedList [i];
			FB_BT_SAVE.FBEquipGearInfo.CreateFBEquipGearInfo 
				(builder, (int)data._statusGear, data._idRelic );
		}

		var relicEquipedListOffset = builder.EndVector();

		FB_BT_SAVE.FBRelic.StartFBRelic(builder);

		FB_BT_SAVE.FBRelic.AddRelicList(builder, relicListOffset);

		FB_BT_SAVE.FBRelic.AddShopList(builder, relicShopListOffset);

		FB_BT_SAVE.FBRelic.AddEquipGear(builder, relicEquipedListOffset);

		var _fbRelic = FB_BT_SAVE.FBRelic.EndFBRelic(builder);

		var fileName = builder.CreateString(BTLocalUser.Instance.GetUserId());
		var playerName = builder.CreateString(BTLocalUser.Instance.GetUserName());
		var lastCoupon = builder.CreateString(BTLocalUser.Instance.GetLastCoupon());

		BTSafeInt[] buyShopNum = BTLocalUser.Instance.GetNumBuyShopItems ();
		// Copies exactly 35 purchase counters, so GetNumBuyShopItems must return at least 35
		// entries or the loop throws before the save is built.
		var buyShopNumArray = new int[35];
		for (int i = 0; i < 35; i++) {
			buyShopNumArray [i] = buyShopNum[i].GetValue ();
		}

		var buyShopOffset = FB_BT_SAVE.FBUser.CreateNumBuyShopItemVector (builder, buyShopNumArray);

		// All strings and the purchase count vector were created above, because nothing else may
		// be built once the user table is open.
		FB_BT_SAVE.FBUser.StartFBUser(builder);
		FB_BT_SAVE.FBUser.AddId(builder, fileName);
		FB_BT_SAVE.FBUser.AddName(builder, playerName);
		FB_BT_SAVE.FBUser.AddLastCoupon(builder, lastCoupon);
		FB_BT_SAVE.FBUser.AddCurrentFloor(builder, BTLocalUser.Instance.GetCurrentFloor());
		FB_BT_SAVE.FBUser.AddCurrentMaxFloor(builder, BTLocalUser.Instance.GetMaxThisTimeStage());
		FB_BT_SAVE.FBUser.AddLevDeckMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.DECK_MINION));
		FB_BT_SAVE.FBUser.AddLevInvenMinion(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_MINION));
		FB_BT_SAVE.FBUser.AddLevInvenRelic(builder, BTLocalUser.Instance.GetSubToken(SUB_TOKEN.INVEN_RELIC));
		FB_BT_SAVE.FBUser.AddLevDungeonTicket(builder, 0);
		FB_BT_SAVE.FBUser.AddArchievementTotalMedal (builder, BTLocalUser.Instance.GetArchievement_totalMedal ());
		FB_BT_SAVE.FBUser.AddArchievementTotalReinforce (builder, BTLocalUser.Instance.GetArchievement_totalReinforce ());
		FB_BT_SAVE.FBUser.AddArchievementTotalRev (builder, BTLocalUser.Instance.GetArchievement_totalRev ());
		FB_BT_SAVE.FBUser.AddScoreMaxStage (builder, BTLocalUser.Instance.GetScore_maxStage ());
		// The upgrade end times for keys 121 and 122 are cast to int for their fields. The end
		// time for key 123 goes into TimeReserve1 below as a double.
		FB_BT_SAVE.FBUser.AddSpeed2Time(builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime (121));
		FB_BT_SAVE.FBUser.AddPowerup10Time (builder, (int)BTGameController.Instance.m_shopC.GetUpgradeEndTime (122));
		// GetGoldTime is always written as 0. LoadUserData reads TimeReserve1 to get the gold
		// time.
		FB_BT_SAVE.FBUser.AddGetGoldTime (builder, (int)0);
		FB_BT_SAVE.FBUser.AddNumBuyShopItem(builder, buyShopOffset);
		double timeAttendReward = BTGameController.Instance.m_boxC.GetRewardAttendTime ();
		FB_BT_SAVE.FBUser.AddTimeAttedReward(builder, timeAttendReward);
		FB_BT_SAVE.FBUser.AddTimeReserve1 (builder, BTGameController.Instance.m_shopC.GetUpgradeEndTime (123));
		// UnityEngine.Random.Range with int arguments excludes the upper bound, so each of these
		// fields gets a value from 1 to 9999, and the value changes on every save.
		FB_BT_SAVE.FBUser.AddTimeReserve2 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve3 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve4 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve5 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve6 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve7 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve8 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve9 (builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddTimeReserve10 (builder, UnityEngine.Random.Range(1, 10000));
		// Reserve0 to Reserve3 hold the rebirth total, the last open dungeon number, the rebirth
		// stage level and the quest buff level. LoadUserData reads them back in that same pairing.
		FB_BT_SAVE.FBUser.AddReserve0(builder, BTLocalUser.Instance.GetArchievement_totalRebirth());
		FB_BT_SAVE.FBUser.AddReserve1(builder, BTLocalUser.Instance.GetLastOpenDungeonNum());
		FB_BT_SAVE.FBUser.AddReserve2(builder, BTLocalUser.Instance.GetLevel_RebirthStage50());
		FB_BT_SAVE.FBUser.AddReserve3(builder, BTLocalUser.Instance.GetLevel_QuestBuff());
		FB_BT_SAVE.FBUser.AddReserve4(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve5(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve6(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve7(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve8(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve9(builder, UnityEngine.Random.Range(1, 10000));
		FB_BT_SAVE.FBUser.AddReserve10(builder, 0);

		var _fbUser = FB_BT_SAVE.FBUser.EndFBUser(builder);

		// Each slot is indexed by the integer value of TUTORIAL_INDEX, so those values must be
		// below 22 to fit the array.
		var tutolOffset = new bool[22];
		for (TUTORIAL_INDEX i = TUTORIAL_INDEX.FIRST_GAME_START; (int)i < 22; i++) {
			tutolOffset [(int)i] = BTLocalUser.Instance.GetTutorialDone (i);
		}

		var tutoialVector = FB_BT_SAVE.Save.CreateTutoialVector (builder, tutolOffset);

		// The root table can only start now, because every child table and vector it points at has
		// already been finished.
		FB_BT_SAVE.Save.StartSave(builder);

		FB_BT_SAVE.Save.AddVersion(builder, VERSION_SAVEFILE);

		FB_BT_SAVE.Save.AddToken(builder, _fbTokens);

		FB_BT_SAVE.Save.AddQuest(builder, _fbQuest);

		FB_BT_SAVE.Save.AddMinion(builder, _fbMinion);

		FB_BT_SAVE.Save.AddRelic(builder, _fbRelic);

		FB_BT_SAVE.Save.AddUser(builder, _fbUser);

		FB_BT_SAVE.Save.AddMagic (builder, _fbMagc);

		FB_BT_SAVE.Save.AddDungeon (builder, _fbDungeon);

		FB_BT_SAVE.Save.AddDungeon (builder, _fbDungeon);

		FB_BT_SAVE.Save.AddTutoial (builder, tutoialVector);

		FB_BT_SAVE.Save.AddSignature(builder, SIGNATURE);

		var _fbSave = FB_BT_SAVE.Save.EndSave(builder);

		// Finishing writes the root offset. LoadUserData's SaveBufferHasIdentifier check is made
		// against a buffer finished by this call.
		FB_BT_SAVE.Save.FinishSaveBuffer(builder, _fbSave);

		var _fileName = string.Format (FILENAME_FORMAT_SAVE, VERSION_SAVEFILE);

		// The finished bytes sit at the end of the backing array, from DataBuffer.Position for
		// builder.Offset bytes. For example, a 1024-byte array holding 300 written bytes starts at
		// 724. The stream covers only those bytes.
		MemoryStream ms = new MemoryStream( builder.DataBuffer.Data, builder.DataBuffer.Position , builder.Offset);
		try {
			File.WriteAllBytes (Application.persistentDataPath + "/" + _fileName, ms.ToArray ());

			// The Base64 text holds the same bytes just written to disk, so OverWriteUserData can
			// restore it later.
			if (isReturnString) {
				isSuccess = true;
				return Convert.ToBase64String (ms.ToArray ());
			}
			
		} catch {
			// Any exception from the file write or the encoding ends here with isSuccess false and
			// null. The stream is still disposed by the finally block.
			isSuccess = false;
			return null;
		} finally {
			if (ms != null) {
				ms.Dispose ();
			}
		}

		isSuccess = true;
		return null;
	}

	/// <summary>
	/// Decodes first, so invalid Base64 throws FormatException before the file is touched. The
	/// decoded bytes are written as they are, with no FlatBuffers check, and only LoadUserData's
	/// identifier check will judge them.
	/// </summary>
	public static void OverWriteUserData (string encryptedBase64String) {
		byte[] saveData = Convert.FromBase64String (encryptedBase64String);

		var _fileName = string.Format (FILENAME_FORMAT_SAVE, VERSION_SAVEFILE);
		File.WriteAllBytes (Application.persistentDataPath + "/" + _fileName, saveData);
	}

	/// <summary>
	/// Returns false only when the save file does not exist. An identifier mismatch throws.
	/// Otherwise every section is applied and true is returned.
	/// </summary>
	public static bool LoadUserData () {
		string _fileName = string.Format (FILENAME_FORMAT_SAVE, VERSION_SAVEFILE);
		if (!File.Exists(Application.persistentDataPath + "/" + _fileName))
			return false;
		
		byte[] lodedData =  File.ReadAllBytes (Application.persistentDataPath + "/" + _fileName);

		ByteBuffer bb = new ByteBuffer (lodedData);
		// Throwing here happens before ClearLoadUserInfoLists, so a rejected file leaves the
		// user's loaded lists as they were.
		if (!Save.SaveBufferHasIdentifier(bb)) {
			throw new Exception("Identifier test failed, you sure the identifier is identical to the generated schema's one?");
		}
		BTLocalUser.Instance.ClearLoadUserInfoLists();
		FB_BT_SAVE.Save save = FB_BT_SAVE.Save.GetRootAsSave(bb);


		FB_BT_SAVE.FBTokens fbToken = new FB_BT_SAVE.FBTokens();
		save.GetToken (fbToken);

		// Tokens were saved as strings, so each is wrapped in a BTDouble before being assigned.
		BTLocalUser.Instance.AssignToken (TOKEN.GOLD, new BTDouble (fbToken.Gold));
		BTLocalUser.Instance.AssignToken (TOKEN.MEDAL, new BTDouble (fbToken.Medal));
		BTLocalUser.Instance.AssignToken (TOKEN.DIAMOND, new BTDouble (fbToken.Dia));
		BTLocalUser.Instance.AssignToken (TOKEN.HONOR, new BTDouble (fbToken.HighMedal));
		BTLocalUser.Instance.AssignToken (TOKEN.TROPHY, new BTDouble (fbToken.Trophy));

		// Ticket counts come from the Num field of each ticket struct, and their end times are
		// applied further down.
		BTLocalUser.Instance.AssignToken (TOKEN.DUNGEON_TICKET, new BTDouble (fbToken.TicketDungeon.Num));
		BTLocalUser.Instance.AssignToken (TOKEN.MINION_TICKET, new BTDouble (fbToken.TicketMinion.Num));
		BTLocalUser.Instance.AssignToken (TOKEN.RELIC_TICKET, new BTDouble (fbToken.TicketRelic.Num));
		BTLocalUser.Instance.AssignToken (TOKEN.PVP_TICKET, new BTDouble(fbToken.TicketPVP.Num));

		BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_0, new BTDouble (fbToken.Material0));
		BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_1, new BTDouble (fbToken.Material1));
		BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_2, new BTDouble (fbToken.Material2));
		BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_3, new BTDouble (fbToken.Material3));
		BTLocalUser.Instance.AssignToken (TOKEN.MATERIAL_4, new BTDouble (fbToken.Material4));

		BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.DUNGEON_TICKET, fbToken.TicketDungeon.Time);
		BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.MINION_TICKET, fbToken.TicketMinion.Time);
		BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.RELIC_TICKET, fbToken.TicketRelic.Time);
		BTLocalUser.Instance.SetLoadedTicketEndTime (TOKEN.PVP_TICKET, fbToken.TicketPVP.Time);

		FB_BT_SAVE.FBDungeon fbDungeon = new FB_BT_SAVE.FBDungeon();
		save.GetDungeon (fbDungeon);

		BTLocalUser.Instance.ClearLoadedDungeonInfo ();
		// i holds the vector length and j walks from 0 up to it. Each entry becomes a
		// BTDungeonInfo in saved order.
		for (int i = fbDungeon.DungeonListLength, j = 0; j < i; j++)
		{
			var temp = fbDungeon.GetDungeonList(j);
			var memberInfo = new BTDungeonInfo (temp.IsDoing, temp.Time, temp.Difficulty, temp.Progress);
			BTLocalUser.Instance.AddLoadedDungeonInfo (memberInfo);
		}

		var lastTime = fbDungeon.LastSearch;
		// The saved search time is applied only while the search was in progress. Otherwise 0 is
		// passed.
		if (lastTime.IsDoing)
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo (lastTime.Time);
		else
			BTLocalUser.Instance.SetLoadedSearchDugeonInfo (0);



		FB_BT_SAVE.FBQuest fbQuest = new FB_BT_SAVE.FBQuest();
		save.GetQuest (fbQuest);

		BTLocalUser.Instance.SetLoadedQuestNextAutoIndex (fbQuest.AutoIndex);
		BTLocalUser.Instance.SetLoadedQuestLastTime (fbQuest.AutoTime);

		BTLocalUser.Instance.ClearLoadedQuestInfo ();
		// Quest structs are passed to BTLocalUser as read from the buffer, with no conversion.
		for (int i = fbQuest.QuestListLength, j = 0; j < i; j++)
		{
			var temp = fbQuest.GetQuestList(j);
			BTLocalUser.Instance.AddLoadedQuestInfo (temp);
		}

		FB_BT_SAVE.FBMinion fbMinion = new FB_BT_SAVE.FBMinion();
		save.GetMinion (fbMinion);

		BTLocalUser.Instance.ClearLoadedMinionData ();
		// Minions are rebuilt in file order, which is the reverse of the list order at save time.
		for (int i = fbMinion.MinionListLength, j = 0; j < i; j++)
		{
			var memberInfo = fbMinion.GetMinionList(j);
			var relicData = new BTMinionData (memberInfo.Id, memberInfo.Index, memberInfo.Rank, memberInfo.Lev, memberInfo.Reinforce, memberInfo.IsOnDeck);
			BTLocalUser.Instance.AddLoadedMinionData (relicData);
		}

		// Shop entries convert the stored int type back to TYPE_SHOP_ITEM.
		BTLocalUser.Instance.ClearLoadedShopMinionData ();
		for (int i = fbMinion.ShopListLength, j = 0; j < i; j++)
		{
			var memberInfo = fbMinion.GetShopList(j);
			var relicData = new BTShopItem (memberInfo.Index, (TYPE_SHOP_ITEM)memberInfo.Type);

			BTLocalUser.Instance.AddLoadedShopMinionData (relicData);
		}

		FB_BT_SAVE.FBRelic fbRelic = new FB_BT_SAVE.FBRelic();
		save.GetRelic (fbRelic);

		BTLocalUser.Instance.ClearLoadedRelicData ();
		// Relic structs are passed as read, in file order, which is the reverse of the list order
		// at save time.
		for (int i = fbRelic.RelicListLength, j = 0; j < i; j++)
		{
			var memberInfo = fbRelic.GetRelicList(j);
			
			BTLocalUser.Instance.AddLoadedRelicData (memberInfo);
		}

		BTLocalUser.Instance.ClearLoadedShopRelicData ();
		for (int i = fbRelic.ShopListLength, j = 0; j < i; j++)
		{
			var memberInfo = fbRelic.GetShopList(j);
			var relicData = new BTShopItem (memberInfo.Index, (TYPE_SHOP_ITEM)memberInfo.Type);
			BTLocalUser.Instance.AddLoadedShopRelicData (relicData);
		}

		// Resets 10 gear slots to LOCKED with id 0 first, so any slot beyond the saved vector's
		// length stays locked.
		for (int i = 0; i < 10; i++) {
			BTLocalUser.Instance.AssignGearRelic (i, STATUS_GEAR.LOCKED, 0u);
		}

		// Each saved gear struct goes to the slot with its vector index.
		for (int i = 0, j = fbRelic.EquipGearLength; i < j; i++ ) {
			var tempEquipGear = fbRelic.GetEquipGear (i);
			BTLocalUser.Instance.AssignGearRelic (i, tempEquipGear);
		}

		FB_BT_SAVE.FBUser fbUser = new FB_BT_SAVE.FBUser();
		save.GetUser (fbUser);

		// Plain user fields are copied one to one from the table into BTLocalUser.
		BTLocalUser.Instance.SetUserId (fbUser.Id);
		BTLocalUser.Instance.SetName (fbUser.Name);
		BTLocalUser.Instance.SetLastCoupon (fbUser.LastCoupon);
		BTLocalUser.Instance.SetCurrentFloor (fbUser.CurrentFloor);
		BTLocalUser.Instance.SetMaxThisTimeStage (fbUser.CurrentMaxFloor);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.DECK_MINION, fbUser.LevDeckMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_MINION, fbUser.LevInvenMinion);
		BTLocalUser.Instance.AssignSubToken(SUB_TOKEN.INVEN_RELIC, fbUser.LevInvenRelic);
		BTLocalUser.Instance.SetArchievement_totalMedal (fbUser.ArchievementTotalMedal);
		BTLocalUser.Instance.SetArchievement_totalReinforce (fbUser.ArchievementTotalReinforce);
		BTLocalUser.Instance.SetArchievement_totalRev (fbUser.ArchievementTotalRev);
		BTLocalUser.Instance.SetScore_maxStage (fbUser.ScoreMaxStage);

		BTLocalUser.Instance.SetLoadedShopSpeed2Time (fbUser.Speed2Time);
		BTLocalUser.Instance.SetLoadedShopPowerup10Time (fbUser.Powerup10Time);
		BTLocalUser.Instance.SetLoadedTimeAttendReward (fbUser.TimeAttedReward);

		// Reserve0 to Reserve3 map back to the same values SaveUserData stored in them.
		BTLocalUser.Instance.SetArchievement_totalRebirth (fbUser.Reserve0);
		BTLocalUser.Instance.SetLastOpenDungeonNum (fbUser.Reserve1);
		BTLocalUser.Instance.SetLevel_RebirthStage50 (fbUser.Reserve2);
		BTLocalUser.Instance.SetLevel_QuestBuff (fbUser.Reserve3);

		// TimeReserve1 holds the upgrade end time saved for key 123.
		BTLocalUser.Instance.SetLoadedShopGetGoldTime(fbUser.TimeReserve1);

		// Applies as many purchase counters as the vector holds. A file written by SaveUserData
		// holds 35.
		for (int i = 0, j = fbUser.NumBuyShopItemLength; i < j; i++)
		{
			BTLocalUser.Instance.SetNumBuyShopItem(i, fbUser.GetNumBuyShopItem (i));
		}

		FB_BT_SAVE.FBMagic fbMagic = new FB_BT_SAVE.FBMagic();
		save.GetMagic (fbMagic);

		BTLocalUser.Instance.ClearLoadedMagicData ();
		for (int i = fbMagic.MagicListLength, j = 0; j < i; j++)
		{
			var memberInfo = fbMagic.GetMagicList(j);
			// Magic data is rebuilt in saved vector order, which matches list order because the
			// save loop ran in reverse.
			var relicData = new BTMagicData (memberInfo.Index, memberInfo.IsOpened, memberInfo.Lev, memberInfo.DeckNum, memberInfo.Time);
			BTLocalUser.Instance.AddLoadedMagicData (relicData);
		}

		BTLocalUser.Instance.SetLoadedUnlockMagicIndex (fbMagic.UnlockMagicIndex);

		// Tutorial flags are applied by position, each cast back to TUTORIAL_INDEX.
		for (int i = 0; i < save.TutoialLength; i++) {
			BTLocalUser.Instance.SetTutorialDone ((TUTORIAL_INDEX)i, save.GetTutoial (i));
		}

		int loadedSignature = save.Signature;

		return true;
	}

}
