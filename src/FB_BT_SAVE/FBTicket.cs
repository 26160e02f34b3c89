// Written by hand in the style of the flatc-generated files beside it (the schema's output for this struct is
// missing): FBTicket, a saved ticket count and its refill end time, stored inline in FBTokens.

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// 16 bytes, aligned to 8: Num at 0, 4 bytes of padding, Time 8. Stored inline in its table, so it is created
/// right before its FBTokens.AddTicket* call.
/// </summary>
public sealed class FBTicket : Struct {
  public FBTicket __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }
  public int Num { get { return bb.GetInt(bb_pos + 0); } }
  public double Time { get { return bb.GetDouble(bb_pos + 8); } }

  public static Offset<FBTicket> CreateFBTicket(FlatBufferBuilder builder, int Num, double Time) {
    builder.Prep(8, 16);
    builder.PutDouble(Time);
    builder.Pad(4);
    builder.PutInt(Num);
    return new Offset<FBTicket>(builder.Offset);
  }
};


}
