using System.IO;
using BT_DB;
using FB_BT_SAVE;
using FlatBuffers;
using Xunit;

// The two FlatBuffers files the game rests on, written with the builder the way their writers call it and read
// back through the table classes the way their readers do: the game data (BTDBMaker.Save -> btdb ->
// BTDataManager.LoadAllBTDB) and the save file (SAVELOAD_1.SaveUserData -> im_1.dat -> LoadUserData).
public class FlatBuffersTests
{
	// What BTDBMaker and the savers put on disk: the finished part of the builder's buffer.
	static byte[] Written(FlatBufferBuilder fbb)
	{
		using (var ms = new MemoryStream(fbb.DataBuffer.Data, fbb.DataBuffer.Position, fbb.Offset))
			return ms.ToArray();
	}

	[Fact]
	public void GameDataWrittenAsBTDBMakerDoesReadsBackThroughBTDB()
	{
		var fbb = new FlatBufferBuilder(1);

		// Magic rows as raw ints, last row first (index, open, costStart, costUnit).
		MagicDB.StartMagicListVector(fbb, 3);
		for (int ii = 2; ii >= 0; --ii) {
			fbb.AddInt(100 + ii);
			fbb.AddInt(10 + ii);
			fbb.AddInt(ii % 2);
			fbb.AddInt(ii);
		}
		VectorOffset magicList = fbb.EndVector();
		MagicDB.StartMagicDB(fbb);
		MagicDB.AddMagicList(fbb, magicList);
		Offset<MagicDB> magicDB = MagicDB.EndMagicDB(fbb);

		// Stage rows: NumElement, then 10 (minion index, count) pairs, unused pairs (-1, 0).
		StageDB.StartStageMinionListVector(fbb, 2);
		for (int ii = 1; ii >= 0; --ii) {
			for (int e = 9; e >= 0; --e) {
				fbb.AddInt(e <= ii ? 5 + e : 0);
				fbb.AddInt(e <= ii ? 7 * ii + e : -1);
			}
			fbb.AddInt(ii + 1);
		}
		VectorOffset stageList = fbb.EndVector();
		StageDB.StartStageDB(fbb);
		StageDB.AddStageMinionList(fbb, stageList);
		Offset<StageDB> stageDB = StageDB.EndStageDB(fbb);

		// Minion rank sets: one CSV string of minion indices per rank.
		var rankSets = new StringOffset[] { fbb.CreateString("7,16"), fbb.CreateString(""), fbb.CreateString("39,81") };
		VectorOffset rankSetVector = MinionDB.CreateMinionRankSetVector(fbb, rankSets);
		MinionDB.StartMinionDB(fbb);
		MinionDB.AddMinionRankSet(fbb, rankSetVector);
		Offset<MinionDB> minionDB = MinionDB.EndMinionDB(fbb);

		// Five dungeon tables of 44-byte rows: reinforce, rewardF, rewardJ, map, boss, then 3 pairs.
		var dungeons = new Offset<DungeonDB>[5];
		for (int d = 0; d < 5; d++) {
			DungeonDB.StartDungeonListVector(fbb, 2);
			for (int ii = 1; ii >= 0; --ii) {
				fbb.AddInt(0); fbb.AddInt(-1);
				fbb.AddInt(0); fbb.AddInt(-1);
				fbb.AddInt(3); fbb.AddInt(40 + d);
				fbb.AddInt(d);
				fbb.AddInt(ii);
				fbb.AddInt(0);
				fbb.AddInt(1000 * d + ii);
				fbb.AddInt(10 * d + ii);
			}
			VectorOffset dungeonList = fbb.EndVector();
			DungeonDB.StartDungeonDB(fbb);
			DungeonDB.AddDungeonList(fbb, dungeonList);
			dungeons[d] = DungeonDB.EndDungeonDB(fbb);
		}

		StringOffset sig = fbb.CreateString("ktship");
		BTDB.StartBTDB(fbb);
		BTDB.AddStage(fbb, stageDB);
		BTDB.AddMinion(fbb, minionDB);
		BTDB.AddMagic(fbb, magicDB);
		BTDB.AddDungeon0(fbb, dungeons[0]);
		BTDB.AddDungeon1(fbb, dungeons[1]);
		BTDB.AddDungeon2(fbb, dungeons[2]);
		BTDB.AddDungeon3(fbb, dungeons[3]);
		BTDB.AddDungeon4(fbb, dungeons[4]);
		BTDB.AddSignature(fbb, sig);
		Offset<BTDB> root = BTDB.EndBTDB(fbb);
		BTDB.FinishBTDBBuffer(fbb, root);

		var bb = new ByteBuffer(Written(fbb));
		Assert.True(BTDB.BTDBBufferHasIdentifier(bb));
		Assert.False(Save.SaveBufferHasIdentifier(bb));
		BTDB btdb = BTDB.GetRootAsBTDB(bb);
		Assert.Equal("ktship", btdb.Signature);

		var magic = new MagicDB();
		btdb.GetMagic(magic);
		Assert.Equal(3, magic.MagicListLength);
		for (int i = 0; i < 3; i++) {
			MagicParam p = magic.GetMagicList(i);
			Assert.Equal(new[] { i, i % 2, 10 + i, 100 + i }, new[] { p.MagicIndex, p.OpenCost, p.CostStart, p.CostUnit });
		}

		var stage = new StageDB();
		btdb.GetStage(stage);
		Assert.Equal(2, stage.StageMinionListLength);
		StageMinionParam s1 = stage.GetStageMinionList(1);
		Assert.Equal(2, s1.NumElement);
		Assert.Equal(new[] { 7, 5, 8, 6, -1, 0 }, new[] { s1.ElMinion0.MinionIndex, s1.ElMinion0.MinionNum,
			s1.ElMinion1.MinionIndex, s1.ElMinion1.MinionNum, s1.ElMinion9.MinionIndex, s1.ElMinion9.MinionNum });

		var minion = new MinionDB();
		btdb.GetMinion(minion);
		Assert.Equal(3, minion.MinionRankSetLength);
		Assert.Equal(new[] { "7,16", "", "39,81" }, new[] { minion.GetMinionRankSet(0), minion.GetMinionRankSet(1), minion.GetMinionRankSet(2) });
		Assert.Equal(0, minion.MinionListLength);

		var dungeon0 = new DungeonDB();
		var dungeon4 = new DungeonDB();
		btdb.GetDungeon0(dungeon0);
		btdb.GetDungeon4(dungeon4);
		DungeonParam d01 = dungeon0.GetDungeonList(1);
		DungeonParam d41 = dungeon4.GetDungeonList(1);
		Assert.Equal(new[] { 1, 1, 0, 1, 0, 40, 3, -1 }, new[] { d01.Reinforce, d01.RewardF, d01.RewardJ, d01.MapIndex,
			d01.BossIndex, d01.ElMinion0.MinionIndex, d01.ElMinion0.MinionNum, d01.ElMinion1.MinionIndex });
		Assert.Equal(new[] { 41, 4001, 4, 44 }, new[] { d41.Reinforce, d41.RewardF, d41.BossIndex, d41.ElMinion0.MinionIndex });

		// Tables BTDBMaker leaves out read back as absent.
		Assert.Null(btdb.GetTower(new TowerDB()));
	}

