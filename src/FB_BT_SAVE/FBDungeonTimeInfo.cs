// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBDungeonTimeInfo, the dungeon search state stored inline in FBDungeon (LastSearch).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 16 bytes, aligned to 8: IsDoing at 0, 7 bytes of padding, Time 8. Stored inline in its table, so it is
/// created right before FBDungeon.AddLastSearch.
/// </summary>
public sealed class FBDungeonTimeInfo : Struct {
  public FBDungeonTimeInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBDungeonTimeInfo> CreateFBDungeonTimeInfo(FlatBufferBuilder builder, bool IsDoing, double Time) {
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    builder.Pad(7);
    builder.PutBool(IsDoing);
    return new Offset<FBDungeonTimeInfo>(builder.Offset);
  }
};


}
