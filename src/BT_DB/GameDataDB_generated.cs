/*
 * Reads and writes a set of FlatBuffers tables over a ByteBuffer without copying records into
 * objects, where each table holds one or more vectors of game records. Reading starts with a
 * GetRootAs call, which finds the root table in the buffer. The list getters then look up a field
 * through the table's vtable and bind a reusable accessor object to the element found at a fixed
 * stride. Writing goes through a FlatBufferBuilder: each vector and string must be finished first,
 * then a table is opened with Start, given its vector offsets with Add calls, and closed with End.
 * A field left at its default offset of 0 is not written, so readers see it as absent and report a
 * length of 0.
 */
namespace BT_DB
{
using global::System;
using global::System.Collections.Generic;
using global::FlatBuffers;

/// <summary>
/// Root table with one field, slot 0, holding a vector of 44-byte inline DungeonParam records; its
/// accessors set the pattern that each table below repeats.
/// </summary>
public sealed class DungeonDB : Table {
  public static DungeonDB GetRootAsDungeonDB(ByteBuffer _bb) { return GetRootAsDungeonDB(_bb, new DungeonDB()); }
  /// <summary>
  /// The first 4 bytes at the buffer's position hold the root table's offset relative to that
  /// position; for example, Position 0 and a stored int of 12 put the table at byte 12. Passing an
  /// existing obj rebinds it instead of allocating a new one.
  /// </summary>
  public static DungeonDB GetRootAsDungeonDB(ByteBuffer _bb, DungeonDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary>
  /// Binds this accessor to a table start, and every field lookup is relative to bb_pos, so
  /// pointing one object at another table only needs another call.
  /// </summary>
  public DungeonDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public DungeonParam GetDungeonList(int j) { return GetDungeonList(new DungeonParam(), j); }
  /// <summary>
  /// __offset(4) reads vtable slot 0 (slots 0, 1 and 2 sit at 4, 6 and 8) and yields 0 when the
  /// field was never written, which gives null here. Elements sit inline at a 44-byte stride, so j
  /// = 2 starts 88 bytes past the vector's data. j is not range-checked, so callers must keep it
  /// below DungeonListLength. The passed obj is rebound and returned, which lets a loop reuse one
  /// accessor.
  /// </summary>
  public DungeonParam GetDungeonList(DungeonParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 44, bb) : null; }
  /// <summary>
  /// Reports 0 rather than throwing when the vector field is absent, so a loop bounded by this
  /// length runs zero times on a table without the list.
  /// </summary>
  public int DungeonListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  /// <summary>
  /// Builds the whole table in one call. dungeonListOffset must come from a vector already ended on
  /// the same builder, because FlatBuffers does not allow a vector to be built while a table is
  /// open. Leaving it at its default of 0 stores no list.
  /// </summary>
  public static Offset<DungeonDB> CreateDungeonDB(FlatBufferBuilder builder,
      VectorOffset dungeonListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    DungeonDB.AddDungeonList(builder, dungeonListOffset);
    return DungeonDB.EndDungeonDB(builder);
  }

  public static void StartDungeonDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  /// <summary>
  /// The trailing 0 is the field's default: the builder skips an offset equal to it, which is how
  /// an omitted list ends up absent for readers.
  /// </summary>
  public static void AddDungeonList(FlatBufferBuilder builder, VectorOffset dungeonListOffset) { builder.AddOffset(0, dungeonListOffset.Value, 0); }
  /// <summary>
  /// Opens a vector of numElems 44-byte elements aligned to 4. The caller must then write the
  /// elements last-to-first, because the builder fills the buffer from the back, and close the
  /// vector with EndVector before StartDungeonDB.
  /// </summary>
  public static void StartDungeonListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(44, numElems, 4); }
  public static Offset<DungeonDB> EndDungeonDB(FlatBufferBuilder builder) {
    // EndObject writes the vtable for the fields added since StartObject and returns the table's
    // position, which is wrapped here in a typed offset.
    int o = builder.EndObject();
    return new Offset<DungeonDB>(o);
  }
}

/// <summary>
/// Same one-field layout as DungeonDB, but its list holds QuestParam records of 76 bytes each.
/// </summary>
public sealed class QuestDB : Table {
  public static QuestDB GetRootAsQuestDB(ByteBuffer _bb) { return GetRootAsQuestDB(_bb, new QuestDB()); }
  public static QuestDB GetRootAsQuestDB(ByteBuffer _bb, QuestDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public QuestDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public QuestParam GetQuestList(int j) { return GetQuestList(new QuestParam(), j); }
  /// <summary>
  /// Element j starts at the vector data plus j * 76, so index 3 starts at byte 228 of the data.
  /// This stride must match the 76 used by StartQuestListVector.
  /// </summary>
  public QuestParam GetQuestList(QuestParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 76, bb) : null; }
  public int QuestListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<QuestDB> CreateQuestDB(FlatBufferBuilder builder,
      VectorOffset questListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    QuestDB.AddQuestList(builder, questListOffset);
    return QuestDB.EndQuestDB(builder);
  }

