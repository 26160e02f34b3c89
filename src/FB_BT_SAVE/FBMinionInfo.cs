// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBMinionInfo, one owned minion in the save's minion list (FBMinion).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 24 bytes, aligned to 4 (the FBMinion.MinionList stride): Id at 0, Index 4, Rank 8, Lev 12, Reinforce 16,
/// IsOnDeck 20, then 3 bytes of padding.
/// </summary>
public sealed class FBMinionInfo : Struct {
  public FBMinionInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public uint Id { get { return bb.GetUint(bb_pos + 0); } }
  public int Index { get { return bb.GetInt(bb_pos + 4); } }
  public int Rank { get { return bb.GetInt(bb_pos + 8); } }
  public int Lev { get { return bb.GetInt(bb_pos + 12); } }
  public int Reinforce { get { return bb.GetInt(bb_pos + 16); } }
  public bool IsOnDeck { get { return 0!=bb.Get(bb_pos + 20); } }

  public static Offset<FBMinionInfo> CreateFBMinionInfo(FlatBufferBuilder builder, uint Id, int Index, int Rank, int Lev, int Reinforce, bool IsOnDeck) {
    builder.Prep(4, 24);
    builder.Pad(3);
    builder.PutBool(IsOnDeck);
    builder.PutInt(Reinforce);
    builder.PutInt(Lev);
    builder.PutInt(Rank);
    builder.PutInt(Index);
    builder.PutUint(Id);
    return new Offset<FBMinionInfo>(builder.Offset);
  }
};


}