	[Fact]
	public void SaveWrittenAsSaveLoad1DoesReadsBackThroughSave()
	{
		var builder = new FlatBufferBuilder(1);

		FBMagic.StartMagicListVector(builder, 2);
		for (int i = 1; i >= 0; i--)
			FBMagicInfo.CreateFBMagicInfo(builder, i, i == 1, 3 + i, 5 + i, 600 * i);
		var magicListOffset = builder.EndVector();
		FBMagic.StartFBMagic(builder);
		FBMagic.AddMagicList(builder, magicListOffset);
		FBMagic.AddUnlockMagicIndex(builder, 2);
		var fbMagic = FBMagic.EndFBMagic(builder);

		// The savers open the dungeon vector with the magic list's element size (20); each 24-byte dungeon
		// element aligns itself.
		FBMagic.StartMagicListVector(builder, 3);
		for (int i = 2; i >= 0; i--)
			FBDungeonInfo.CreateFBDungeonInfo(builder, i != 1, 1.5e9 + i, i, 9 - i);
		var dungeonListOffset = builder.EndVector();
		FBDungeon.StartFBDungeon(builder);
		FBDungeon.AddDungeonList(builder, dungeonListOffset);
		var lastSearchOffset = FBDungeonTimeInfo.CreateFBDungeonTimeInfo(builder, true, 1.6e9);
		FBDungeon.AddLastSearch(builder, lastSearchOffset);
		var fbDungeon = FBDungeon.EndFBDungeon(builder);

		var gold = builder.CreateString("123.456|7");
		var medal = builder.CreateString("5|0");
		var material4 = builder.CreateString("9|1");
		FBTokens.StartFBTokens(builder);
		FBTokens.AddGold(builder, gold);
		FBTokens.AddMedal(builder, medal);
		FBTokens.AddTicketDungeon(builder, FBTicket.CreateFBTicket(builder, 3000, 1.7e9));
		FBTokens.AddTicketMinion(builder, FBTicket.CreateFBTicket(builder, 1000, 0));
		FBTokens.AddTicketPVP(builder, FBTicket.CreateFBTicket(builder, 5000, 1234));
		FBTokens.AddMaterial4(builder, material4);
		var fbTokens = FBTokens.EndFBTokens(builder);

		FBQuest.StartQuestListVector(builder, 2);
		for (int i = 1; i >= 0; i--)
			FBQuestInfo.CreateFBQuestInfo(builder, true, i == 0, 10 + i, 2.5e9 + i);
		var questListOffset = builder.EndVector();
		FBQuest.StartFBQuest(builder);
		FBQuest.AddQuestList(builder, questListOffset);
		FBQuest.AddAutoIndex(builder, 1);
		FBQuest.AddAutoTime(builder, 1.25e9);
		var fbQuest = FBQuest.EndFBQuest(builder);

		// Minions go in first to last, as SAVELOAD_1 writes them, so they read back last to first.
		FBMinion.StartMinionListVector(builder, 2);
		FBMinionInfo.CreateFBMinionInfo(builder, 4000000001u, 7, 1, 20, 3, true);
		FBMinionInfo.CreateFBMinionInfo(builder, 2u, 81, 7, 1, 0, false);
		var minionListOffset = builder.EndVector();
		FBMinion.StartShopListVector(builder, 1);
		FBShopInfo.CreateFBShopInfo(builder, 12, 2);
		var shopListOffset = builder.EndVector();
		FBMinion.StartFBMinion(builder);
		FBMinion.AddMinionList(builder, minionListOffset);
		FBMinion.AddShopList(builder, shopListOffset);
		var fbMinion = FBMinion.EndFBMinion(builder);

		FBRelic.StartRelicListVector(builder, 1);
		FBRelicInfo.CreateFBRelicInfo(builder, 77u, 5, 2, 11, true);
		var relicListOffset = builder.EndVector();
		FBRelic.StartShopListVector(builder, 0);
		var relicShopListOffset = builder.EndVector();
		FBRelic.StartEquipGearVector(builder, 2);
		FBEquipGearInfo.CreateFBEquipGearInfo(builder, 0, 0u);
		FBEquipGearInfo.CreateFBEquipGearInfo(builder, 2, 77u);
		var relicEquipedListOffset = builder.EndVector();
		FBRelic.StartFBRelic(builder);
		FBRelic.AddRelicList(builder, relicListOffset);
		FBRelic.AddShopList(builder, relicShopListOffset);
		FBRelic.AddEquipGear(builder, relicEquipedListOffset);
		var fbRelic = FBRelic.EndFBRelic(builder);

		var id = builder.CreateString("user-1");
		var name = builder.CreateString("Player");
		var lastCoupon = builder.CreateString("");
		var buyShopNumArray = new int[35];
		buyShopNumArray[0] = 4;
		buyShopNumArray[34] = 9;
		var buyShopOffset = FBUser.CreateNumBuyShopItemVector(builder, buyShopNumArray);
		FBUser.StartFBUser(builder);
		FBUser.AddId(builder, id);
		FBUser.AddName(builder, name);
		FBUser.AddLastCoupon(builder, lastCoupon);
		FBUser.AddCurrentFloor(builder, 31);
		FBUser.AddCurrentMaxFloor(builder, 45);
		FBUser.AddLevDeckMinion(builder, 2);
		FBUser.AddLevInvenMinion(builder, 3);
		FBUser.AddLevInvenRelic(builder, 4);
		FBUser.AddLevDungeonTicket(builder, 0);
		FBUser.AddArchievementTotalMedal(builder, 500);
		FBUser.AddArchievementTotalReinforce(builder, 60);
		FBUser.AddArchievementTotalRev(builder, 7);
		FBUser.AddScoreMaxStage(builder, 88);
		FBUser.AddSpeed2Time(builder, 1700000000);
		FBUser.AddPowerup10Time(builder, 1700000500);
		FBUser.AddGetGoldTime(builder, 0);
		FBUser.AddNumBuyShopItem(builder, buyShopOffset);
		FBUser.AddTimeAttedReward(builder, 1.8e9);
		FBUser.AddTimeReserve1(builder, 1.9e9);
		FBUser.AddTimeReserve2(builder, 17);
		FBUser.AddTimeReserve10(builder, 9999);
		FBUser.AddReserve0(builder, 3);
		FBUser.AddReserve1(builder, 2);
		FBUser.AddReserve2(builder, 1);
		FBUser.AddReserve3(builder, 5);
		FBUser.AddReserve9(builder, 42);
		FBUser.AddReserve10(builder, 0);
		var fbUser = FBUser.EndFBUser(builder);

		var tutorial = new bool[22];
		tutorial[0] = true;
		tutorial[21] = true;
		var tutoialVector = Save.CreateTutoialVector(builder, tutorial);

		Save.StartSave(builder);
		Save.AddVersion(builder, 1);
		Save.AddToken(builder, fbTokens);
		Save.AddQuest(builder, fbQuest);
		Save.AddMinion(builder, fbMinion);
		Save.AddRelic(builder, fbRelic);
		Save.AddUser(builder, fbUser);
		Save.AddMagic(builder, fbMagic);
		Save.AddDungeon(builder, fbDungeon);
		Save.AddDungeon(builder, fbDungeon);
		Save.AddTutoial(builder, tutoialVector);
		Save.AddSignature(builder, 770414);
		var fbSave = Save.EndSave(builder);
		Save.FinishSaveBuffer(builder, fbSave);

		var bb = new ByteBuffer(Written(builder));
		Assert.True(Save.SaveBufferHasIdentifier(bb));
		Assert.False(BTDB.BTDBBufferHasIdentifier(bb));
		Save save = Save.GetRootAsSave(bb);
		Assert.Equal(770414, save.Signature);

		var token = new FBTokens();
		save.GetToken(token);
		Assert.Equal(new[] { "123.456|7", "5|0", null, "9|1" }, new[] { token.Gold, token.Medal, token.Dia, token.Material4 });
		Assert.Equal(new[] { 3000, 1000, 5000 }, new[] { token.TicketDungeon.Num, token.TicketMinion.Num, token.TicketPVP.Num });
		Assert.Equal(new[] { 1.7e9, 0, 1234 }, new[] { token.TicketDungeon.Time, token.TicketMinion.Time, token.TicketPVP.Time });
		Assert.Null(token.TicketRelic);

		var dungeon = new FBDungeon();
		save.GetDungeon(dungeon);
		Assert.Equal(3, dungeon.DungeonListLength);
		for (int j = 0; j < 3; j++) {
			FBDungeonInfo d = dungeon.GetDungeonList(j);
			Assert.Equal((j != 1, 1.5e9 + j, j, 9 - j), (d.IsDoing, d.Time, d.Difficulty, d.Progress));
		}
		Assert.True(dungeon.LastSearch.IsDoing);
		Assert.Equal(1.6e9, dungeon.LastSearch.Time);

		var quest = new FBQuest();
		save.GetQuest(quest);
		Assert.Equal((1, 1.25e9, 2), (quest.AutoIndex, quest.AutoTime, quest.QuestListLength));
		FBQuestInfo q0 = quest.GetQuestList(0), q1 = quest.GetQuestList(1);
		Assert.Equal((true, true, 10, 2.5e9), (q0.IsOpened, q0.IsDoing, q0.Lev, q0.Time));
		Assert.Equal((true, false, 11, 2.5e9 + 1), (q1.IsOpened, q1.IsDoing, q1.Lev, q1.Time));

		var minion = new FBMinion();
		save.GetMinion(minion);
		Assert.Equal(2, minion.MinionListLength);
		FBMinionInfo m0 = minion.GetMinionList(0), m1 = minion.GetMinionList(1);
		Assert.Equal((2u, 81, 7, 1, 0, false), (m0.Id, m0.Index, m0.Rank, m0.Lev, m0.Reinforce, m0.IsOnDeck));
		Assert.Equal((4000000001u, 7, 1, 20, 3, true), (m1.Id, m1.Index, m1.Rank, m1.Lev, m1.Reinforce, m1.IsOnDeck));
		Assert.Equal((1, 12, 2), (minion.ShopListLength, minion.GetShopList(0).Index, minion.GetShopList(0).Type));

		var relic = new FBRelic();
		save.GetRelic(relic);
		FBRelicInfo r0 = relic.GetRelicList(0);
		Assert.Equal((1, 77u, 5, 2, 11, true), (relic.RelicListLength, r0.Id, r0.Index, r0.Rank, r0.Reinforce, r0.IsOnDeck));
		Assert.Equal(0, relic.ShopListLength);
		Assert.Equal(2, relic.EquipGearLength);
		Assert.Equal((2, 77u), (relic.GetEquipGear(0).Status, relic.GetEquipGear(0).RelicId));
		Assert.Equal((0, 0u), (relic.GetEquipGear(1).Status, relic.GetEquipGear(1).RelicId));

		var user = new FBUser();
		save.GetUser(user);
		Assert.Equal(new[] { "user-1", "Player", "" }, new[] { user.Id, user.Name, user.LastCoupon });
		Assert.Equal(new[] { 31, 45, 2, 3, 4, 500, 60, 7, 88, 1700000000, 1700000500, 3, 2, 1, 5 }, new[] {
			user.CurrentFloor, user.CurrentMaxFloor, user.LevDeckMinion, user.LevInvenMinion, user.LevInvenRelic,
			user.ArchievementTotalMedal, user.ArchievementTotalReinforce, user.ArchievementTotalRev, user.ScoreMaxStage,
			user.Speed2Time, user.Powerup10Time, user.Reserve0, user.Reserve1, user.Reserve2, user.Reserve3 });
		Assert.Equal((1.8e9, 1.9e9), (user.TimeAttedReward, user.TimeReserve1));
		Assert.Equal(35, user.NumBuyShopItemLength);
		Assert.Equal((4, 0, 9), (user.GetNumBuyShopItem(0), user.GetNumBuyShopItem(1), user.GetNumBuyShopItem(34)));

		var magic = new FBMagic();
		save.GetMagic(magic);
		Assert.Equal((2, 2), (magic.MagicListLength, magic.UnlockMagicIndex));
		FBMagicInfo g1 = magic.GetMagicList(1);
		Assert.Equal((1, true, 4, 6, 600), (g1.Index, g1.IsOpened, g1.DeckNum, g1.Lev, g1.Time));
		Assert.False(magic.GetMagicList(0).IsOpened);

		Assert.Equal(22, save.TutoialLength);
		Assert.True(save.GetTutoial(0) && save.GetTutoial(21));
		Assert.False(save.GetTutoial(1) || save.GetTutoial(20));
	}
}