  public static void StartQuestDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddQuestList(FlatBufferBuilder builder, VectorOffset questListOffset) { builder.AddOffset(0, questListOffset.Value, 0); }
  public static void StartQuestListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(76, numElems, 4); }
  public static Offset<QuestDB> EndQuestDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<QuestDB>(o);
  }
}

/// <summary>
/// Two fields: slot 0 holds 128-byte MinionParam records and slot 1 holds a vector of strings read
/// through GetMinionRankSet.
/// </summary>
public sealed class MinionDB : Table {
  public static MinionDB GetRootAsMinionDB(ByteBuffer _bb) { return GetRootAsMinionDB(_bb, new MinionDB()); }
  public static MinionDB GetRootAsMinionDB(ByteBuffer _bb, MinionDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MinionDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MinionParam GetMinionList(int j) { return GetMinionList(new MinionParam(), j); }
  public MinionParam GetMinionList(MinionParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 128, bb) : null; }
  public int MinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Each string-vector entry is a 4-byte offset, so entry j sits at j * 4, and __string follows
  /// that offset to the length-prefixed string. A missing field gives null for any j.
  /// </summary>
  public string GetMinionRankSet(int j) { int o = __offset(6); return o != 0 ? __string(__vector(o) + j * 4) : null; }
  public int MinionRankSetLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MinionDB> CreateMinionDB(FlatBufferBuilder builder,
      VectorOffset minionListOffset = default(VectorOffset),
      VectorOffset minionRankSetOffset = default(VectorOffset)) {
    // StartObject(2) reserves both slots, and the Add calls go slot 1 first, then slot 0. Readers
    // find each field through the vtable, so this order does not change what they see.
    builder.StartObject(2);
    MinionDB.AddMinionRankSet(builder, minionRankSetOffset);
    MinionDB.AddMinionList(builder, minionListOffset);
    return MinionDB.EndMinionDB(builder);
  }

  public static void StartMinionDB(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddMinionList(FlatBufferBuilder builder, VectorOffset minionListOffset) { builder.AddOffset(0, minionListOffset.Value, 0); }
  public static void StartMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(128, numElems, 4); }
  public static void AddMinionRankSet(FlatBufferBuilder builder, VectorOffset minionRankSetOffset) { builder.AddOffset(1, minionRankSetOffset.Value, 0); }
  /// <summary>
  /// Builds a finished vector of string offsets in one call, and the strings must already be
  /// created on this builder. The loop runs from the last element because the builder grows
  /// backwards: data {a, b, c} is written c, b, a and read back as a, b, c.
  /// </summary>
  public static VectorOffset CreateMinionRankSetVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartMinionRankSetVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<MinionDB> EndMinionDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MinionDB>(o);
  }
};

/// <summary>
/// Single-field table whose slot 0 holds 36-byte SkillParam records. An absent list yields null
/// elements and a length of 0.
/// </summary>
public sealed class SkillDB : Table {
  public static SkillDB GetRootAsSkillDB(ByteBuffer _bb) { return GetRootAsSkillDB(_bb, new SkillDB()); }
  public static SkillDB GetRootAsSkillDB(ByteBuffer _bb, SkillDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public SkillDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public SkillParam GetSkillList(int j) { return GetSkillList(new SkillParam(), j); }
  /// <summary>
  /// With a 36-byte stride, j = 1 starts 36 bytes into the vector data and j = 10 starts 360 bytes
  /// in.
  /// </summary>
  public SkillParam GetSkillList(SkillParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 36, bb) : null; }
  public int SkillListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<SkillDB> CreateSkillDB(FlatBufferBuilder builder,
      VectorOffset skillListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    SkillDB.AddSkillList(builder, skillListOffset);
    return SkillDB.EndSkillDB(builder);
  }

  public static void StartSkillDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddSkillList(FlatBufferBuilder builder, VectorOffset skillListOffset) { builder.AddOffset(0, skillListOffset.Value, 0); }
  public static void StartSkillListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(36, numElems, 4); }
  public static Offset<SkillDB> EndSkillDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<SkillDB>(o);
  }
};

