// Written by hand in the style of the flatc-generated files beside it (the schema's output for this table is
// missing): BTDB, the root table of the game data file (btdb) that BTDBMaker writes and BTDataManager reads.

namespace BT_DB
{
using FlatBuffers;

/// <summary>
/// Root table of the game data: one sub-table per data sheet and the signature string. The file identifier
/// "BTDB" is written by FinishBTDBBuffer and checked by BTDBBufferHasIdentifier.
/// </summary>
public sealed class BTDB : Table {
  /// <summary>
  /// Reads the root offset stored at the buffer's current position and adds that position to it,
  /// giving the table's absolute start; for example, Position 0 with a stored 12 puts the table at
  /// byte 12. The identifier is not checked here, so call BTDBBufferHasIdentifier first when the
  /// buffer's origin is uncertain.
  /// </summary>
  public static BTDB GetRootAsBTDB(ByteBuffer _bb) { return (new BTDB()).__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb); }
  /// <summary>
  /// Compares the four bytes that follow the root offset with "BTDB", the identifier
  /// FinishBTDBBuffer writes.
  /// </summary>
  public static bool BTDBBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "BTDB"); }
  /// <summary>
  /// Points this view at position _i of _bb and returns it, so one object can be reused for many
  /// reads.
  /// </summary>
  public BTDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Sub-tables are stored by offset, so each getter points obj at its table; an absent one returns null and
  /// leaves obj unset.
  /// </summary>
  public StageDB GetStage(StageDB obj) { int o = __offset(4); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  /// <summary>
  /// Each field's vtable slot is 4 + 2 × its Add index, so Upgrade (index 1) reads slot 6. __offset
  /// gives 0 when the field was never added.
  /// </summary>
  public UpgradeDB GetUpgrade(UpgradeDB obj) { int o = __offset(6); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RelicDB GetRelic(RelicDB obj) { int o = __offset(8); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MinionDB GetMinion(MinionDB obj) { int o = __offset(10); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RevMinionDB GetRevMinion(RevMinionDB obj) { int o = __offset(12); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public RevRelicDB GetRevRelic(RevRelicDB obj) { int o = __offset(14); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public TowerDB GetTower(TowerDB obj) { int o = __offset(16); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public QuestDB GetQuest(QuestDB obj) { int o = __offset(18); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MagicDB GetMagic(MagicDB obj) { int o = __offset(20); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public MagicLevelDB GetMagicLev(MagicLevelDB obj) { int o = __offset(22); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  /// <summary>
  /// The five dungeon tables share the DungeonDB type but sit in separate slots 24 to 32. Passing
  /// one object to two of these getters re-points it, so the first result then shows the second
  /// table.
  /// </summary>
  public DungeonDB GetDungeon0(DungeonDB obj) { int o = __offset(24); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB GetDungeon1(DungeonDB obj) { int o = __offset(26); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB GetDungeon2(DungeonDB obj) { int o = __offset(28); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB GetDungeon3(DungeonDB obj) { int o = __offset(30); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public DungeonDB GetDungeon4(DungeonDB obj) { int o = __offset(32); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  /// <summary>
  /// Slot 34 is field 15 (AddSignature). Each call decodes the stored string into a new string.
  /// </summary>
  public string Signature { get { int o = __offset(34); return o != 0 ? __string(o + bb_pos) : null; } }

  /// <summary>
  /// Reserves 16 field slots for indices 0 to 15. The sub-tables and the signature string must be
  /// built before this call, because a FlatBuffers builder cannot build another object while this
  /// one is open.
  /// </summary>
  public static void StartBTDB(FlatBufferBuilder builder) { builder.StartObject(16); }
  /// <summary>
  /// Any real offset differs from the default 0, so it is always stored. A field whose Add is
  /// skipped stays absent, and its getter returns null.
  /// </summary>
  public static void AddStage(FlatBufferBuilder builder, Offset<StageDB> stageOffset) { builder.AddOffset(0, stageOffset.Value, 0); }
  public static void AddUpgrade(FlatBufferBuilder builder, Offset<UpgradeDB> upgradeOffset) { builder.AddOffset(1, upgradeOffset.Value, 0); }
  public static void AddRelic(FlatBufferBuilder builder, Offset<RelicDB> relicOffset) { builder.AddOffset(2, relicOffset.Value, 0); }
  public static void AddMinion(FlatBufferBuilder builder, Offset<MinionDB> minionOffset) { builder.AddOffset(3, minionOffset.Value, 0); }
  public static void AddRevMinion(FlatBufferBuilder builder, Offset<RevMinionDB> revMinionOffset) { builder.AddOffset(4, revMinionOffset.Value, 0); }
  public static void AddRevRelic(FlatBufferBuilder builder, Offset<RevRelicDB> revRelicOffset) { builder.AddOffset(5, revRelicOffset.Value, 0); }
  public static void AddTower(FlatBufferBuilder builder, Offset<TowerDB> towerOffset) { builder.AddOffset(6, towerOffset.Value, 0); }
  public static void AddQuest(FlatBufferBuilder builder, Offset<QuestDB> questOffset) { builder.AddOffset(7, questOffset.Value, 0); }
  public static void AddMagic(FlatBufferBuilder builder, Offset<MagicDB> magicOffset) { builder.AddOffset(8, magicOffset.Value, 0); }
  public static void AddMagicLev(FlatBufferBuilder builder, Offset<MagicLevelDB> magicLevOffset) { builder.AddOffset(9, magicLevOffset.Value, 0); }
  /// <summary>
  /// Dungeon k goes to field 10 + k, which its getter reads from slot 24 + 2k.
  /// </summary>
  public static void AddDungeon0(FlatBufferBuilder builder, Offset<DungeonDB> dungeon0Offset) { builder.AddOffset(10, dungeon0Offset.Value, 0); }
  public static void AddDungeon1(FlatBufferBuilder builder, Offset<DungeonDB> dungeon1Offset) { builder.AddOffset(11, dungeon1Offset.Value, 0); }
  public static void AddDungeon2(FlatBufferBuilder builder, Offset<DungeonDB> dungeon2Offset) { builder.AddOffset(12, dungeon2Offset.Value, 0); }
  public static void AddDungeon3(FlatBufferBuilder builder, Offset<DungeonDB> dungeon3Offset) { builder.AddOffset(13, dungeon3Offset.Value, 0); }
  public static void AddDungeon4(FlatBufferBuilder builder, Offset<DungeonDB> dungeon4Offset) { builder.AddOffset(14, dungeon4Offset.Value, 0); }
  /// <summary>
  /// The string must come from the same builder, for example through CreateString, before
  /// StartBTDB.
  /// </summary>
  public static void AddSignature(FlatBufferBuilder builder, StringOffset signatureOffset) { builder.AddOffset(15, signatureOffset.Value, 0); }
  public static Offset<BTDB> EndBTDB(FlatBufferBuilder builder) {
    // Writes the vtable for the fields added since StartBTDB and returns the table's offset.
    int o = builder.EndObject();
    return new Offset<BTDB>(o);
  }
  /// <summary>
  /// Writes the root offset that GetRootAsBTDB follows, with the four-character identifier right
  /// after it.
  /// </summary>
  public static void FinishBTDBBuffer(FlatBufferBuilder builder, Offset<BTDB> offset) { builder.Finish(offset.Value, "BTDB"); }
};


}
