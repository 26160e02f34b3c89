// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBEquipGearInfo, one saved relic gear slot (FBRelic.EquipGear).

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 8 bytes, aligned to 4 (the EquipGear stride): Status at 0, RelicId 4.
/// </summary>
public sealed class FBEquipGearInfo : Struct {
  public FBEquipGearInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public int Status { get { return bb.GetInt(bb_pos + 0); } }
  public uint RelicId { get { return bb.GetUint(bb_pos + 4); } }

  public static Offset<FBEquipGearInfo> CreateFBEquipGearInfo(FlatBufferBuilder builder, int Status, uint RelicId) {
    builder.Prep(4, 8);
    builder.PutUint(RelicId);
    builder.PutInt(Status);
    return new Offset<FBEquipGearInfo>(builder.Offset);
  }
};


}