/// <summary>
/// Mirrors MinionDB: slot 0 holds 44-byte RelicParam records and slot 1 holds a string vector. The
/// stride matches DungeonParam's, but the record type differs.
/// </summary>
public sealed class RelicDB : Table {
  public static RelicDB GetRootAsRelicDB(ByteBuffer _bb) { return GetRootAsRelicDB(_bb, new RelicDB()); }
  public static RelicDB GetRootAsRelicDB(ByteBuffer _bb, RelicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RelicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RelicParam GetRelicList(int j) { return GetRelicList(new RelicParam(), j); }
  public RelicParam GetRelicList(RelicParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 44, bb) : null; }
  public int RelicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public string GetRelicRankSet(int j) { int o = __offset(6); return o != 0 ? __string(__vector(o) + j * 4) : null; }
  public int RelicRankSetLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RelicDB> CreateRelicDB(FlatBufferBuilder builder,
      VectorOffset relicListOffset = default(VectorOffset),
      VectorOffset relicRankSetOffset = default(VectorOffset)) {
    builder.StartObject(2);
    RelicDB.AddRelicRankSet(builder, relicRankSetOffset);
    RelicDB.AddRelicList(builder, relicListOffset);
    return RelicDB.EndRelicDB(builder);
  }

  public static void StartRelicDB(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddRelicList(FlatBufferBuilder builder, VectorOffset relicListOffset) { builder.AddOffset(0, relicListOffset.Value, 0); }
  public static void StartRelicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(44, numElems, 4); }
  public static void AddRelicRankSet(FlatBufferBuilder builder, VectorOffset relicRankSetOffset) { builder.AddOffset(1, relicRankSetOffset.Value, 0); }
  /// <summary>
  /// Uses the same back-to-front fill as CreateMinionRankSetVector. An empty array still produces a
  /// zero-length vector that is present, unlike leaving relicRankSetOffset at 0.
  /// </summary>
  public static VectorOffset CreateRelicRankSetVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartRelicRankSetVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<RelicDB> EndRelicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RelicDB>(o);
  }
};

/// <summary>
/// Single-field table over 56-byte TowerParam records, built and read in the same way as DungeonDB.
/// </summary>
public sealed class TowerDB : Table {
  public static TowerDB GetRootAsTowerDB(ByteBuffer _bb) { return GetRootAsTowerDB(_bb, new TowerDB()); }
  public static TowerDB GetRootAsTowerDB(ByteBuffer _bb, TowerDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public TowerDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public TowerParam GetTowerList(int j) { return GetTowerList(new TowerParam(), j); }
  /// <summary>
  /// Index 2 begins 112 bytes into the vector data. The 56 here and in StartTowerListVector must
  /// stay equal, or reads land in the middle of a record.
  /// </summary>
  public TowerParam GetTowerList(TowerParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 56, bb) : null; }
  public int TowerListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<TowerDB> CreateTowerDB(FlatBufferBuilder builder,
      VectorOffset towerListOffset = default(VectorOffset))
  {
    builder.StartObject(1);
    TowerDB.AddTowerList( builder, towerListOffset );
    return TowerDB.EndTowerDB(builder);
  }

  public static void StartTowerDB( FlatBufferBuilder builder ) { builder.StartObject( 1 ); }
  public static void AddTowerList( FlatBufferBuilder builder, VectorOffset towerListOffset ) { builder.AddOffset(0, towerListOffset.Value, 0); }
  public static void StartTowerListVector( FlatBufferBuilder builder, int numElems) { builder.StartVector(56, numElems, 4); }
  public static Offset<TowerDB> EndTowerDB(FlatBufferBuilder builder)
  {
    int o = builder.EndObject();
    return new Offset<TowerDB>(o);
  }
};

