// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBRelicInfo, one owned relic in the save's relic list (FBRelic).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 20 bytes, aligned to 4 (the FBRelic.RelicList stride): Id at 0, Index 4, Rank 8, Reinforce 12, IsOnDeck 16,
/// then 3 bytes of padding.
/// </summary>
public sealed class FBRelicInfo : Struct {
  public FBRelicInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public uint Id { get { return bb.GetUint(bb_pos + 0); } }
  public int Index { get { return bb.GetInt(bb_pos + 4); } }
  public int Rank { get { return bb.GetInt(bb_pos + 8); } }
  public int Reinforce { get { return bb.GetInt(bb_pos + 12); } }
  public bool IsOnDeck { get { return 0!=bb.Get(bb_pos + 16); } }

  public static Offset<FBRelicInfo> CreateFBRelicInfo(FlatBufferBuilder builder, uint Id, int Index, int Rank, int Reinforce, bool IsOnDeck) {
    builder.Prep(4, 20);
    builder.Pad(3);
    builder.PutBool(IsOnDeck);
    builder.PutInt(Reinforce);
    builder.PutInt(Rank);
    builder.PutInt(Index);
    builder.PutUint(Id);
    return new Offset<FBRelicInfo>(builder.Offset);
  }
};


}
