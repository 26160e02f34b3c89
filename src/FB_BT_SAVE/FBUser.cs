// Written by hand in the style of the flatc-generated files beside it (the schema's output for this table is
// missing): FBUser, the player's profile, progress, shop counters and timers in the save.

namespace FB_BT_SAVE
{
using FlatBuffers;

/// <summary>
/// Fields the savers write but never read back (LevDungeonTicket, GetGoldTime, TimeReserve2..10, Reserve4..10)
/// have no getter.
/// </summary>
public sealed class FBUser : Table {
  /// <summary>
  /// Points this reader at the user table at byte _i of _bb and returns itself, so Save.GetUser can
  /// reuse one instance.
  /// </summary>
  public FBUser __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Each getter reads the vtable entry at 4 + 2n for builder slot n: Id, slot 0, is at 4 and
  /// Reserve3, slot 31, is at 66; an absent string gives null.
  /// </summary>
  public string Id { get { int o = __offset(4); return o != 0 ? __string(o + bb_pos) : null; } }
  public string Name { get { int o = __offset(6); return o != 0 ? __string(o + bb_pos) : null; } }
  public string LastCoupon { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  /// <summary>
  /// Scalars absent from the table read as their default 0, and the Add methods leave out a value
  /// equal to 0, so a saved 0 and a missing field look the same.
  /// </summary>
  public int CurrentFloor { get { int o = __offset(10); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int CurrentMaxFloor { get { int o = __offset(12); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevDeckMinion { get { int o = __offset(14); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevInvenMinion { get { int o = __offset(16); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int LevInvenRelic { get { int o = __offset(18); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Offset 20, slot 8, which AddLevDungeonTicket writes, has no getter, so 22 follows 18 here.
  /// </summary>
  public int ArchievementTotalMedal { get { int o = __offset(22); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ArchievementTotalReinforce { get { int o = __offset(24); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ArchievementTotalRev { get { int o = __offset(26); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int ScoreMaxStage { get { int o = __offset(28); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Speed2Time { get { int o = __offset(30); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Powerup10Time { get { int o = __offset(32); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Offset 34, slot 15 of AddGetGoldTime, has no getter. __vector gives the first element's byte
  /// position and each int is 4 bytes, so element j sits at start + 4j; keep j below
  /// NumBuyShopItemLength, as nothing here checks the range, and with no vector every j gives 0.
  /// </summary>
  public int GetNumBuyShopItem(int j) { int o = __offset(36); return o != 0 ? bb.GetInt(__vector(o) + j * 4) : (int)0; }
  /// <summary>
  /// The count stored just before the vector's elements; 0 when no vector was added.
  /// </summary>
  public int NumBuyShopItemLength { get { int o = __offset(36); return o != 0 ? __vector_len(o) : 0; } }
  /// <summary>
  /// The doubles use slots 17 and 18, at offsets 38 and 40, and read 0.0 when absent.
  /// </summary>
  public double TimeAttedReward { get { int o = __offset(38); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  public double TimeReserve1 { get { int o = __offset(40); return o != 0 ? bb.GetDouble(o + bb_pos) : (double)0.0; } }
  /// <summary>
  /// Offsets 42 to 58, slots 19 to 27 of TimeReserve2..10, have no getters, so Reserve0, slot 28,
  /// is read at 4 + 56 = 60.
  /// </summary>
  public int Reserve0 { get { int o = __offset(60); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve1 { get { int o = __offset(62); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public int Reserve2 { get { int o = __offset(64); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Slots 32 to 38, offsets 68 to 80, are written by AddReserve4..10 but have no getter in this
  /// class.
  /// </summary>
  public int Reserve3 { get { int o = __offset(66); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }

  /// <summary>
  /// StartObject(39) opens slots 0 to 38; the strings and the purchase-count vector must be built
  /// before this call, since the builder throws when they are made while a table is open.
  /// </summary>
  public static void StartFBUser(FlatBufferBuilder builder) { builder.StartObject(39); }
  /// <summary>
  /// AddOffset skips an offset of 0, so a string left unset reads back as null.
  /// </summary>
  public static void AddId(FlatBufferBuilder builder, StringOffset idOffset) { builder.AddOffset(0, idOffset.Value, 0); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(1, nameOffset.Value, 0); }
  public static void AddLastCoupon(FlatBufferBuilder builder, StringOffset lastCouponOffset) { builder.AddOffset(2, lastCouponOffset.Value, 0); }
  public static void AddCurrentFloor(FlatBufferBuilder builder, int currentFloor) { builder.AddInt(3, currentFloor, 0); }
  public static void AddCurrentMaxFloor(FlatBufferBuilder builder, int currentMaxFloor) { builder.AddInt(4, currentMaxFloor, 0); }
  public static void AddLevDeckMinion(FlatBufferBuilder builder, int levDeckMinion) { builder.AddInt(5, levDeckMinion, 0); }
  public static void AddLevInvenMinion(FlatBufferBuilder builder, int levInvenMinion) { builder.AddInt(6, levInvenMinion, 0); }
  public static void AddLevInvenRelic(FlatBufferBuilder builder, int levInvenRelic) { builder.AddInt(7, levInvenRelic, 0); }
  public static void AddLevDungeonTicket(FlatBufferBuilder builder, int levDungeonTicket) { builder.AddInt(8, levDungeonTicket, 0); }
  public static void AddArchievementTotalMedal(FlatBufferBuilder builder, int archievementTotalMedal) { builder.AddInt(9, archievementTotalMedal, 0); }
  public static void AddArchievementTotalReinforce(FlatBufferBuilder builder, int archievementTotalReinforce) { builder.AddInt(10, archievementTotalReinforce, 0); }
  public static void AddArchievementTotalRev(FlatBufferBuilder builder, int archievementTotalRev) { builder.AddInt(11, archievementTotalRev, 0); }
  public static void AddScoreMaxStage(FlatBufferBuilder builder, int scoreMaxStage) { builder.AddInt(12, scoreMaxStage, 0); }
  public static void AddSpeed2Time(FlatBufferBuilder builder, int speed2Time) { builder.AddInt(13, speed2Time, 0); }
  public static void AddPowerup10Time(FlatBufferBuilder builder, int powerup10Time) { builder.AddInt(14, powerup10Time, 0); }
  public static void AddGetGoldTime(FlatBufferBuilder builder, int getGoldTime) { builder.AddInt(15, getGoldTime, 0); }
  /// <summary>
  /// Pass the VectorOffset from CreateNumBuyShopItemVector, made before StartFBUser.
  /// </summary>
  public static void AddNumBuyShopItem(FlatBufferBuilder builder, VectorOffset numBuyShopItemOffset) { builder.AddOffset(16, numBuyShopItemOffset.Value, 0); }
  /// <summary>
  /// FlatBuffers builds back to front, so the loop adds data[data.Length - 1] first and data[0]
  /// last; for {3, 5} it adds 5 then 3, and GetNumBuyShopItem(0) reads 3. StartVector(4, n, 4) sets
  /// 4-byte elements with 4-byte alignment, and a null array throws at data.Length.
  /// </summary>
  public static VectorOffset CreateNumBuyShopItemVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  /// <summary>
  /// AddDouble skips 0.0 just as the ints skip 0, and the builder pads so that each double lands on
  /// an 8-byte boundary.
  /// </summary>
  public static void AddTimeAttedReward(FlatBufferBuilder builder, double timeAttedReward) { builder.AddDouble(17, timeAttedReward, 0.0); }
  public static void AddTimeReserve1(FlatBufferBuilder builder, double timeReserve1) { builder.AddDouble(18, timeReserve1, 0.0); }
  public static void AddTimeReserve2(FlatBufferBuilder builder, double timeReserve2) { builder.AddDouble(19, timeReserve2, 0.0); }
  public static void AddTimeReserve3(FlatBufferBuilder builder, double timeReserve3) { builder.AddDouble(20, timeReserve3, 0.0); }
  public static void AddTimeReserve4(FlatBufferBuilder builder, double timeReserve4) { builder.AddDouble(21, timeReserve4, 0.0); }
  public static void AddTimeReserve5(FlatBufferBuilder builder, double timeReserve5) { builder.AddDouble(22, timeReserve5, 0.0); }
  public static void AddTimeReserve6(FlatBufferBuilder builder, double timeReserve6) { builder.AddDouble(23, timeReserve6, 0.0); }
  public static void AddTimeReserve7(FlatBufferBuilder builder, double timeReserve7) { builder.AddDouble(24, timeReserve7, 0.0); }
  public static void AddTimeReserve8(FlatBufferBuilder builder, double timeReserve8) { builder.AddDouble(25, timeReserve8, 0.0); }
  public static void AddTimeReserve9(FlatBufferBuilder builder, double timeReserve9) { builder.AddDouble(26, timeReserve9, 0.0); }
  public static void AddTimeReserve10(FlatBufferBuilder builder, double timeReserve10) { builder.AddDouble(27, timeReserve10, 0.0); }
  /// <summary>
  /// Reserve slots 28 to 38 take plain ints; only slots 28 to 31 have getters above.
  /// </summary>
  public static void AddReserve0(FlatBufferBuilder builder, int reserve0) { builder.AddInt(28, reserve0, 0); }
  public static void AddReserve1(FlatBufferBuilder builder, int reserve1) { builder.AddInt(29, reserve1, 0); }
  public static void AddReserve2(FlatBufferBuilder builder, int reserve2) { builder.AddInt(30, reserve2, 0); }
  public static void AddReserve3(FlatBufferBuilder builder, int reserve3) { builder.AddInt(31, reserve3, 0); }
  public static void AddReserve4(FlatBufferBuilder builder, int reserve4) { builder.AddInt(32, reserve4, 0); }
  public static void AddReserve5(FlatBufferBuilder builder, int reserve5) { builder.AddInt(33, reserve5, 0); }
  public static void AddReserve6(FlatBufferBuilder builder, int reserve6) { builder.AddInt(34, reserve6, 0); }
  public static void AddReserve7(FlatBufferBuilder builder, int reserve7) { builder.AddInt(35, reserve7, 0); }
  public static void AddReserve8(FlatBufferBuilder builder, int reserve8) { builder.AddInt(36, reserve8, 0); }
  public static void AddReserve9(FlatBufferBuilder builder, int reserve9) { builder.AddInt(37, reserve9, 0); }
  public static void AddReserve10(FlatBufferBuilder builder, int reserve10) { builder.AddInt(38, reserve10, 0); }
  /// <summary>
  /// EndObject writes the vtable and returns the table's offset, the value to pass to Save.AddUser
  /// before EndSave.
  /// </summary>
  public static Offset<FBUser> EndFBUser(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<FBUser>(o);
  }
};


}