/// <summary>
/// Three list fields in slots 0 to 2: a vector of plain 32-bit ints, then two vectors of 8-byte
/// NumJisu records.
/// </summary>
public sealed class UpgradeDB : Table {
  public static UpgradeDB GetRootAsUpgradeDB(ByteBuffer _bb) { return GetRootAsUpgradeDB(_bb, new UpgradeDB()); }
  public static UpgradeDB GetRootAsUpgradeDB(ByteBuffer _bb, UpgradeDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public UpgradeDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Scalar vectors are read in place with bb.GetInt at a 4-byte stride. When the field is absent
  /// this returns 0 for any j, so a 0 only means a stored zero if CostReinforceListLength is above
  /// j.
  /// </summary>
  public int GetCostReinforceList(int j) { int o = __offset(4); return o != 0 ? bb.GetInt(__vector(o) + j * 4) : (int)0; }
  public int CostReinforceListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// Exposes the int vector's bytes as a segment of the underlying buffer, passing the vtable
  /// offset 4 directly rather than a looked-up position. The result is null when the field is
  /// absent.
  /// </summary>
  public ArraySegment<byte>? GetCostReinforceListBytes() { return __vector_as_arraysegment(4); }
  public NumJisu GetCostLevupList(int j) { return GetCostLevupList(new NumJisu(), j); }
  /// <summary>
  /// NumJisu elements are 8 bytes each, so j = 5 starts 40 bytes into the vector data. Slot 2's
  /// SpecBaseList uses the same record type and stride.
  /// </summary>
  public NumJisu GetCostLevupList(NumJisu obj, int j) { int o = __offset(6); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int CostLevupListLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }
  public NumJisu GetSpecBaseList(int j) { return GetSpecBaseList(new NumJisu(), j); }
  public NumJisu GetSpecBaseList(NumJisu obj, int j) { int o = __offset(8); return o != 0 ? obj.__init(__vector(o) + j * 8, bb) : null; }
  public int SpecBaseListLength { get { int o = __offset(8); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<UpgradeDB> CreateUpgradeDB(FlatBufferBuilder builder,
      VectorOffset costReinforceListOffset = default(VectorOffset),
      VectorOffset costLevupListOffset = default(VectorOffset),
      VectorOffset specBaseListOffset = default(VectorOffset)) {
    // Fields are added from slot 2 down to slot 0. Each Add with an offset of 0 is skipped, so any
    // list left at its default is stored as absent.
    builder.StartObject(3);
    UpgradeDB.AddSpecBaseList(builder, specBaseListOffset);
    UpgradeDB.AddCostLevupList(builder, costLevupListOffset);
    UpgradeDB.AddCostReinforceList(builder, costReinforceListOffset);
    return UpgradeDB.EndUpgradeDB(builder);
  }

  public static void StartUpgradeDB(FlatBufferBuilder builder) { builder.StartObject(3); }
  public static void AddCostReinforceList(FlatBufferBuilder builder, VectorOffset costReinforceListOffset) { builder.AddOffset(0, costReinforceListOffset.Value, 0); }
  /// <summary>
  /// Writes the ints last-to-first into a vector of 4-byte elements, so they read back in array
  /// order. An empty array gives a present vector of length 0.
  /// </summary>
  public static VectorOffset CreateCostReinforceListVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  public static void StartCostReinforceListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddCostLevupList(FlatBufferBuilder builder, VectorOffset costLevupListOffset) { builder.AddOffset(1, costLevupListOffset.Value, 0); }
  public static void StartCostLevupListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static void AddSpecBaseList(FlatBufferBuilder builder, VectorOffset specBaseListOffset) { builder.AddOffset(2, specBaseListOffset.Value, 0); }
  public static void StartSpecBaseListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static Offset<UpgradeDB> EndUpgradeDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<UpgradeDB>(o);
  }
};

/// <summary>
/// Single-field table whose slot 0 holds 20-byte MagicLevelParam records, read through
/// GetLevelList.
/// </summary>
public sealed class MagicLevelDB : Table {
  public static MagicLevelDB GetRootAsMagicLevelDB(ByteBuffer _bb) { return GetRootAsMagicLevelDB(_bb, new MagicLevelDB()); }
  public static MagicLevelDB GetRootAsMagicLevelDB(ByteBuffer _bb, MagicLevelDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MagicLevelDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MagicLevelParam GetLevelList(int j) { return GetLevelList(new MagicLevelParam(), j); }
  /// <summary>
  /// With a 20-byte stride, j = 4 starts 80 bytes into the vector data.
  /// </summary>
  public MagicLevelParam GetLevelList(MagicLevelParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 20, bb) : null; }
  public int LevelListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MagicLevelDB> CreateMagicLevelDB(FlatBufferBuilder builder,
      VectorOffset levelListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    MagicLevelDB.AddLevelList(builder, levelListOffset);
    return MagicLevelDB.EndMagicLevelDB(builder);
  }

  public static void StartMagicLevelDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddLevelList(FlatBufferBuilder builder, VectorOffset levelListOffset) { builder.AddOffset(0, levelListOffset.Value, 0); }
  public static void StartLevelListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(20, numElems, 4); }
  public static Offset<MagicLevelDB> EndMagicLevelDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MagicLevelDB>(o);
  }
};

