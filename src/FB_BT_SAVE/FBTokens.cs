// Written by hand in the style of the flatc-generated files beside it (the schema's output for this table is
// missing): FBTokens, the player's currencies and tickets in the save.

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// Currencies are stored as the text of their BTDouble (GetData), tickets as inline FBTicket structs.
/// </summary>
public sealed class FBTokens : Table {
  /// <summary>
  /// Points this reader at the table that starts at byte _i of _bb and returns itself, so
  /// Save.GetToken can reuse one instance across reads.
  /// </summary>
  public FBTokens __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// A field in builder slot n has its vtable entry at 4 + 2n, so Gold, slot 0, is at 4 and
  /// Material4, slot 13, is at 30; __string follows the stored offset, and an absent field gives
  /// null.
  /// </summary>
  public string Gold { get { int o = __offset(4); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Medal { get { int o = __offset(6); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Dia { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  public string HighMedal { get { int o = __offset(10); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Trophy { get { int o = __offset(12); return o != 0 ? __string(o + bb_pos) : null; } }
  /// <summary>
  /// Tickets are structs kept inside the table, so o + bb_pos is already the struct, with no
  /// indirection as there is for the strings; each read makes a new FBTicket, and an absent ticket
  /// gives null.
  /// </summary>
  public FBTicket TicketDungeon { get { int o = __offset(14); return o != 0 ? (new FBTicket()).__init(o + bb_pos, bb) : null; } }
  public FBTicket TicketMinion { get { int o = __offset(16); return o != 0 ? (new FBTicket()).__init(o + bb_pos, bb) : null; } }
  public FBTicket TicketRelic { get { int o = __offset(18); return o != 0 ? (new FBTicket()).__init(o + bb_pos, bb) : null; } }
  public FBTicket TicketPVP { get { int o = __offset(20); return o != 0 ? (new FBTicket()).__init(o + bb_pos, bb) : null; } }
  /// <summary>
  /// The five material currencies take slots 9 to 13, after the four tickets in slots 5 to 8.
  /// </summary>
  public string Material0 { get { int o = __offset(22); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material1 { get { int o = __offset(24); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material2 { get { int o = __offset(26); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material3 { get { int o = __offset(28); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Material4 { get { int o = __offset(30); return o != 0 ? __string(o + bb_pos) : null; } }

  /// <summary>
  /// StartObject(14) opens slots 0 to 13; every string must be created before this call, since the
  /// FlatBuffers builder throws when a string is made while a table is open.
  /// </summary>
  public static void StartFBTokens(FlatBufferBuilder builder) { builder.StartObject(14); }
  /// <summary>
  /// With a default of 0, the builder skips a zero offset, so the field is left out and reads back
  /// as null.
  /// </summary>
  public static void AddGold(FlatBufferBuilder builder, StringOffset goldOffset) { builder.AddOffset(0, goldOffset.Value, 0); }
  public static void AddMedal(FlatBufferBuilder builder, StringOffset medalOffset) { builder.AddOffset(1, medalOffset.Value, 0); }
  public static void AddDia(FlatBufferBuilder builder, StringOffset diaOffset) { builder.AddOffset(2, diaOffset.Value, 0); }
  public static void AddHighMedal(FlatBufferBuilder builder, StringOffset highMedalOffset) { builder.AddOffset(3, highMedalOffset.Value, 0); }
  public static void AddTrophy(FlatBufferBuilder builder, StringOffset trophyOffset) { builder.AddOffset(4, trophyOffset.Value, 0); }
  /// <summary>
  /// The builder accepts a struct only if it was the last thing written, so create one FBTicket and
  /// add it at once, before creating the next.
  /// </summary>
  public static void AddTicketDungeon(FlatBufferBuilder builder, Offset<FBTicket> ticketDungeonOffset) { builder.AddStruct(5, ticketDungeonOffset.Value, 0); }
  public static void AddTicketMinion(FlatBufferBuilder builder, Offset<FBTicket> ticketMinionOffset) { builder.AddStruct(6, ticketMinionOffset.Value, 0); }
  public static void AddTicketRelic(FlatBufferBuilder builder, Offset<FBTicket> ticketRelicOffset) { builder.AddStruct(7, ticketRelicOffset.Value, 0); }
  public static void AddTicketPVP(FlatBufferBuilder builder, Offset<FBTicket> ticketPVPOffset) { builder.AddStruct(8, ticketPVPOffset.Value, 0); }
  public static void AddMaterial0(FlatBufferBuilder builder, StringOffset material0Offset) { builder.AddOffset(9, material0Offset.Value, 0); }
  public static void AddMaterial1(FlatBufferBuilder builder, StringOffset material1Offset) { builder.AddOffset(10, material1Offset.Value, 0); }
  public static void AddMaterial2(FlatBufferBuilder builder, StringOffset material2Offset) { builder.AddOffset(11, material2Offset.Value, 0); }
  public static void AddMaterial3(FlatBufferBuilder builder, StringOffset material3Offset) { builder.AddOffset(12, material3Offset.Value, 0); }
  public static void AddMaterial4(FlatBufferBuilder builder, StringOffset material4Offset) { builder.AddOffset(13, material4Offset.Value, 0); }
  /// <summary>
  /// EndObject writes the table's vtable and returns the table's offset, the value to pass to
  /// Save.AddToken.
  /// </summary>
  public static Offset<FBTokens> EndFBTokens(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBTokens>(o);
  }
};


}
