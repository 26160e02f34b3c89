// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBDungeonInfo, the saved state of one dungeon (FBDungeon).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 24 bytes, aligned to 8 (the FBDungeon.DungeonList stride): IsDoing at 0, 7 bytes of padding, Time 8,
/// Difficulty 16, Progress 20. Each element aligns itself, so a vector opened with another element size
/// (the savers use FBMagic.StartMagicListVector) still reads back at this stride.
/// </summary>
public sealed class FBDungeonInfo : Struct {
  public FBDungeonInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }
  public int Difficulty { get { return bb.GetInt(bb_pos + 16); } }
  public int Progress { get { return bb.GetInt(bb_pos + 20); } }

  public static Offset<FBDungeonInfo> CreateFBDungeonInfo(FlatBufferBuilder builder, bool IsDoing, double Time, int Difficulty, int Progress) {
    builder.Prep(8, 24);
    builder.PutInt(Progress);
    builder.PutInt(Difficulty);
    builder.PutDouble(Time);
    builder.Pad(7);
    builder.PutBool(IsDoing);
    return new Offset<FBDungeonInfo>(builder.Offset);
  }
};


}