/// <summary>
/// Single-field table of 16-byte MagicParam records. Its builder side follows the same Start, Add,
/// End order as the other tables.
/// </summary>
public sealed class MagicDB : Table {
  public static MagicDB GetRootAsMagicDB(ByteBuffer _bb) { return GetRootAsMagicDB(_bb, new MagicDB()); }
  public static MagicDB GetRootAsMagicDB(ByteBuffer _bb, MagicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public MagicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public MagicParam GetMagicList(int j) { return GetMagicList(new MagicParam(), j); }
  /// <summary>
  /// With a 16-byte stride, j = 3 starts 48 bytes into the vector data. An absent list returns null
  /// for any j.
  /// </summary>
  public MagicParam GetMagicList(MagicParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 16, bb) : null; }
  public int MagicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<MagicDB> CreateMagicDB(FlatBufferBuilder builder,
      VectorOffset magicListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    MagicDB.AddMagicList(builder, magicListOffset);
    return MagicDB.EndMagicDB(builder);
  }

  public static void StartMagicDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddMagicList(FlatBufferBuilder builder, VectorOffset magicListOffset) { builder.AddOffset(0, magicListOffset.Value, 0); }
  public static void StartMagicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(16, numElems, 4); }
  public static Offset<MagicDB> EndMagicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<MagicDB>(o);
  }
};

/// <summary>
/// Single-field table of 24-byte RevParam records. RevRelicDB below stores the same record type
/// with the same stride, so the two differ only in which root they are read from.
/// </summary>
public sealed class RevMinionDB : Table {
  public static RevMinionDB GetRootAsRevMinionDB(ByteBuffer _bb) { return GetRootAsRevMinionDB(_bb, new RevMinionDB()); }
  public static RevMinionDB GetRootAsRevMinionDB(ByteBuffer _bb, RevMinionDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RevMinionDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RevParam GetRevMinionList(int j) { return GetRevMinionList(new RevParam(), j); }
  /// <summary>
  /// j = 2 starts 48 bytes into the vector data. j is not checked against RevMinionListLength.
  /// </summary>
  public RevParam GetRevMinionList(RevParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 24, bb) : null; }
  public int RevMinionListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RevMinionDB> CreateRevMinionDB(FlatBufferBuilder builder,
      VectorOffset revMinionListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    RevMinionDB.AddRevMinionList(builder, revMinionListOffset);
    return RevMinionDB.EndRevMinionDB(builder);
  }

  public static void StartRevMinionDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddRevMinionList(FlatBufferBuilder builder, VectorOffset revMinionListOffset) { builder.AddOffset(0, revMinionListOffset.Value, 0); }
  public static void StartRevMinionListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(24, numElems, 4); }
  public static Offset<RevMinionDB> EndRevMinionDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RevMinionDB>(o);
  }
};

/// <summary>
/// Shares RevParam and its 24-byte stride with RevMinionDB, so one RevParam accessor can be passed
/// to either getter in turn.
/// </summary>
public sealed class RevRelicDB : Table {
  public static RevRelicDB GetRootAsRevRelicDB(ByteBuffer _bb) { return GetRootAsRevRelicDB(_bb, new RevRelicDB()); }
  public static RevRelicDB GetRootAsRevRelicDB(ByteBuffer _bb, RevRelicDB obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public RevRelicDB __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public RevParam GetRevRelicList(int j) { return GetRevRelicList(new RevParam(), j); }
  /// <summary>
  /// Passing a RevParam already bound elsewhere rebinds it to element j of this list, and any code
  /// still holding that object then sees the new element.
  /// </summary>
  public RevParam GetRevRelicList(RevParam obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__vector(o) + j * 24, bb) : null; }
  public int RevRelicListLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<RevRelicDB> CreateRevRelicDB(FlatBufferBuilder builder,
      VectorOffset revRelicListOffset = default(VectorOffset)) {
    builder.StartObject(1);
    RevRelicDB.AddRevRelicList(builder, revRelicListOffset);
    return RevRelicDB.EndRevRelicDB(builder);
  }

  public static void StartRevRelicDB(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddRevRelicList(FlatBufferBuilder builder, VectorOffset revRelicListOffset) { builder.AddOffset(0, revRelicListOffset.Value, 0); }
  /// <summary>
  /// Opens a 24-byte-element vector aligned to 4. The elements must be written last-to-first and
  /// the vector ended before StartRevRelicDB is called.
  /// </summary>
  public static void StartRevRelicListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(24, numElems, 4); }
  public static Offset<RevRelicDB> EndRevRelicDB(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<RevRelicDB>(o);
  }
};

}
