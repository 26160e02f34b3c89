/*
 * Builds a binary FlatBuffers game-data file from tab-separated sheets, then reads it back and
 * logs samples from it. Start calls Save and then Load once. Save computes three upgrade tables,
 * loads every sheet into the dictionary and list fields, and resolves minion and relic names to
 * indices through the two name maps. Those maps are filled by the minion and relic loaders, so
 * those loaders must run before the stage, dungeon and rev loaders. Save then serializes each
 * table back to front, as FlatBuffers requires, joins them under one root table with a signature
 * string, and writes the bytes under Application.persistentDataPath. Load reopens that file,
 * checks its buffer identifier and logs chosen records.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using FlatBuffers;

/// <summary>
/// A MonoBehaviour, so Unity calls Start when the component is enabled in a scene. All state is in
/// instance fields that Save fills and serializes in a single pass.
/// </summary>
public class BTDBMaker : MonoBehaviour {

	// csv game data
	private const string FILE_NAME = "btdb.csv";
	/// <summary>
	/// Written as a string field of the root table and logged by Load; it is separate from the
	/// buffer identifier that Load checks.
	/// </summary>
	private const string FILE_SIGNATURE = "ktship";
	/// <summary>
	/// Sheet paths are relative to Application.persistentDataPath. Each loader throws if its file
	/// is absent, so all fourteen sheets must be present before Save runs.
	/// </summary>
	private const string STAGE_CSV = "db/DB - stageDB.tsv";
	private const string QUEST_CSV = "db/DB - questDB.tsv";
	private const string MINION_CSV = "db/DB - minionDB.tsv";
	private const string RELIC_CSV = "db/DB - relicDB.tsv";
	private const string TOWER_CSV = "db/DB - towerDB.tsv";
	private const string MAGIC_CSV = "db/DB - magicDB.tsv";
	private const string REV_MINION_CSV = "db/DB - revMinionDB.tsv";
	private const string REV_RELIC_CSV = "db/DB - revRelicDB.tsv";
	/// <summary>
	/// The five dungeon sheets are loaded under keys 0 to 4 of m_dungeonCSV and written as Dungeon0
	/// to Dungeon4 in the root table.
	/// </summary>
	private const string DUNGEON_0_CSV = "db/DB - dungeonDB0.tsv";
	private const string DUNGEON_1_CSV = "db/DB - dungeonDB1.tsv";
	private const string DUNGEON_2_CSV = "db/DB - dungeonDB2.tsv";
	private const string DUNGEON_3_CSV = "db/DB - dungeonDB3.tsv";
	private const string DUNGEON_4_CSV = "db/DB - dungeonDB4.tsv";
	/// <summary>
	/// Its rows are the anchor costs that CalcUpgradeCostMinion interpolates into the per-level
	/// cost table.
	/// </summary>
	private const string COST_GOLD_CSV = "db/DB - costGoldDB.tsv";

	/// <summary>
	/// Maps a minion name to its minion index and is filled by LoadMinionCSV. The stage, dungeon
	/// and rev-minion loaders look names up here, so it must be complete before they run, and names
	/// must be unique.
	/// </summary>
	private Dictionary<string, int> m_minionNameMap;
	/// <summary>
	/// Maps a relic name to its relic index; filled by LoadRelicCSV and read by LoadRevRelicCSV.
	/// </summary>
	private Dictionary<string, int> m_relicNameMap;

	/// <summary>
	/// Holds stages in sheet row order; Save writes them in that order, not sorted by the parsed
	/// stage index.
	/// </summary>
	private List<BTParamStage>		m_stageCSV;
	/// <summary>
	/// Keyed by quest index. Save looks up keys 0 through Count-1, so the quest indices in the
	/// sheet must run without gaps from 0.
	/// </summary>
	private Dictionary<int, BTParamQuest>  	m_questCSV;
	/// <summary>
	/// Keyed by minion index, dungeon-only minions included. Save looks up keys 0 through Count-1
	/// for both the minion vector and the rev-minion vector.
	/// </summary>
	private Dictionary<int, BTParamServant> m_servantCSV;
	/// <summary>
	/// Holds one list of minion indices per zero-based rank; dungeon minions are left out.
	/// </summary>
	private List<List<int>> 		m_minionRankList; // for same rank
	/// <summary>
	/// Keyed by relic index. Save looks up keys 0 through Count-1, for the rev-relic vector as
	/// well.
	/// </summary>
	private Dictionary<int, BTParamRelic>	m_relicCSV;
	/// <summary>
	/// Holds one list per relic rank, indexed by the rank exactly as read from the sheet, with no
	/// minus one applied as it is for minions.
	/// </summary>
	private List<List<int>> 		m_relicRankList; // for same rank
	/// <summary>
	/// Keyed by tower index; Save looks up keys 0 through Count-1.
	/// </summary>
	private Dictionary<int, BTParamTower>	m_towerCSV;
	/// <summary>
	/// Only magic rows whose open cell is nonzero are added here.
	/// </summary>
	private Dictionary<int, BTParamMagic>	m_magicCSV;
	/// <summary>
	/// Every magic row appends one level entry under its magic index, so a level's number is its
	/// position in that list.
	/// </summary>
	private Dictionary<int, List<BTParamMagicLevel>>	m_magicLevelCSV;
	/// <summary>
	/// The outer key is the dungeon number 0 to 4 and the inner key is the stage index from that
	/// dungeon's sheet.
	/// </summary>
	private Dictionary<int, Dictionary<int, BTParamDungeon>> 	m_dungeonCSV;
	/// <summary>
	/// Maps a servant index to the material minion indices of its rev row; servants with no row are
	/// written with every slot set to -1.
	/// </summary>
	private Dictionary<int, List<int>>		m_revMinionCSV;
	/// <summary>
	/// Maps a relic index to the material relic indices of its rev row; relics with no row are
	/// written with every slot set to -1.
	/// </summary>
	private Dictionary<int, List<int>>		m_revRelicCSV;

	// compute upgrade data
	private int[]				m_costReinforceList;
	/// <summary>
	/// CalcUpgradeCostMinion fills this with one F/J pair per level, Defs.NUM_COST_LEVUP_LIST
	/// entries long. It is written F first into the cost level-up vector.
	/// </summary>
	private NumJisuST[]			m_costLevUpList; // size 2000
	/// <summary>
	/// The value assigned to entry 0 of the spec base table in CalcSpecMinion.
	/// </summary>
	private const int BASE_LEVUP_START = 1000; // 1.0 * 1000
	/// <summary>
	/// Each spec base entry is multiplied by this value and passed through ShiftUnitDown(1) to form
	/// the increment to the next entry.
	/// </summary>
	private const int RATIO_LEVUP = 30; // 1.0 * 30
	private const int COST_LEVUP_START = 100; // 1.0 * 100
	private const int RATIO_COST_LEVUP = 1100;// 1.1 * 1000

	/// <summary>
	/// CalcSpecMinion fills this with Defs.NUM_SPEC_BASE_LIST F/J pairs, and Save writes them as
	/// the spec base vector.
	/// </summary>
	private NumJisuST[]			m_levUpBaseList; // size 10000

	/// <summary>
	/// One anchor row of the cost-gold sheet. _index is the sheet index times ten, so it names a
	/// level; _f and _j are passed to BTDouble as its two parts.
	/// </summary>
	private struct CostGoldLevel
	{
		public CostGoldLevel(int index, int f, int j) {
			_index = index; _f = f; _j = j;
		}
		/// <summary>
		/// The level at which this anchor cost applies; two consecutive anchors bound the range of
		/// levels that is interpolated.
		/// </summary>
		public int _index;
		public int _f;
		public int _j;
	}

	/// <summary>
	/// An integer pair taken from BTDouble.GetIntNum_jiSu. Each vector element stores F before J,
	/// which is why the writers add J first.
	/// </summary>
	struct NumJisuST
	{
		public int F;
		public int J;
	}
	
	/// <summary>
	/// The name maps are created here, not inside the loaders, because LoadMinionCSV and
	/// LoadRelicCSV add to them and later loaders read them. Save must finish writing the file
	/// before Load runs, since Load throws if the file is missing.
	/// </summary>
	void Start () {
		m_minionNameMap = new Dictionary<string, int>();
		m_relicNameMap = new Dictionary<string, int>();

		Save();

		Load ();

		return;
	}

	/// <summary>
	/// Runs the whole build: computes the tables, loads the sheets, serializes, and writes the file
	/// last. A missing sheet, an unknown name or a duplicate key throws before anything is written,
	/// so an older file is left as it was.
	/// </summary>
	void Save()
	{

		// Of these three computations, only CalcUpgradeCostMinion reads a sheet (the cost-gold
		// sheet); none of them uses the name maps.
		CalcSpecMinion();
		CalcUpgradeCostMinion();
		CalcReinforceCostMinion();

		LoadQuestCSV ();
		// Order matters: this call fills m_minionNameMap and the next one fills m_relicNameMap,
		// and the dungeon, rev and stage loaders below resolve names against both maps.
		LoadMinionCSV();
		LoadRelicCSV ();
		LoadTowerCSV ();
		LoadMagicCSV ();
		// Each call reads one dungeon sheet into m_dungeonCSV under the given number; Save later
		// reads numbers 0 to 4 in a fixed loop.
		LoadDungeonCSV(0, DUNGEON_0_CSV);
		LoadDungeonCSV(1, DUNGEON_1_CSV);
		LoadDungeonCSV(2, DUNGEON_2_CSV);
		LoadDungeonCSV(3, DUNGEON_3_CSV);
		LoadDungeonCSV(4, DUNGEON_4_CSV);
		LoadRevMinionCSV ();
		LoadRevRelicCSV ();

		// Stage rows name their minions, so this call must come after m_minionNameMap is complete.
		LoadStageCSV();

		// The initial capacity is one byte and the builder grows its buffer as needed. FlatBuffers
		// writes from the end of the buffer toward the front, so each vector below is filled last
		// element first and each struct's fields are added last field first.
		FlatBufferBuilder fbb = new FlatBufferBuilder (1);

		// MAGIC
		BT_DB.MagicDB.StartMagicListVector (fbb, m_magicCSV.Count);
		// Looks up keys Count-1 down to 0, so the magic indices must be exactly 0 to Count-1. In
		// the finished vector, each struct reads index, open, costStart, costUnit.
		for (int ii = m_magicCSV.Count - 1; ii >= 0; --ii) {
			BTParamMagic _BTParamMagic = m_magicCSV[ii];
			fbb.AddInt(_BTParamMagic._costUnit);
			fbb.AddInt(_BTParamMagic._costStart);
			fbb.AddInt(_BTParamMagic._open);
			fbb.AddInt(_BTParamMagic._index);
		}
		// EndVector closes the open vector. A table can only be started after that, because
		// FlatBuffers does not allow building another object inside an open vector.
		FlatBuffers.VectorOffset magicList = fbb.EndVector();
		
		BT_DB.MagicDB.StartMagicDB (fbb);
		BT_DB.MagicDB.AddMagicList (fbb, magicList);
		FlatBuffers.Offset<BT_DB.MagicDB> magicDB = BT_DB.MagicDB.EndMagicDB (fbb);

		// MAGIC LEVEL
		int magicNum = m_magicLevelCSV.Count;
		// The vector length has to be given when the vector is started, so the sizes of all
		// per-magic level lists are summed first, over keys 0 to magicNum-1.
		int totalMagicLevelNum = 0;
		for (int ii = 0; ii < magicNum; ++ii) {
			List<BTParamMagicLevel> _list = m_magicLevelCSV[ii];
			totalMagicLevelNum += _list.Count;
		}
		BT_DB.MagicLevelDB.StartLevelListVector (fbb, totalMagicLevelNum);
		// Walks magics and their levels in reverse, so the finished vector is ordered by magic
		// index and then by level. Each element reads index, level position, param0, param1,
		// param2.
		for (int ii = magicNum - 1; ii >= 0; --ii) {
			List<BTParamMagicLevel> _list = m_magicLevelCSV[ii];
			for (int jj = _list.Count - 1; jj >= 0; --jj) {
				BTParamMagicLevel _BTParamMagicLevel = _list[jj];
				fbb.AddInt(_BTParamMagicLevel._param2);
				fbb.AddInt(_BTParamMagicLevel._param1);
				fbb.AddInt(_BTParamMagicLevel._param0);
				// The level written is the entry's position in its list. For example, the third
				// row of a magic gets 2, whatever its level cell held.
				fbb.AddInt(jj);
				fbb.AddInt(_BTParamMagicLevel._index);
			}
		}
		FlatBuffers.VectorOffset magicLevelList = fbb.EndVector();
		
		BT_DB.MagicLevelDB.StartMagicLevelDB (fbb);
		BT_DB.MagicLevelDB.AddLevelList (fbb, magicLevelList);
		FlatBuffers.Offset<BT_DB.MagicLevelDB> magicLevelDB = BT_DB.MagicLevelDB.EndMagicLevelDB (fbb);

		// stage db , minion stage list
		BT_DB.StageDB.StartStageMinionListVector (fbb, m_stageCSV.Count);
		// Writes one struct per stage in list order: the count of used slots first, then ten
		// minion-index/count pairs.
		for (int ii = m_stageCSV.Count - 1; ii >= 0; --ii) {
			List<MinionStage> _minionStageList = m_stageCSV[ii].m_minionStageList;
			// Slots not filled by the stage keep -1 as the minion index and 0 as the count; Load
			// only reads the first NumElement slots.
			int[] _mEleList = new int[Defs.NUM_STAGE_MINION_NUM];
			int[] _mNumList = new int[Defs.NUM_STAGE_MINION_NUM];
			for(int elementIndex = 0; elementIndex < Defs.NUM_STAGE_MINION_NUM ;++elementIndex){
				_mEleList[elementIndex] = -1;
				_mNumList[elementIndex] = 0;
			}

			for(int ii2 = 0; ii2 < _minionStageList.Count; ++ii2 ){
				// If the list is longer than the slot count, this logs an error and the store just
				// below then throws IndexOutOfRangeException, which ends Save.
				if(ii2 >= Defs.NUM_STAGE_MINION_NUM ) {
					Debug.LogError (" minionStage.Count MUST small " + Defs.NUM_STAGE_MINION_NUM );
				}

				_mEleList[ii2] = _minionStageList[ii2].m_minionIndex;
				_mNumList[ii2] = _minionStageList[ii2].m_minionNum;
			}

			// autogen_begin stageDB/stageminion
		fbb.AddInt(_mNumList[9]);
		// These writes, which start one line above with slot 9's count, run down to slot 0 with
		// the count before the index in each slot. The finished struct therefore holds index then
		// count for slots 0 up to 9, and the arrays need at least ten entries.
		fbb.AddInt(_mEleList[9]);
		fbb.AddInt(_mNumList[8]);
		fbb.AddInt(_mEleList[8]);
		fbb.AddInt(_mNumList[7]);
		fbb.AddInt(_mEleList[7]);
		fbb.AddInt(_mNumList[6]);
		fbb.AddInt(_mEleList[6]);
		fbb.AddInt(_mNumList[5]);
		fbb.AddInt(_mEleList[5]);
		fbb.AddInt(_mNumList[4]);
		fbb.AddInt(_mEleList[4]);
		fbb.AddInt(_mNumList[3]);
		fbb.AddInt(_mEleList[3]);
		fbb.AddInt(_mNumList[2]);
		fbb.AddInt(_mEleList[2]);
		fbb.AddInt(_mNumList[1]);
		fbb.AddInt(_mEleList[1]);
		fbb.AddInt(_mNumList[0]);
		fbb.AddInt(_mEleList[0]);
			// autogen_end

			fbb.AddInt( _minionStageList.Count );
		}

		FlatBuffers.VectorOffset stageMinionVectorOffset = fbb.EndVector ();
		BT_DB.StageDB.StartStageDB (fbb);
		BT_DB.StageDB.AddStageMinionList (fbb, stageMinionVectorOffset);
		FlatBuffers.Offset<BT_DB.StageDB> stageDB = BT_DB.StageDB.EndStageDB (fbb); 

		// revMinion db , minion rev list
		BT_DB.RevMinionDB.StartRevMinionListVector (fbb, m_servantCSV.Count);
		// Iterates over servant indices rather than rev rows, so every minion gets an element, and
		// a minion with no rev row keeps all slots at -1.
		for (int ii = m_servantCSV.Count - 1; ii >= 0; --ii) {

			int[] _mEleList = new int[Defs.NUM_REV_NUM];
			for(int elementIndex = 0; elementIndex < Defs.NUM_REV_NUM ;++elementIndex){
				_mEleList[elementIndex] = -1;
			}
			if(m_revMinionCSV.ContainsKey(ii) == true){
				List<int> _list = m_revMinionCSV[ii];
				for(int ii2 = 0; ii2 < _list.Count; ++ii2 ){
					if(ii2 >= Defs.NUM_REV_NUM ) {
						Debug.LogError (" revList.Count MUST small " + Defs.NUM_REV_NUM );
					}
					_mEleList[ii2] = _list[ii2];
				}
			}

			// autogen_begin revMinionDB/revminion
		fbb.AddInt(_mEleList[5]);
		// Writes six ints per element, ending with slot 0 so that slot 0 comes first in the
		// finished struct; Defs.NUM_REV_NUM must be at least 6 for these reads.
		fbb.AddInt(_mEleList[4]);
		fbb.AddInt(_mEleList[3]);
		fbb.AddInt(_mEleList[2]);
		fbb.AddInt(_mEleList[1]);
		fbb.AddInt(_mEleList[0]);
			// autogen_end
		}

		FlatBuffers.VectorOffset revMinionVectorOffset = fbb.EndVector ();
		BT_DB.RevMinionDB.StartRevMinionDB (fbb);
		BT_DB.RevMinionDB.AddRevMinionList (fbb, revMinionVectorOffset);
		FlatBuffers.Offset<BT_DB.RevMinionDB> revMinionDB = BT_DB.RevMinionDB.EndRevMinionDB (fbb); 

		// revRelic db , relic rev list
		BT_DB.RevRelicDB.StartRevRelicListVector (fbb, m_relicCSV.Count);
		// Uses the same layout as the minion rev vector, one element for each relic index from 0
		// to Count-1.
		for (int ii = m_relicCSV.Count - 1; ii >= 0; --ii) {

			int[] _mEleList = new int[Defs.NUM_REV_NUM];
			for(int elementIndex = 0; elementIndex < Defs.NUM_REV_NUM ;++elementIndex){
				_mEleList[elementIndex] = -1;
			}
			if(m_revRelicCSV.ContainsKey(ii) == true){
				List<int> _list = m_revRelicCSV[ii];
				for(int ii2 = 0; ii2 < _list.Count; ++ii2 ){
					if(ii2 >= Defs.NUM_REV_NUM ) {
						Debug.LogError (" revList.Count MUST small " + Defs.NUM_REV_NUM );
					}
					_mEleList[ii2] = _list[ii2];
				}
			}

			// autogen_begin revRelicDB/revrelic
		fbb.AddInt(_mEleList[5]);
		fbb.AddInt(_mEleList[4]);
		fbb.AddInt(_mEleList[3]);
		fbb.AddInt(_mEleList[2]);
		fbb.AddInt(_mEleList[1]);
		fbb.AddInt(_mEleList[0]);
			// autogen_end
		}
		
		FlatBuffers.VectorOffset revRelicVectorOffset = fbb.EndVector ();
		BT_DB.RevRelicDB.StartRevRelicDB (fbb);
		BT_DB.RevRelicDB.AddRevRelicList (fbb, revRelicVectorOffset);
		FlatBuffers.Offset<BT_DB.RevRelicDB> revRelicDB = BT_DB.RevRelicDB.EndRevRelicDB (fbb); 
		
		// upgrade db, 3000 x int32 stuff
		FlatBuffers.VectorOffset costReinforceList = BT_DB.UpgradeDB.CreateCostReinforceListVector (fbb, m_costReinforceList);

		// Each element is an F/J pair; J is added before F so that F comes first in the struct.
		// The spec base vector below follows the same rule.
		BT_DB.UpgradeDB.StartCostLevupListVector (fbb, Defs.NUM_COST_LEVUP_LIST);
		for (int ii = Defs.NUM_COST_LEVUP_LIST - 1; ii >= 0; --ii) {
			fbb.AddInt (m_costLevUpList [ii].J);
			fbb.AddInt (m_costLevUpList [ii].F);
		}

		FlatBuffers.VectorOffset costLevupList = fbb.EndVector ();
		int numSpecBaseList = Defs.NUM_SPEC_BASE_LIST;
		BT_DB.UpgradeDB.StartSpecBaseListVector (fbb, numSpecBaseList);

		for (int ii = numSpecBaseList - 1; ii >= 0; --ii) {
			fbb.AddInt (m_levUpBaseList [ii].J);
			fbb.AddInt (m_levUpBaseList [ii].F);
		}
		FlatBuffers.VectorOffset levupBaseList = fbb.EndVector ();

		// All three vectors are finished before StartUpgradeDB, because other objects cannot be
		// created while a table is being built.
		BT_DB.UpgradeDB.StartUpgradeDB (fbb);
		BT_DB.UpgradeDB.AddCostReinforceList (fbb, costReinforceList);
		BT_DB.UpgradeDB.AddCostLevupList (fbb, costLevupList);
		BT_DB.UpgradeDB.AddSpecBaseList (fbb, levupBaseList);

		FlatBuffers.Offset<BT_DB.UpgradeDB> upgradeDB = BT_DB.UpgradeDB.EndUpgradeDB (fbb); // upgrade db

		// quest db
		BT_DB.QuestDB.StartQuestListVector (fbb, m_questCSV.Count);
		// Nineteen ints per element; in the finished struct the index comes first and m_buffValue
		// last.
		for (int ii = m_questCSV.Count - 1; ii >= 0; --ii) {
			BTParamQuest _BTParamQuest = m_questCSV[ii];
			fbb.AddInt(_BTParamQuest.m_buffValue);
			fbb.AddInt(_BTParamQuest.m_buffIndex);
			fbb.AddInt(_BTParamQuest.m_buffOpenCondition);
			fbb.AddInt(_BTParamQuest.m_levBuffActive);
			fbb.AddInt(_BTParamQuest.m_autoDiaCost);
			fbb.AddInt(_BTParamQuest.m_costAutoJ);
			fbb.AddInt(_BTParamQuest.m_costAutoF);
			fbb.AddInt(_BTParamQuest.m_costUpgradeJ);
			fbb.AddInt(_BTParamQuest.m_costUpgradeF);
			fbb.AddInt(_BTParamQuest.m_rewardPlusJ);
			fbb.AddInt(_BTParamQuest.m_rewardPlusF);
			fbb.AddInt(_BTParamQuest.m_costOpenJ);
			fbb.AddInt(_BTParamQuest.m_costOpenF);
			fbb.AddInt(_BTParamQuest.m_rewardJ);
			fbb.AddInt(_BTParamQuest.m_rewardF);
			fbb.AddInt(_BTParamQuest.m_time);
			fbb.AddInt(_BTParamQuest.m_rpsJ);
			fbb.AddInt(_BTParamQuest.m_rpsF);
			fbb.AddInt(_BTParamQuest.m_index);
		}

		FlatBuffers.VectorOffset questList = fbb.EndVector ();
		BT_DB.QuestDB.StartQuestDB (fbb);
		BT_DB.QuestDB.AddQuestList (fbb, questList);
		FlatBuffers.Offset<BT_DB.QuestDB> questDBOffset = BT_DB.QuestDB.EndQuestDB (fbb); // quest db

		// minion rank set
		FlatBuffers.StringOffset[] strListMinionRankList = new StringOffset[m_minionRankList.Count];
		for (int ii = 0; ii < m_minionRankList.Count; ++ii) {
			StringBuilder _stringBuilder = new StringBuilder();

			List<int> _list = m_minionRankList[ii];
			for(int jj = 0 ; jj < _list.Count; ++jj){
				if(jj != 0){
					_stringBuilder.Append(",");
				}
				int _value = _list[jj];
				_stringBuilder.Append( string.Format( "{0}",  _value) );
			}

			strListMinionRankList[ii] = fbb.CreateString( _stringBuilder.ToString() );
		}

		VectorOffset minionRankSetVectorOffset = BT_DB.MinionDB.CreateMinionRankSetVector( fbb, strListMinionRankList );

		// minion db
		BT_DB.MinionDB.StartMinionListVector (fbb, m_servantCSV.Count);
		// Each element has 32 fields mixing ints and floats. This order is the reverse of the
		// struct, so an added or moved field must match its position in the generated schema.
		for (int ii = m_servantCSV.Count - 1; ii >= 0; --ii) {
			BTParamServant _BTParamServant = m_servantCSV[ii];
			fbb.AddInt(_BTParamServant.m_isPassiveMagicSheield);
			fbb.AddInt(_BTParamServant.m_isPassivePhysicShield);
			fbb.AddInt(_BTParamServant.m_isImmunForceMove);
			fbb.AddInt(_BTParamServant.m_isImmunStun);
			fbb.AddInt(_BTParamServant.m_isImmunFreeze);
			fbb.AddInt(_BTParamServant.m_isNotMove);
			// Cast explicitly so that AddFloat receives a float.
			fbb.AddFloat((float)_BTParamServant.m_skill2Value2);
			fbb.AddInt(_BTParamServant.m_skillMultipleValue2);
			fbb.AddInt(_BTParamServant.m_skill2Interval);
			fbb.AddInt(_BTParamServant.m_skilIndex2);
			fbb.AddFloat(_BTParamServant.m_skillVal2);
			fbb.AddInt(_BTParamServant.m_skillMultipleValue);
			fbb.AddFloat(_BTParamServant.m_delaySkill);
			fbb.AddInt(_BTParamServant.m_skilTargetType);
			fbb.AddInt(_BTParamServant.m_skilIndex);
			fbb.AddFloat(_BTParamServant.m_delayAtk);
			fbb.AddInt(_BTParamServant.m_atkIndex);
			fbb.AddInt(_BTParamServant.m_def_magic_base);
			fbb.AddInt(_BTParamServant.m_def_physic_base);
			fbb.AddInt(_BTParamServant.m_isMultiAtk);
			fbb.AddInt(_BTParamServant.m_isAtkMagic);
			fbb.AddInt(_BTParamServant.m_atk_base);
			fbb.AddInt(_BTParamServant.m_hp_base);
			fbb.AddInt(_BTParamServant.m_isProvoke);
			fbb.AddInt(_BTParamServant.m_isLikeTower);
			fbb.AddInt(_BTParamServant.m_hasAtk);
			fbb.AddInt(_BTParamServant.m_indexSpeed);
			fbb.AddFloat(_BTParamServant.m_reachDetect);
			fbb.AddInt(_BTParamServant.m_isRanger);
			// The species enum is written as its integer value.
			fbb.AddInt((int)_BTParamServant.m_species);
			fbb.AddInt(_BTParamServant.m_rank);
			fbb.AddInt(_BTParamServant.m_index);
		}

		FlatBuffers.VectorOffset minionDBList = fbb.EndVector ();
		BT_DB.MinionDB.StartMinionDB (fbb);
		BT_DB.MinionDB.AddMinionRankSet (fbb, minionRankSetVectorOffset);
		BT_DB.MinionDB.AddMinionList (fbb, minionDBList);
		FlatBuffers.Offset<BT_DB.MinionDB> minionDB = BT_DB.MinionDB.EndMinionDB (fbb); // minion db

		// relic db//////////////
		FlatBuffers.StringOffset[] strListRelicRankList = new StringOffset[m_relicRankList.Count];
		for (int ii = 0; ii < m_relicRankList.Count; ++ii) {
			StringBuilder _stringBuilder = new StringBuilder();
			
			List<int> _list = m_relicRankList[ii];
			for(int jj = 0 ; jj < _list.Count; ++jj){
				if(jj != 0){
					_stringBuilder.Append(",");
				}
				int _value = _list[jj];
				_stringBuilder.Append( string.Format( "{0}",  _value) );
			}
			
			strListRelicRankList[ii] = fbb.CreateString( _stringBuilder.ToString() );
		}
		
		VectorOffset relicRankSetVectorOffset = BT_DB.RelicDB.CreateRelicRankSetVector( fbb, strListRelicRankList );
		
		// relic db : 11 numbers x num relic
		BT_DB.RelicDB.StartRelicListVector (fbb, m_relicCSV.Count);
		// Looks up keys 0 to Count-1. The three effect fields come from the BTItemEffect that
		// LoadRelicCSV builds for each row.
		for (int ii = m_relicCSV.Count - 1; ii >= 0; --ii) {
			BTParamRelic _BTParamRelic = m_relicCSV[ii];
			fbb.AddInt(_BTParamRelic.m_effect._unitUpgrade);
			fbb.AddInt(_BTParamRelic.m_effect._value);
			fbb.AddInt(_BTParamRelic.m_effect._index);
			fbb.AddInt(_BTParamRelic.m_costUpJ);
			fbb.AddInt(_BTParamRelic.m_costUpF);
			fbb.AddInt(_BTParamRelic.m_costJ);
			fbb.AddInt(_BTParamRelic.m_costF);
			fbb.AddInt(_BTParamRelic.m_token);
			fbb.AddInt(_BTParamRelic.m_gearIndex);
			fbb.AddInt(_BTParamRelic.m_rank);
			fbb.AddInt(_BTParamRelic.m_index);
		}
		
		FlatBuffers.VectorOffset relicDBList = fbb.EndVector ();
		BT_DB.RelicDB.StartRelicDB (fbb);
		BT_DB.RelicDB.AddRelicRankSet (fbb, relicRankSetVectorOffset);
		BT_DB.RelicDB.AddRelicList (fbb, relicDBList);
		FlatBuffers.Offset<BT_DB.RelicDB> relicDB = BT_DB.RelicDB.EndRelicDB (fbb); // relic db


		// tower db
		BT_DB.TowerDB.StartTowerListVector (fbb, m_towerCSV.Count);
		// Fourteen fields per tower. Towers whose guard, skill or range group was blank carry -1
		// as that group's index.
		for (int ii = m_towerCSV.Count - 1; ii >= 0; --ii) {
			BTParamTower _BTParamTower = m_towerCSV[ii];
			fbb.AddFloat(_BTParamTower.m_skillValueMultiple);
			fbb.AddFloat(_BTParamTower.m_delaySkill);
			fbb.AddInt(_BTParamTower.m_skillIndex);
			fbb.AddFloat(_BTParamTower.m_delayRange);
			fbb.AddInt(_BTParamTower.m_rangeIndex);
			fbb.AddInt(_BTParamTower.m_guardNum);
			fbb.AddInt(_BTParamTower.m_guardIndex);
			fbb.AddInt(_BTParamTower.m_defMagicBase);
			fbb.AddInt(_BTParamTower.m_defPhysicBase);
			fbb.AddInt(_BTParamTower.m_atkBase);
			fbb.AddInt(_BTParamTower.m_hpBase);
			fbb.AddFloat(_BTParamTower.m_reachDetect);
			fbb.AddInt(_BTParamTower.m_rank);
			fbb.AddInt(_BTParamTower.m_index);
		}
		
		FlatBuffers.VectorOffset towerDBList = fbb.EndVector ();
		BT_DB.TowerDB.StartTowerDB (fbb);
		BT_DB.TowerDB.AddTowerList (fbb, towerDBList);
		FlatBuffers.Offset<BT_DB.TowerDB> towerDB = BT_DB.TowerDB.EndTowerDB (fbb); // tower db

		// dungeon db
		List<FlatBuffers.Offset<BT_DB.DungeonDB>> dungeonOffsetList = new List<Offset<BT_DB.DungeonDB>>();
		// Builds five separate DungeonDB tables, each with SubDungeon filling its vector. The
		// offsets are kept in a list so the root table can refer to them once all five are
		// finished.
		for (int ii = 0; ii < 5; ++ii) {
			Dictionary<int, BTParamDungeon> _dictionary = m_dungeonCSV[ii];

			BT_DB.DungeonDB.StartDungeonListVector (fbb, _dictionary.Count);
			SubDungeon (fbb, _dictionary);
			FlatBuffers.VectorOffset dungeonList = fbb.EndVector ();

			BT_DB.DungeonDB.StartDungeonDB (fbb);
			BT_DB.DungeonDB.AddDungeonList (fbb, dungeonList);
			dungeonOffsetList.Add(BT_DB.DungeonDB.EndDungeonDB (fbb)); // dungeon db
		}

		StringOffset sig = new StringOffset();
		// Created before StartBTDB, because no string can be created while the root table is open.
		sig = fbb.CreateString(FILE_SIGNATURE);

		// BTDB///////////////
		BT_DB.BTDB.StartBTDB (fbb);
		// The root table only refers to the finished sub-tables by offset. Field positions are
		// fixed by the schema, not by the order of these Add calls.
		BT_DB.BTDB.AddStage (fbb, stageDB);
		BT_DB.BTDB.AddUpgrade (fbb, upgradeDB);
		BT_DB.BTDB.AddRelic(fbb, relicDB);
		BT_DB.BTDB.AddMinion(fbb, minionDB);
		BT_DB.BTDB.AddRevMinion(fbb, revMinionDB);
		BT_DB.BTDB.AddRevRelic(fbb, revRelicDB);
		BT_DB.BTDB.AddTower(fbb, towerDB);
		BT_DB.BTDB.AddQuest(fbb, questDBOffset);
		BT_DB.BTDB.AddMagic(fbb, magicDB);
		BT_DB.BTDB.AddMagicLev(fbb, magicLevelDB);

		BT_DB.BTDB.AddDungeon0(fbb, dungeonOffsetList[0]);
		BT_DB.BTDB.AddDungeon1(fbb, dungeonOffsetList[1]);
		BT_DB.BTDB.AddDungeon2(fbb, dungeonOffsetList[2]);
		BT_DB.BTDB.AddDungeon3(fbb, dungeonOffsetList[3]);
		BT_DB.BTDB.AddDungeon4(fbb, dungeonOffsetList[4]);

		BT_DB.BTDB.AddSignature(fbb, sig);
		FlatBuffers.Offset<BT_DB.BTDB> btdb = BT_DB.BTDB.EndBTDB (fbb);
		
		// Finishes the buffer at the root offset and writes the identifier that Load's
		// BTDBBufferHasIdentifier check later reads.
		BT_DB.BTDB.FinishBTDBBuffer(fbb, btdb);

		// The builder fills its array from the end, so the finished bytes are the last Offset
		// bytes, starting at DataBuffer.Position. The stream covers just that slice, and ToArray
		// copies it out.
		MemoryStream ms = new MemoryStream (fbb.DataBuffer.Data, fbb.DataBuffer.Position,fbb.Offset);

		try {
			// Overwrites any existing file. Despite the .csv name, the content is binary
			// FlatBuffers data.
			File.WriteAllBytes(Application.persistentDataPath + "/" + FILE_NAME, ms.ToArray());
			Debug.Log ("SAVED !");
		}
		finally {
			// Disposing in finally releases the stream even when the write throws.
			if(ms != null) ((IDisposable)ms).Dispose ();
		}
	}

	/// <summary>
	/// Adds one struct per dungeon stage to the vector the caller has started, looking up keys
	/// Count-1 down to 0. The stage indices in each dungeon sheet must therefore run from 0 to
	/// Count-1.
	/// </summary>
	void SubDungeon(FlatBuffers.FlatBufferBuilder fbb, Dictionary<int, BTParamDungeon> dungeon )
	{
		for (int ii = dungeon.Count - 1; ii >= 0; --ii) {
			List<MinionStage> _minionStageList = dungeon[ii].m_minionStageList;
			int DUNGEON_NUM = 6;

			// LoadDungeonCSV stores at most three minion pairs per stage, and the writes below use
			// slots 0 to 2; any slot the row did not fill holds -1 as the index and 0 as the
			// count.
			int[] _mEleList = new int[DUNGEON_NUM];
			int[] _mNumList = new int[DUNGEON_NUM];
			for(int elementIndex = 0; elementIndex < DUNGEON_NUM ;++elementIndex){
				_mEleList[elementIndex] = -1;
				_mNumList[elementIndex] = 0;
			}
			
			for(int ii2 = 0; ii2 < _minionStageList.Count; ++ii2 ){
				if(ii2 >= DUNGEON_NUM ) {
					Debug.LogError (" minionStage.Count MUST small " + DUNGEON_NUM );
				}
				
				_mEleList[ii2] = _minionStageList[ii2].m_minionIndex;
				_mNumList[ii2] = _minionStageList[ii2].m_minionNum;
			}
		
		///////////////////////////// AUTOGEN BEGIN
		fbb.AddInt(_mNumList[2]);
		// In the finished struct the field order is reinforce, rewardF, rewardJ, mapIndex,
		// bossIndex, then three index/count pairs, matching the accessors SubLoadDungeon reads.
		fbb.AddInt(_mEleList[2]);
		fbb.AddInt(_mNumList[1]);
		fbb.AddInt(_mEleList[1]);
		fbb.AddInt(_mNumList[0]);
		fbb.AddInt(_mEleList[0]);
		fbb.AddInt(dungeon[ii].m_bossIndex);
		fbb.AddInt(dungeon[ii].m_mapIndex);
		fbb.AddInt(dungeon[ii].m_rewardJ);
		fbb.AddInt(dungeon[ii].m_rewardF);
		fbb.AddInt(dungeon[ii].m_reinforce);
				///////////////////////////// AUTOGEN END
		}
	}

	/// <summary>
	/// Reads back the file Save wrote and logs samples from each table. The decoded values go only
	/// to the log; no field is set.
	/// </summary>
	void Load()
	{
		// NOT REG - READ
		if (File.Exists (Application.persistentDataPath + "/" + FILE_NAME) == false) {
			throw new System.Exception( "Load failed : FILE_NAME not exis, something went wrong" );
		}

		// ReadAllBytes loads the whole file; the accessors below read fields from this buffer as
		// they are called.
		ByteBuffer bb = new ByteBuffer( File.ReadAllBytes(Application.persistentDataPath + "/" + FILE_NAME) );
		// Rejects a file whose identifier does not match the generated schema's identifier before
		// any field is read.
		if (!BT_DB.BTDB.BTDBBufferHasIdentifier (bb)) {
			throw new System.Exception( "Identifier test failed, you sure the identifier is identical to the generated schema's one?" );
		}
		
		BT_DB.BTDB btdb = BT_DB.BTDB.GetRootAsBTDB (bb);
		Debug.Log ("LOADED DATA : ");

		// relic db
		BT_DB.RelicDB relicDB = new BT_DB.RelicDB ();
		btdb.GetRelic (relicDB);
		// Splits each rank string on the comma character. An empty rank string gives a single
		// empty cell and is skipped; "3,7", for example, is logged as " 3 7".
		for (int ii = 0; ii < (int)relicDB.RelicRankSetLength; ++ii) {
			StringBuilder _builder = new StringBuilder();
			string[] _splitted = relicDB.GetRelicRankSet(ii).Split(","[0]);
			if(_splitted[0] == string.Empty){
				continue;
			}
			for(int jj = 0 ; jj < _splitted.Length; ++jj){
				_builder.Append( string.Format( " {0}",  _splitted[jj] ) );
			}
			Debug.Log("Relic Rank List : " + ii + " : " + _builder.ToString() );
		}

		{
			// Reads the last relic, so the relic list must not be empty for this position to be
			// valid; the same holds for the minion read below.
			int lastIndex = relicDB.RelicListLength - 1;
			BT_DB.RelicParam _param = relicDB.GetRelicList (lastIndex);
			Debug.Log("Last Relic Param" +
			          " lastIndex: " + lastIndex +
			          " Rank: " + _param.Rank +
			          " GearIndex : " + _param.GearIndex +
			          " Token: " + _param.Token +

			          " CostF: " + _param.CostF +
			          " CostJ: " + _param.CostJ +
			          " Effect: " + _param.Effect +
			          " EffectUp: " + _param.EffectUp +
			          " EffectV: " + _param.EffectV );
		}

		// minion db
		BT_DB.MinionDB minionDB = new BT_DB.MinionDB ();
		btdb.GetMinion (minionDB);
		for (int ii = 0; ii < (int)minionDB.MinionRankSetLength; ++ii) {
			StringBuilder _builder = new StringBuilder();
			string[] _splitted = minionDB.GetMinionRankSet(ii).Split(","[0]);
			if(_splitted[0] == string.Empty){
				continue;
			}
			for(int jj = 0 ; jj < _splitted.Length; ++jj){
				_builder.Append( string.Format( " {0}",  _splitted[jj] ) );
			}
			Debug.Log("Minion Rank List : " + ii + " : " + _builder.ToString() );
		}

		{
			int lastIndex = minionDB.MinionListLength - 1;
			BT_DB.MinionParam _param = minionDB.GetMinionList (lastIndex);
			Debug.Log("Last Minion Param" +
			          " lastIndex: " + lastIndex +
			          " Rank: " + _param.Rank +
			          " 종족 : " + _param.Species +
			          " Index : " + _param.Index +
			          " HP: " + _param.HpBase +
			          " atk: " + _param.AtkBase +
			          " atkDelay: " + _param.DelayAtk );
		}

		// quest db
		BT_DB.QuestDB questDB = new BT_DB.QuestDB();
		btdb.GetQuest( questDB );
		Debug.Log ("questDB.QuestListLength : " + (int)questDB.QuestListLength );
		// Reads the quest at position 25, so the quest sheet needs at least 26 rows.
		BT_DB.QuestParam qParam = questDB.GetQuestList (25);

		// stage db
		BT_DB.StageDB stageDB = new BT_DB.StageDB ();
		btdb.GetStage (stageDB);

		// stage minion records
		Debug.Log ("stageDB.StageMinionListLength : " + (int)stageDB.StageMinionListLength );

		// Rebuilds each stage's minion list from the first NumElement of its ten slots, matching
		// the count-first layout Save wrote; the list is local to each pass of the loop.
		for (int eachStage = 0; eachStage < stageDB.StageMinionListLength; ++eachStage) {
			
			BT_DB.StageMinionParam stageMinion = stageDB.GetStageMinionList(eachStage);
			int num = stageMinion.NumElement;
			List<StageMinion> _minionList = new List<StageMinion>();
			for(int ii = 0 ; ii < num ; ++ii){
				if(ii == 0 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion0.MinionIndex,
					                                 stageMinion.ElMinion0.MinionNum) ) ;
				}else 					if(ii == 1 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion1.MinionIndex,
					                                 stageMinion.ElMinion1.MinionNum) ) ;
				}else 					if(ii == 2 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion2.MinionIndex,
					                                 stageMinion.ElMinion2.MinionNum) ) ;
				}else 					if(ii == 3 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion3.MinionIndex,
					                                 stageMinion.ElMinion3.MinionNum) ) ;
				}else 					if(ii == 4 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion4.MinionIndex,
					                                 stageMinion.ElMinion4.MinionNum) ) ;
				}else 					if(ii == 5 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion5.MinionIndex,
					                                 stageMinion.ElMinion5.MinionNum) ) ;
				}else 					if(ii == 6 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion6.MinionIndex,
					                                 stageMinion.ElMinion6.MinionNum) ) ;
				}else 				if(ii == 7 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion7.MinionIndex,
					                                 stageMinion.ElMinion7.MinionNum) ) ;
				}else 					if(ii == 8 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion8.MinionIndex,
					                                 stageMinion.ElMinion8.MinionNum) ) ;
				}else 					if(ii == 9 ){
					_minionList.Add( new StageMinion( stageMinion.ElMinion9.MinionIndex,
					                                 stageMinion.ElMinion9.MinionNum) ) ;
				}
			}
		}

		// magic db
		BT_DB.MagicDB magicDB = new BT_DB.MagicDB ();
		btdb.GetMagic (magicDB);

		// magic level db
		BT_DB.MagicLevelDB magicLevelDB = new BT_DB.MagicLevelDB ();
		btdb.GetMagicLev (magicLevelDB);
		Debug.Log ("MagicLevelDB Count: " + (int)magicLevelDB.LevelListLength );

		// dungeon db
		BT_DB.DungeonDB dungeon0 = new BT_DB.DungeonDB ();
		btdb.GetDungeon0 (dungeon0);
		// Reading the last entry requires every dungeon list to be non-empty.
		BT_DB.DungeonParam dungeonParam = dungeon0.GetDungeonList(dungeon0.DungeonListLength - 1);
		SubLoadDungeon (0, dungeon0);

		BT_DB.DungeonDB dungeon1 = new BT_DB.DungeonDB ();
		btdb.GetDungeon1 (dungeon1);
		dungeonParam = dungeon1.GetDungeonList(dungeon1.DungeonListLength - 1);
		SubLoadDungeon (1, dungeon1);

		BT_DB.DungeonDB dungeon2 = new BT_DB.DungeonDB ();
		btdb.GetDungeon2 (dungeon2);
		dungeonParam = dungeon2.GetDungeonList(dungeon2.DungeonListLength - 1);
		SubLoadDungeon (2, dungeon2);

		BT_DB.DungeonDB dungeon3 = new BT_DB.DungeonDB ();
		btdb.GetDungeon3 (dungeon3);
		dungeonParam = dungeon3.GetDungeonList(dungeon3.DungeonListLength - 1);
		SubLoadDungeon (3, dungeon3);

		BT_DB.DungeonDB dungeon4 = new BT_DB.DungeonDB ();
		btdb.GetDungeon4 (dungeon4);
		dungeonParam = dungeon4.GetDungeonList(dungeon4.DungeonListLength - 1);
		SubLoadDungeon (4, dungeon4);

		// revMinion db
		BT_DB.RevMinionDB revMinionDB = new BT_DB.RevMinionDB ();
		btdb.GetRevMinion (revMinionDB);
		// Positions 9 and 10 here, and 0 and 1 below, are list positions, so these reads need at
		// least 11 minions and 2 relics.
		BT_DB.RevParam _revParam = revMinionDB.GetRevMinionList (9); // squall
		Debug.Log ( "rpMinion rev :" + _revParam.RevIndex + " m0 :" + _revParam.Material0 + " m1 :" + _revParam.Material1 +  " m2 :" + _revParam.Material2 + " m3 :" + _revParam.Material3 + " m4 :" + _revParam.Material4 );
		_revParam = revMinionDB.GetRevMinionList (10); // zell
		Debug.Log ( "rpMinion rev :" + _revParam.RevIndex + " m0 :" + _revParam.Material0 + " m1 :" + _revParam.Material1 +  " m2 :" + _revParam.Material2 + " m3 :" + _revParam.Material3 + " m4 :" + _revParam.Material4 );

		// revRelic db
		BT_DB.RevRelicDB revRelicDB = new BT_DB.RevRelicDB ();
		btdb.GetRevRelic (revRelicDB);
		_revParam = revRelicDB.GetRevRelicList (0); // growing rod
		Debug.Log ( "rpRelic rev :" + _revParam.RevIndex + " m0 :" + _revParam.Material0 + " m1 :" + _revParam.Material1 +  " m2 :" + _revParam.Material2 + " m3 :" + _revParam.Material3 + " m4 :" + _revParam.Material4 );
		_revParam = revRelicDB.GetRevRelicList (1); // boomerang
		Debug.Log ( "rpRelic rev :" + _revParam.RevIndex + " m0 :" + _revParam.Material0 + " m1 :" + _revParam.Material1 +  " m2 :" + _revParam.Material2 + " m3 :" + _revParam.Material3 + " m4 :" + _revParam.Material4 );

		// signature
		string sig = (string)btdb.Signature;
		Debug.Log ("----------signature : " + sig);

		return;
	}

	/// <summary>
	/// Decodes every stage of one dungeon table and logs only the first and the last. All three
	/// minion slots are read, including slots still holding -1 and 0.
	/// </summary>
	void SubLoadDungeon(int dungeonIndex, BT_DB.DungeonDB dungeonDB)
	{
		for (int indexElement = 0; indexElement < dungeonDB.DungeonListLength; ++indexElement) {
			BT_DB.DungeonParam _param = dungeonDB.GetDungeonList(indexElement);
			int reinforce = _param.Reinforce;
			int rewardF = _param.RewardF;
			int rewardJ = _param.RewardJ;
			int mapIndex = _param.MapIndex;
			int bossIndex = _param.BossIndex;
			
			List<StageMinion> _minionList = new List<StageMinion>();
			{
			_minionList.Add( new StageMinion( _param.ElMinion0.MinionIndex,_param.ElMinion0.MinionNum) ) ;
			_minionList.Add( new StageMinion( _param.ElMinion1.MinionIndex,_param.ElMinion1.MinionNum) ) ;
			_minionList.Add( new StageMinion( _param.ElMinion2.MinionIndex,_param.ElMinion2.MinionNum) ) ;
			}
			
			if(indexElement == 0 || indexElement == dungeonDB.DungeonListLength - 1){
						StringBuilder _builder = new StringBuilder ();
						_builder.Append(" ~~~ Dungeon index: " + indexElement 
						                + " reinforce: " + reinforce 
						                + " rewardF: " + rewardF
						                + " rewardJ: " + rewardJ
						                + " mapIndex: " + mapIndex
						                + " bossIndex: " + bossIndex 
						                + " ----- ");
						for( int ii = 0 ; ii < _minionList.Count ; ++ii ){
							StageMinion _stageMinion = _minionList[ii];
							_builder.AppendFormat(" {0}:{1} ", _stageMinion._mIndex, _stageMinion._mNum );
						}
						_builder.Append(" --- ");
						
						Debug.Log (" Print DungeonNum : " + dungeonIndex + _builder.ToString () );
					}
		}
	}

	/// <summary>
	/// Parses quest rows into m_questCSV, keyed by the index in column 1; a duplicate quest index
	/// makes Dictionary.Add throw. The other loaders follow the same read loop.
	/// </summary>
	void LoadQuestCSV()
	{
		m_questCSV = new Dictionary<int, BTParamQuest>();

		if (File.Exists (Application.persistentDataPath + "/" + QUEST_CSV) == false) {
			throw new System.Exception("Load failed : questDB not exis, something went wrong");
		}
		
		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + QUEST_CSV, Encoding.UTF8);
		
		if (_streamReader == null) {
			Debug.LogWarning("must have <db/questDB>");
		} else {
			string line;
			// A continue inside this do-while jumps to the while test, which is true because line
			// is non-null, so a skipped row does not end the loop.
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					// Cells are split on tab only. A row must have at least 25 cells, or indexing
					// column 24 throws.
					string[] entries = line.Split('\t');

					// Rows whose first cell is exactly // are comment or header rows.
					if(entries[0] == "//"){
						continue;
					}

					int questIndex = 0;
					// TryParse sets the value to 0 when a cell is blank or not a number, so a bad
					// cell becomes 0 instead of stopping the load.
					int.TryParse( entries[1], out questIndex);

					int buffValue = 0;
					int.TryParse( entries[3], out buffValue);

					int buffIndex = 0;
					int.TryParse( entries[4], out buffIndex);

					int buffOpenCondition = 0;
					int.TryParse( entries[5], out buffOpenCondition);

					int levBuffActive = 0;
					int.TryParse( entries[6], out levBuffActive);

					int autoDiaCost = 0;
					int.TryParse( entries[7], out autoDiaCost);

					int costAutoJ = 0;
					int.TryParse( entries[8], out costAutoJ);

					int costAutoF = 0;
					int.TryParse( entries[9], out costAutoF);

					int costUpgradeJ = 0;
					int.TryParse( entries[10], out costUpgradeJ);

					int costUpgradeF = 0;
					int.TryParse( entries[11], out costUpgradeF);

					int rewardPlusJ = 0;
					int.TryParse( entries[12], out rewardPlusJ);

					int rewardPlusF = 0;
					int.TryParse( entries[13], out rewardPlusF);

					int costOpenJ = 0;
					int.TryParse( entries[14], out costOpenJ);

					int costOpenF = 0;
					int.TryParse( entries[15], out costOpenF);

					int rewardJ = 0;
					int.TryParse( entries[16], out rewardJ);

					int rewardF = 0;
					// rewardF is read from column 20, skipping columns 17 to 19; rpsF likewise
					// skips column 23.
					int.TryParse( entries[20], out rewardF);

					int time = 0;
					int.TryParse( entries[21], out time);

					int rpsJ = 0;
					int.TryParse( entries[22], out rpsJ);

					int rpsF = 0;
					int.TryParse( entries[24], out rpsF);

					BTParamQuest _BTParamQuest = new BTParamQuest( questIndex ,
					                                              buffValue ,
					                                              buffIndex ,
					                                              buffOpenCondition ,
					                                              levBuffActive ,
					                                              autoDiaCost ,
					                                              costAutoJ ,
					                                              costAutoF ,
					                                              costUpgradeJ ,
					                                              costUpgradeF ,
					                                              rewardPlusJ ,
					                                              rewardPlusF ,
					                                              costOpenJ ,
					                                              costOpenF ,
					                                              rewardJ ,
					                                              rewardF ,
					                                              time ,
					                                              rpsJ ,
					                                              rpsF );

					m_questCSV.Add( questIndex, _BTParamQuest );
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Parses stage rows into m_stageCSV in file order. Each row holds a stage index and then a run
	/// of minion name/count pairs that must be resolved through m_minionNameMap.
	/// </summary>
	void LoadStageCSV()
	{
		m_stageCSV = new List<BTParamStage>();

		if (File.Exists (Application.persistentDataPath + "/" + STAGE_CSV) == false) {
			throw new System.Exception("Load failed : STAGE_CSV not exis, something went wrong");
		}
		
		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + STAGE_CSV, Encoding.UTF8);
		
		if (_streamReader == null) {
			Debug.LogWarning("must have <db/STAGE_CSV>");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					if(entries[0] == "//"){
						continue;
					}
					
					int stageIndex = 0;
					int.TryParse( entries[1], out stageIndex);
					
					int miniIndex = 0;
					int.TryParse( entries[2], out miniIndex);
					
					BTParamStage _BTParamStage = new BTParamStage( stageIndex );
					
					// Reads name/count pairs from column 3 onward, two cells per pair (the inner
					// ii++ plus the loop's), until a name cell is empty. For example, cells A, 5,
					// B, 2, empty give the pairs (A,5) and (B,2). The row needs an empty cell
					// after its last pair, or the index runs past the array.
					for(int ii = 3 ; entries[ii] != string.Empty; ii++){
						string _mName = entries[ii];
						
						// An unknown name is logged first, and the indexer below then throws
						// KeyNotFoundException.
						if(m_minionNameMap.ContainsKey( _mName ) == false ){
							Debug.LogError("m_minionNameMap DONT have name : " + _mName);
						}
						
						int _mIndex = m_minionNameMap[_mName];
						ii++;
						
						int _num = 0;
						int.TryParse( entries[ii], out _num);
						
						_BTParamStage.AddMinionStage(_mIndex, _num);
					}
					
					m_stageCSV.Add( _BTParamStage );
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Parses minion rows into m_servantCSV, fills the per-rank lists, and registers every name in
	/// m_minionNameMap, which the later loaders depend on.
	/// </summary>
	void LoadMinionCSV()
	{
		m_servantCSV = new Dictionary<int, BTParamServant>();

		m_minionRankList = new List<List<int>>();
		// One list per rank, so sheet ranks 1 to Defs.NUM_MINION_RANK map to lists 0 to
		// NUM_MINION_RANK-1.
		for (int ii = 0; ii < Defs.NUM_MINION_RANK; ) {
			m_minionRankList.Add( new List<int>() );
			++ii;
		}

		if (File.Exists (Application.persistentDataPath + "/" + MINION_CSV) == false) {
			throw new System.Exception("Load failed : MINION_CSV not exis, something went wrong");
		}
		
		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + MINION_CSV, Encoding.UTF8);
		
		if (_streamReader == null) {
			Debug.LogWarning("must have MINION_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					// skip comment line
					if(entries[0] == "//"){
						continue;
					}
					
					int tactics = 0;
					int.TryParse( entries[0], out tactics);
					
					int index = 0;
					int.TryParse( entries[1], out index);
					
					string name = entries[2];

					Defs.SPECIES _SPECIES = Defs.SPECIES.HUMAN;
					bool isDungeon = false;
					string strSpecies = entries[3];
					// Species text must match exactly. A 던젼 row is recorded as HUMAN but flagged
					// so the minion stays out of the rank lists; any other text logs an error and
					// keeps HUMAN.
					if( strSpecies == "인간" ){
						_SPECIES = Defs.SPECIES.HUMAN; 
					}else if( strSpecies == "엘프" ) {
						_SPECIES = Defs.SPECIES.ELF;
					}else if( strSpecies == "오크" ) {
						_SPECIES = Defs.SPECIES.ORC; 
					}else if( strSpecies == "언데드" ) {
						_SPECIES = Defs.SPECIES.UNDEAD; 
					}else if( strSpecies == "던젼" ) {
						isDungeon = true;
						_SPECIES = Defs.SPECIES.HUMAN; 
					}else {
						Debug.LogError ("이상한 종족 이름이 들어 있음 : " + strSpecies);
					}
					
					int rank = 0;
					// Because of the minus one below, a blank or zero cell gives rank -1, and the
					// rank-list insert then throws for a non-dungeon minion.
					int.TryParse( entries[4], out rank);
					--rank; // rank is 0 index base
					
					int huntPrice = 0;
					int.TryParse( entries[9], out huntPrice);
					
					int huntPlus = 0;
					int.TryParse( entries[10], out huntPlus);
					
					int growLevel = 0;
					int.TryParse( entries[11], out growLevel);
					
					int growDeath = 0;
					int.TryParse( entries[12], out growDeath);
					
					int indexMagicAtk = 0;
					string strIsMagicAtk = entries[13];
					// The attack-type text maps 물리 to 0 and 마법 to 1; any other text logs an error
					// and leaves 0.
					if( strIsMagicAtk == "물리" ){
						indexMagicAtk = 0; 
					}else if( strIsMagicAtk == "마법" ){
						indexMagicAtk = 1;
					}else {
						Debug.LogError ("strIsMagicAtk : " + strIsMagicAtk);
					}
					
					int indexMultiAtk = 0;
					string strIsMultiAtk = entries[14];
					// Only the exact text 멀티 sets 1; anything else, blank included, gives 0.
					if( strIsMultiAtk == "멀티" ){
						indexMultiAtk = 1; 
					}
					
					int indexRanger = 0;
					string strIsRanger = entries[15];
					if( strIsRanger == "근접" ){
						indexRanger = 0; 
					}else if( strIsRanger == "원격" ){
						indexRanger = 1;
					}else {
						Debug.LogError ("strIsRanger : " + strIsRanger);
					}
					
					float delayRange = 0.0f;
					float.TryParse( entries[16], out delayRange);
					
					int unitSpeed = 0;
					int.TryParse( entries[17], out unitSpeed);
					
					// Defaults to 1, and only the exact text 없음 clears it; the tower flag below is
					// set only by 공성.
					int hasAtk = 1;
					string strHasAtk = entries[18];
					if( strHasAtk == "없음" ){
						hasAtk = 0; 
					}
					
					int isLikeTower = 0;
					string strLikeTower = entries[19];
					if( strLikeTower == "공성" ){
						isLikeTower = 1;
					}
					
					int isProvoke = 0; // 도발
					int.TryParse( entries[20], out isProvoke);
					if( isProvoke != 0){ // string이 아니라 그냥 숫자가 넣어진 상태, 일반 유닛은 자동보정
						isProvoke = 1;
					}
					
					int atkBase = 0;
					int.TryParse( entries[21], out atkBase);
					
					int hpBase = 0;
					// hpBase is read from column 24; columns 22, 23 and 25 are not read.
					int.TryParse( entries[24], out hpBase);
					
					int indexSkilTarget = 0;
					string strSkeilTarget = entries[26];
					// The skill target labels map to 1 through 4; unrecognized or blank text
					// leaves 0 and logs nothing.
					if( strSkeilTarget == "적단일" ){
						indexSkilTarget = 1;
					}else if( strSkeilTarget == "적지역" ){
						indexSkilTarget = 2;
					}else if( strSkeilTarget == "아군단일" ){
						indexSkilTarget = 3;
					}else if( strSkeilTarget == "아군지역" ){
						indexSkilTarget = 4;
					}
					
					float delaySkill = 0.0f;
					float.TryParse( entries[27], out delaySkill);
					
					int multipleValueSkill = 0;
					int.TryParse( entries[28], out multipleValueSkill);
					
					float value1Skill = 0.0f;
					float.TryParse( entries[29], out value1Skill);
					
					int index1Skill = 0;
					int.TryParse( entries[30], out index1Skill);
					
					int multipleValue2Skill = 0;
					int.TryParse( entries[32], out multipleValue2Skill);
					
					int index2Skill = 0;
					int.TryParse( entries[33], out index2Skill);
					
					int interval2Skill = 0;
					int.TryParse( entries[34], out interval2Skill);
					
					// Each immunity and shield flag is 1 only for its exact label text and 0
					// otherwise, blank included.
					int isImmunForceMove = 0;
					string _isImmunForceMove = entries[35];
					if( _isImmunForceMove == "돈무브" ){
						isImmunForceMove = 1; 
					}
					
					int isImmunFreeze = 0;
					string _isImmunFreeze = entries[36];
					if( _isImmunFreeze == "프면역" ){
						isImmunFreeze = 1; 
					}
					
					int isImmunStun = 0;
					string _isImmunStun = entries[37];
					if( _isImmunStun == "스턴면역" ){
						isImmunStun = 1; 
					}
					
					int isImmunStatDown = 0;
					string _isImmunStatDown = entries[38];
					if( _isImmunStatDown == "밀면역" ){
						isImmunStatDown = 1; 
					}
					
					int isPassivePhysicShield = 0;
					string _isPassivePhysicShield = entries[39];
					if( _isPassivePhysicShield == "물방" ){
						isPassivePhysicShield = 1; 
					}
					
					int isPassiveMagicSheield = 0;
					string _isPassiveMagicSheield = entries[40];
					if( _isPassiveMagicSheield == "마방" ){
						isPassiveMagicSheield = 1; 
					}
					

					float delayAtkRelax = 0.0f;
					float.TryParse( entries[41], out delayAtkRelax);
					// This logs a line for every minion row.
					Debug.Log ( "new atkDelayRelax :" + delayAtkRelax);

					BTParamServant _BTParamServant = new BTParamServant ( index, 
					                                                     name, 
					                                                     rank, 
					                                                     _SPECIES, 
					                                                     indexRanger, 
					                                                     delayRange, 
					                                                     unitSpeed, 
					                                                     hasAtk, 
					                                                     isLikeTower, 
					                                                     isProvoke, 
					                                                     huntPrice, 
					                                                     huntPlus, 
					                                                     indexMagicAtk, 
					                                                     indexMultiAtk, 
					                                                     growLevel, 
					                                                     growDeath,
					                                                     atkBase, 
					                                                     delayAtkRelax, // delayAtk passed to client
					                                                     hpBase, 
					                                                     indexSkilTarget, // index target Client
					                                                     delaySkill,
					                                                     multipleValueSkill, 
					                                                     value1Skill, 
					                                                     index1Skill,
					                                                     multipleValue2Skill, 
					                                                     index2Skill, 
					                                                     interval2Skill, 
					                                                     isImmunForceMove,
					                                                     isImmunFreeze,
					                                                     isImmunStun,
					                                                     isImmunStatDown,
					                                                     isPassivePhysicShield,
					                                                     isPassiveMagicSheield);
					
					
					// A duplicate minion index makes Add throw ArgumentException.
					m_servantCSV.Add( index, _BTParamServant );
					

					// 던젼 애들은 로테이션에 안끼게
					if (isDungeon == false) {
						// For this insert, rank must be within 0 to NUM_MINION_RANK-1.
						m_minionRankList [rank].Add (index);
					}
					
					// A repeated name is logged first, and Add then throws ArgumentException.
					if(m_minionNameMap.ContainsKey( name ) == true ){
						Debug.LogError("m_minionNameMap already have name :" + name);
					}
					m_minionNameMap.Add( name, index );
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Maps each rev row's minion name to its servant index and collects the material minion
	/// indices from column 3 onward.
	/// </summary>
	void LoadRevMinionCSV()
	{
		m_revMinionCSV = new Dictionary<int, List<int>>();
		
		Dictionary<int, int>  dicTemp = new Dictionary<int, int>();
		
		if (File.Exists (Application.persistentDataPath + "/" + REV_MINION_CSV) == false) {
			throw new System.Exception("Load failed : REV_MINION_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + REV_MINION_CSV, Encoding.UTF8);
		
		if (_streamReader == null) {
			Debug.LogWarning("must have REV_MINION_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					if(entries[0] == "//"){
						continue;
					}

					int index = 0;
					int.TryParse( entries[1], out index);
					
					string name = entries[2];

					if(m_minionNameMap.ContainsKey( name ) == false ){
						Debug.LogError("m_minionNameMap DONT have name : " + name);
					}
					
					int indexServant = m_minionNameMap[name];
					
					// dicTemp is cleared for each row, and its Add throws on a repeated material
					// index, so the same material cannot appear twice in one row.
					dicTemp.Clear();
					List<int> _list = new List<int>();
					// Steps one cell per material through the ii++ in the body, unlike the stage
					// loader's pairs. The row needs an empty cell after its last material.
					for(int ii = 3 ; entries[ii] != string.Empty ; ){
						string _materialName = entries[ii];
						if(m_minionNameMap.ContainsKey( _materialName ) == false ){
							Debug.LogError("m_minionNameMap DONT have name : " + _materialName);
						}
						
						int _matIndex = m_minionNameMap[_materialName];
						_list.Add(_matIndex);
						
						ii++;
						
						dicTemp.Add(_matIndex, 1);
					}
					
					// Keyed by servant index, so a minion with two rev rows makes Add throw. Save
					// writes at most Defs.NUM_REV_NUM materials per row.
					m_revMinionCSV.Add(indexServant, _list);
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Follows the same scheme as LoadRevMinionCSV but resolves names through m_relicNameMap, and
	/// it skips rows whose name cell is empty.
	/// </summary>
	void LoadRevRelicCSV()
	{
		m_revRelicCSV = new Dictionary<int, List<int>>();
		
		Dictionary<int, int>  dicTemp = new Dictionary<int, int>();
		
		if (File.Exists (Application.persistentDataPath + "/" + REV_RELIC_CSV) == false) {
			throw new System.Exception("Load failed : REV_RELIC_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + REV_RELIC_CSV, Encoding.UTF8);
		if (_streamReader == null) {
			Debug.LogWarning("must have REV_RELIC_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');
					if(entries[0] == "//"){
						continue;
					}
					
					int index = 0;
					int.TryParse( entries[1], out index);
					
					string name = entries[2];
					if( name == string.Empty){ // no name , dont have to rev
						continue;
					}
					
					if(m_relicNameMap.ContainsKey( name ) == false ){
						Debug.LogError("m_relicNameMap DONT have name : " + name);
					}
					
					int indexRelic = m_relicNameMap[name];
					
					dicTemp.Clear();
					List<int> _list = new List<int>();
					for(int ii = 3 ; entries[ii] != string.Empty ; ){
						string _materialName = entries[ii];
						if(m_relicNameMap.ContainsKey( _materialName ) == false ){
							Debug.LogError("m_relicNameMap DONT have name : " + _materialName);
						}
						
						int _matIndex = m_relicNameMap[_materialName];
						_list.Add(_matIndex);
						
						ii++;
						
						dicTemp.Add(_matIndex, 1);
					}
					
					m_revRelicCSV.Add(indexRelic, _list);
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Parses relic rows into m_relicCSV and the per-rank lists, and registers each name in
	/// m_relicNameMap for LoadRevRelicCSV.
	/// </summary>
	void LoadRelicCSV()
	{
		m_relicRankList = new List<List<int>>();
		for (int ii = 0; ii < Defs.NUM_RELIC_RANK; ) {
			m_relicRankList.Add( new List<int>() );
			++ii;
		}
		
		m_relicCSV = new Dictionary<int, BTParamRelic>();
		
		if (File.Exists (Application.persistentDataPath + "/" + RELIC_CSV) == false) {
			throw new System.Exception("Load failed : RELIC_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + RELIC_CSV, Encoding.UTF8);

		if (_streamReader == null) {
			Debug.LogWarning("must have RELIC_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');
					
					if(entries[0] == "//"){
						continue;
					}
					
					int index = 0;
					int.TryParse( entries[1], out index);
					
					string name = entries[2];
					
					int rank = 0;
					// Unlike minion ranks, this rank is used as read, so the cells must hold 0 to
					// NUM_RELIC_RANK-1.
					int.TryParse( entries[3], out rank);
					
					int gearIndex = 0;
					int.TryParse( entries[4], out gearIndex);
					
					int token = 0;
					int.TryParse( entries[6], out token);
					
					int costUpF = 0;
					int.TryParse( entries[7], out costUpF);
					
					int costUpJ = 0;
					int.TryParse( entries[8], out costUpJ);
					
					int costF = 0;
					int.TryParse( entries[9], out costF);
					
					int costJ = 0;
					int.TryParse( entries[10], out costJ);
					
					int effect = 0;
					int.TryParse( entries[11], out effect);
					
					int effectUp = 0;
					int.TryParse( entries[13], out effectUp);
					
					int effectV = 0;
					int.TryParse( entries[14], out effectV);
					
					BTItemEffect _BTItemEffect = new BTItemEffect( effect, effectUp, effectV );
					BTParamRelic _BTParamRelic = new BTParamRelic ( index,
                                                                   rank,
                                                                   gearIndex,
                                                                   token,
                                                                   costUpF,
                                                                   costUpJ,
                                                                   costF,
                                                                   costJ,
                                                                   _BTItemEffect );

					if(m_relicCSV.ContainsKey( index ) == true ){
						Debug.LogError("m_relicCSV already have index :" + index);
					}
					m_relicCSV.Add( index, _BTParamRelic );
					
					// The rank lists keep sheet order, which is the order the rank strings are
					// joined in.
					m_relicRankList[rank].Add(index);
					
					if(m_relicNameMap.ContainsKey( name ) == true ){
						Debug.LogError("m_relicNameMap already have name :" + name);
					}
					m_relicNameMap.Add( name, index );
				}
				
			} while(line != null);
		}
	}

	/// <summary>
	/// Parses tower rows into m_towerCSV, reading the guard, skill and range groups only when they
	/// are present.
	/// </summary>
	void LoadTowerCSV()
	{
		m_towerCSV = new Dictionary<int, BTParamTower>();
		
		if (File.Exists (Application.persistentDataPath + "/" + TOWER_CSV) == false) {
			throw new System.Exception("Load failed : TOWER_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + TOWER_CSV, Encoding.UTF8);
		if (_streamReader == null) {
			Debug.LogWarning("must have TOWER_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					if(entries[0] == "//"){
						continue;
					}
					
					int index = 0;
					int.TryParse( entries[1], out index);
					
					int rank = 0;
					int.TryParse( entries[3], out rank);
					
					float _rangeDetect = 0.0f;
					float.TryParse( entries[5], out _rangeDetect);
					
					int atk = 0;
					int.TryParse( entries[6], out atk);
					
					int hp = 0;
					int.TryParse( entries[7], out hp);
					
					int defP = 0;
					int.TryParse( entries[8], out defP);
					
					int defM = 0;
					int.TryParse( entries[9], out defM);
					
					// Each group (guard in columns 10-11, skill in 12-13, range in 14-16) is read
					// only when its first cell is non-empty. Otherwise its values keep the
					// defaults set here; delaySkill, for example, stays 1.
					int guardIndex = -1; // -1 is disable
					int guardNum = 0;
					if( entries[10] != string.Empty){
						int.TryParse( entries[10], out guardIndex);
						int.TryParse( entries[11], out guardNum);
					}

					int skillIndex = -1; // -1 is disable
					float skillVal = 0;
					if( entries[12] != string.Empty){
						int.TryParse( entries[12], out skillIndex);
						float.TryParse( entries[13], out skillVal);
					}

					int rangeIndex = -1; // -1 is disable
					float delayRange = 0;
					float delaySkill = 1;
					if( entries[14] != string.Empty){
						int.TryParse( entries[14], out rangeIndex);
						float.TryParse( entries[15], out delayRange);
						float.TryParse( entries[16], out delaySkill);
					}

					BTParamTower _BTParamTower = new BTParamTower ( index,
					                                               rank,
					                                               _rangeDetect,
					                                               atk,
					                                               hp,
					                                               defP,
					                                               defM,
					                                               guardIndex,
					                                               guardNum,
					                                               skillIndex,
					                                               skillVal,
					                                               rangeIndex,
					                                               delayRange,
					                                               delaySkill);

					// A duplicate tower index makes Add throw.
					m_towerCSV.Add( index, _BTParamTower );
				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Parses magic rows. A row can add a magic entry, and every row adds one level entry under its
	/// magic index.
	/// </summary>
	void LoadMagicCSV()
	{
		m_magicCSV = new Dictionary<int, BTParamMagic>();

		m_magicLevelCSV = new Dictionary<int, List<BTParamMagicLevel>>();
		
		if (File.Exists (Application.persistentDataPath + "/" + MAGIC_CSV) == false) {
			throw new System.Exception("Load failed : MAGIC_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + MAGIC_CSV, Encoding.UTF8);
		if (_streamReader == null) {
			Debug.LogWarning("must have MAGIC_CSV");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					if(entries[0] == "//"){
						continue;
					}

					int index = 0;
					int.TryParse( entries[1], out index);

					int open = 0;
					int.TryParse( entries[3], out open);

					// Only rows with a nonzero open cell create the magic entry; if two rows of
					// the same magic both have one, Add throws.
					if(open != 0){
						int costUnit = 0;
						int.TryParse( entries[4], out costUnit);

						int costStart = 0;
						int.TryParse( entries[5], out costStart);

						BTParamMagic _BTParamMagic = new BTParamMagic( index ,
						                                              open,
						                                              costUnit,
						                                              costStart );

						m_magicCSV.Add( index, _BTParamMagic );
					}

					int level = 0;
					int.TryParse( entries[7], out level);

					int param0 = 0;
					int.TryParse( entries[8], out param0);

					int param1 = 0;
					int.TryParse( entries[9], out param1);

					int param2 = 0;
					int.TryParse( entries[10], out param2);

					// The first row of a magic creates its level list, and later rows append in
					// sheet order; that order becomes the level position Save writes.
					if(m_magicLevelCSV.ContainsKey( index ) == false){
						List<BTParamMagicLevel> _list = new List<BTParamMagicLevel>();
						m_magicLevelCSV.Add( index, _list );
					}
		
					List<BTParamMagicLevel> _list2 = m_magicLevelCSV[index];
					BTParamMagicLevel _param = new BTParamMagicLevel( index, param0, param1, param2);
					_list2.Add( _param);

				}
			} while(line != null);
		}
	}

	/// <summary>
	/// Reads one dungeon sheet into the inner dictionary for indexDungeon, creating the outer and
	/// inner dictionaries on first use. A second call with the same number adds to the same inner
	/// dictionary.
	/// </summary>
	void LoadDungeonCSV(int indexDungeon, string dungeonFileName)
	{
		if (m_dungeonCSV == null) {
			m_dungeonCSV = new Dictionary<int, Dictionary<int, BTParamDungeon>>();
		}

		Dictionary<int, BTParamDungeon> dicDungeon;
		if (m_dungeonCSV.ContainsKey (indexDungeon)) {
			dicDungeon = m_dungeonCSV[indexDungeon];
		} else {
			dicDungeon = new Dictionary<int, BTParamDungeon>();
			m_dungeonCSV.Add(indexDungeon, dicDungeon);
		}
		
		if (File.Exists (Application.persistentDataPath + "/" + dungeonFileName) == false) {
			throw new System.Exception("Load failed : " + dungeonFileName + " not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + dungeonFileName, Encoding.UTF8);

		if (_streamReader == null) {
			Debug.LogWarning("must have " + dungeonFileName );
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');
					
					if(entries[0] == "//"){
						continue;
					}
					
					int stageIndex = 0;
					int.TryParse( entries[1], out stageIndex);
					
					int mini = 0;
					int.TryParse( entries[2], out mini);
					
					int reinforce = 0;
					int.TryParse( entries[4], out reinforce);
					
					int rewardJ = 0;
					int.TryParse( entries[5], out rewardJ);
					
					int rewardF = 0;
					int.TryParse( entries[6], out rewardF);
					
					string bossName = entries[7];
					if(m_minionNameMap.ContainsKey( bossName ) == false ){
						Debug.LogError("m_minionNameMap DONT have name  BOSS : " + bossName);
					}
					
					// The boss name must be in m_minionNameMap. Dungeon-only minions are there
					// because LoadMinionCSV registers every name, even though it keeps them out of
					// the rank lists.
					int bossIndex = m_minionNameMap[bossName];
					
					BTParamDungeon _BTParamDungeon = new BTParamDungeon (stageIndex, mini, reinforce, rewardJ, rewardF, bossIndex);
					
					// Pairs sit in columns 8/9, 10/11 and 12/13, and the inner ii++ moves to the
					// count cell. For example, ii goes 8, then 9, then 10, and after 12 and 13 it
					// reaches 14 and stops, so at most three pairs are read, or fewer if a name
					// cell is empty.
					for(int ii = 8 ; ii < 13 ; ii++){
						if(entries[ii] == string.Empty){
							break;
						}
						
						string _mName = entries[ii];
						if(m_minionNameMap.ContainsKey( _mName ) == false ){
							Debug.LogError("m_minionNameMap DONT have name : " + _mName + " col :" + ii);
						}
						
						int _mIndex = m_minionNameMap[_mName];
						ii++;
						
						int _num = 0;
						int.TryParse( entries[ii], out _num);
						
						_BTParamDungeon.AddMinionStage( _mIndex, _num);
					}
					
					// Keyed by stage index, so a duplicate stage within one sheet makes Add throw.
					dicDungeon.Add( stageIndex, _BTParamDungeon );
				}
			} while(line != null);
		}

	}

	/// <summary>
	/// Builds the spec base table as a recurrence. Entry 0 is BASE_LEVUP_START, and each later
	/// entry is the previous one plus a copy of it multiplied by RATIO_LEVUP and passed through
	/// ShiftUnitDown(1). Each entry is then split into an F/J pair by GetIntNum_jiSu.
	/// </summary>
	void CalcSpecMinion () {
		BTDouble[] bTDoubleList = new BTDouble[Defs.NUM_SPEC_BASE_LIST];
		for(int ii = 0 ; ii < Defs.NUM_SPEC_BASE_LIST ; ++ii){
			bTDoubleList[ii] = new BTDouble(0);
		}
		bTDoubleList[0].AssignIntNum(BASE_LEVUP_START);

		for (int ii = 0; ii < Defs.NUM_SPEC_BASE_LIST - 1; ++ii) {
			// Works on a copy so that building the increment does not change the stored entry.
			BTDouble _BTDoubleNow = new BTDouble( bTDoubleList[ii] ); // temp
			_BTDoubleNow.Multiple(RATIO_LEVUP);
			_BTDoubleNow.ShiftUnitDown( 1 );
			
			// Entry ii+1 starts with the value of entry ii, and the increment is then added to it.
			bTDoubleList[ii + 1].AssignNumer( bTDoubleList[ii] );
			bTDoubleList[ii + 1].Add ( _BTDoubleNow );
		}
		
		m_levUpBaseList = new BTDBMaker.NumJisuST[Defs.NUM_SPEC_BASE_LIST];
		for(int eachIndex = 0 ; eachIndex < Defs.NUM_SPEC_BASE_LIST ; ++eachIndex){
			int f;
			int j;
			bTDoubleList[eachIndex].GetIntNum_jiSu(out f, out j);
			m_levUpBaseList[eachIndex].F = f;
			m_levUpBaseList[eachIndex].J = j;
		}
	}

	/// <summary>
	/// Reads anchor costs from the cost-gold sheet, fills every level between two consecutive
	/// anchors in equal linear steps, and converts each level to an F/J pair.
	/// </summary>
	void CalcUpgradeCostMinion()
	{
		List<CostGoldLevel> costGoldList = new List<CostGoldLevel>();

		if (File.Exists (Application.persistentDataPath + "/" + COST_GOLD_CSV) == false) {
			throw new System.Exception("Load failed : COST_GOLD_CSV not exis, something went wrong");
		}

		StreamReader _streamReader = new StreamReader( Application.persistentDataPath + "/" + COST_GOLD_CSV, Encoding.UTF8);

		if (_streamReader == null) {
			Debug.LogWarning("must have <db/COST_GOLD_CSV>");
		} else {
			string line;
			do {
				line = _streamReader.ReadLine();
				if (line != null)
				{
					string[] entries = line.Split('\t');

					if(entries[0] == "//"){
						continue;
					}
					
					int index = 0;
					int.TryParse( entries[0], out index);
					
					int f = 0;
					int.TryParse( entries[2], out f);
					
					int j = 0;
					int.TryParse( entries[3], out j);
					
					// Sheet index n becomes level n*10, so anchors with consecutive indices are
					// ten levels apart.
					costGoldList.Add( new CostGoldLevel(index * 10, f, j) );
				}
			} while(line != null);
		}
		
		// ALL current index
		BTDouble[] bTDoubleList = new BTDouble[Defs.NUM_COST_LEVUP_LIST];
		
		// loop for line
		for(int ii = 0 ; ii < costGoldList.Count - 1 ; ++ii){
			// Each pair of consecutive anchors fills the levels from the first anchor's level up
			// to, but not including, the next one's. Rows must be in ascending index order.
			CostGoldLevel _CostGoldLevel = costGoldList[ii];
			BTDouble nowBTDouble = new BTDouble(_CostGoldLevel._f, _CostGoldLevel._j);
			
			CostGoldLevel _CostGoldLevelNext = costGoldList[ii + 1];
			BTDouble nextBTDouble = new BTDouble(_CostGoldLevelNext._f, _CostGoldLevelNext._j);
			
			// each line stuff............
			nextBTDouble.Sub(nowBTDouble);
			
			// For example, anchors at sheet indices 3 and 4 give levels 30 and 40, so total is 10
			// and totalExp is (int)(1000000/10) = 100000; a gap of 30 levels gives 33333.
			int total = _CostGoldLevelNext._index - _CostGoldLevel._index;
			int totalExp = (int)(1000000.0f / total);
			
			// The difference between the two anchors, multiplied by totalExp and passed through
			// ShiftUnitDown(2), gives the per-level step.
			nextBTDouble.Multiple( totalExp );
			nextBTDouble.ShiftUnitDown(2);
			
			BTDouble temp = new BTDouble(nextBTDouble);
			BTDouble temp2 = new BTDouble(nowBTDouble);
			
			// Level index gets the first anchor's cost plus jj steps, so jj = 0 reproduces the
			// anchor exactly.
			for(int jj = 0 ; jj < total ; ++jj ){
				
				int index = _CostGoldLevel._index + jj;
				
				BTDouble _temp = new BTDouble (temp);
				_temp.Multiple(jj);
				BTDouble temp3 = new BTDouble(temp2);
				temp3.Add(_temp);
				
				bTDoubleList[index] = new BTDouble(temp3);
			}
			//............
		}

		// Every level below NUM_COST_LEVUP_LIST must have been filled by some anchor pair. An
		// unfilled slot is still null, and calling GetIntNum_jiSu on it throws.
		m_costLevUpList = new BTDBMaker.NumJisuST[Defs.NUM_COST_LEVUP_LIST];
		for (int index = 0; index < Defs.NUM_COST_LEVUP_LIST ; ++index ) {
			int f;
			int j;
			bTDoubleList[index].GetIntNum_jiSu(out f, out j);
			m_costLevUpList[index].F = f;
			m_costLevUpList[index].J = j;
		}
	}

	/// <summary>
	/// Fills the reinforce cost table. The first cost is 5, and each next cost adds 3 plus 0.3 per
	/// step, truncated to int each time. For example: 5, then 8 (5+3.0), 11 (8+3.3), 14 (11+3.6),
	/// 17 (14+3.9), 21 (17+4.2).
	/// </summary>
	void CalcReinforceCostMinion()
	{
		m_costReinforceList = new int[Defs.NUM_COST_REINFORCE_LIST];
	
		// calc cost UPGRADE
		for (int ii = 0; ii < Defs.NUM_COST_REINFORCE_LIST; ) {

			if(ii == 0) { 
				m_costReinforceList[0] = 5;
			}else{
				// The truncation applies to the running total, so the fraction is dropped at every
				// step instead of accumulating.
				m_costReinforceList[ii] = (int)(m_costReinforceList[ii - 1] + ( 3 + 0.3f * ( ii - 1 ) ) );
			}

			++ii;
		}
		
	}

}
