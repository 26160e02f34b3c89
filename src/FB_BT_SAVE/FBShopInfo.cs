// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBShopInfo, one item of a saved shop list (FBMinion, FBRelic).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 8 bytes, aligned to 4 (the ShopList stride): Index at 0, Type 4.
/// </summary>
public sealed class FBShopInfo : Struct {
  public FBShopInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public int Index { get { return bb.GetInt(bb_pos + 0); } }
  public int Type { get { return bb.GetInt(bb_pos + 4); } }

  public static Offset<FBShopInfo> CreateFBShopInfo(FlatBufferBuilder builder, int Index, int Type) {
    builder.Prep(4, 8);
    builder.PutInt(Type);
    builder.PutInt(Index);
    return new Offset<FBShopInfo>(builder.Offset);
  }
};


}
