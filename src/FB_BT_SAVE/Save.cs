// Written by hand in the style of the flatc-generated files beside it (the schema's output for this table is
// missing): Save, the root table of the save file that SAVELOAD_0 and SAVELOAD_1 write and read.

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// Root table of the save: the version, one sub-table per part of the game, the tutorial flags and the
/// signature. The file identifier "BTSV" is written by FinishSaveBuffer and checked by SaveBufferHasIdentifier.
/// </summary>
public sealed class Save : Table {
  public static Save GetRootAsSave(ByteBuffer _bb) { return (new Save()).__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb); }
  public static bool SaveBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "BTSV"); }
  public Save __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Sub-tables are stored by offset, so each getter points obj at its table; an absent one returns null and
  /// leaves obj unset.
  /// </summary>
  public FBTokens GetToken(FBTokens obj) { int o = __offset(6); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBQuest GetQuest(FBQuest obj) { int o = __offset(8); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBMinion GetMinion(FBMinion obj) { int o = __offset(10); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBRelic GetRelic(FBRelic obj) { int o = __offset(12); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBUser GetUser(FBUser obj) { int o = __offset(14); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBMagic GetMagic(FBMagic obj) { int o = __offset(16); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public FBDungeon GetDungeon(FBDungeon obj) { int o = __offset(18); return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null; }
  public bool GetTutoial(int j) { int o = __offset(20); return o != 0 ? 0!=bb.Get(__vector(o) + j * 1) : false; }
  public int TutoialLength { get { int o = __offset(20); return o != 0 ? __vector_len(o) : 0; } }
  public int Signature { get { int o = __offset(22); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }

  public static void StartSave(FlatBufferBuilder builder) { builder.StartObject(10); }
  public static void AddVersion(FlatBufferBuilder builder, int version) { builder.AddInt(0, version, 0); }
  public static void AddToken(FlatBufferBuilder builder, Offset<FBTokens> tokenOffset) { builder.AddOffset(1, tokenOffset.Value, 0); }
  public static void AddQuest(FlatBufferBuilder builder, Offset<FBQuest> questOffset) { builder.AddOffset(2, questOffset.Value, 0); }
  public static void AddMinion(FlatBufferBuilder builder, Offset<FBMinion> minionOffset) { builder.AddOffset(3, minionOffset.Value, 0); }
  public static void AddRelic(FlatBufferBuilder builder, Offset<FBRelic> relicOffset) { builder.AddOffset(4, relicOffset.Value, 0); }
  public static void AddUser(FlatBufferBuilder builder, Offset<FBUser> userOffset) { builder.AddOffset(5, userOffset.Value, 0); }
  public static void AddMagic(FlatBufferBuilder builder, Offset<FBMagic> magicOffset) { builder.AddOffset(6, magicOffset.Value, 0); }
  public static void AddDungeon(FlatBufferBuilder builder, Offset<FBDungeon> dungeonOffset) { builder.AddOffset(7, dungeonOffset.Value, 0); }
  public static void AddTutoial(FlatBufferBuilder builder, VectorOffset tutoialOffset) { builder.AddOffset(8, tutoialOffset.Value, 0); }
  public static VectorOffset CreateTutoialVector(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddBool(data[i]); return builder.EndVector(); }
  public static void AddSignature(FlatBufferBuilder builder, int signature) { builder.AddInt(9, signature, 0); }
  public static Offset<Save> EndSave(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<Save>(o);
  }
  public static void FinishSaveBuffer(FlatBufferBuilder builder, Offset<Save> offset) { builder.Finish(offset.Value, "BTSV"); }
};


}
