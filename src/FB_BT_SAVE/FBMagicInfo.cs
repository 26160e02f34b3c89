// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBMagicInfo, the saved state of one magic (FBMagic).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 20 bytes, aligned to 4 (the FBMagic.MagicList stride): Index at 0, IsOpened 4, 3 bytes of padding,
/// DeckNum 8, Lev 12, Time 16.
/// </summary>
public sealed class FBMagicInfo : Struct {
  public FBMagicInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public bool IsOpened { get { return 0!=bb.Get(bb_pos + 4); } }
  public int DeckNum { get { return bb.GetInt(bb_pos + 8); } }
  public int Lev { get { return bb.GetInt(bb_pos + 12); } }
  public int Time { get { return bb.GetInt(bb_pos + 16); } }

  public static Offset<FBMagicInfo> CreateFBMagicInfo(FlatBufferBuilder builder, int Index, bool IsOpened, int DeckNum, int Lev, int Time) {
    builder.Prep(4, 20);
    builder.PutInt(Time);
    builder.PutInt(Lev);
    builder.PutInt(DeckNum);
    builder.Pad(3);
    builder.PutBool(IsOpened);
    builder.PutInt(Index);
    return new Offset<FBMagicInfo>(builder.Offset);
  }
};


}
