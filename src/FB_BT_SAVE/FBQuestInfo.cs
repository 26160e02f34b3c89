// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBQuestInfo, the saved state of one quest (FBQuest).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 16 bytes, aligned to 8 (the FBQuest.QuestList stride): IsOpened at 0, IsDoing 1, 2 bytes of padding, Lev 4,
/// Time 8.
/// </summary>
public sealed class FBQuestInfo : Struct {
  public FBQuestInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public bool IsOpened { get { return 0!=bb.Get(bb_pos + 0); } }
  public bool IsDoing { get { return 0!=bb.Get(bb_pos + 1); } }
  public int Lev { get { return bb.GetInt(bb_pos + 4); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBQuestInfo> CreateFBQuestInfo(FlatBufferBuilder builder, bool IsOpened, bool IsDoing, int Lev, double Time) {
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    builder.PutInt(Lev);
    builder.Pad(2);
    builder.PutBool(IsDoing);
    builder.PutBool(IsOpened);
    return new Offset<FBQuestInfo>(builder.Offset);
  }
};


}
