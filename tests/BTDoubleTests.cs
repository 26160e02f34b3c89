using Xunit;

// BTDouble, the number of gold, costs and stats (F × 1000^J), and BTSafeInt, the offset int of levels
// and purchase counts.
public class BTDoubleTests
{
	static BTDouble D(string data) { return new BTDouble(data); }

	[Fact]
	public void GoldIsAddedAndSpentAcrossUnits()
	{
		BTDouble gold = new BTDouble(999);
		gold.Add(1);
		Assert.Equal("001,000", gold.GetData());
		gold.Add(new BTDouble(999, 1));
		gold.Add("1,000,000,000");
		Assert.Equal("001,001,000,000", gold.GetData());

		// A cost is spent only when the gold covers it, as BTLocalUser.IsFullToken checks.
		BTDouble cost = new BTDouble(1001, 3);
		Assert.False(gold.IsBiggerEqual(cost));
		Assert.True(gold.IsLess(cost));
		cost = new BTDouble(1, 3);
		Assert.True(gold.IsBiggerEqual(cost));
		gold.Sub(cost);
		Assert.Equal("001,000,000", gold.GetData());
		gold.Sub(1);
		Assert.Equal("999,999", gold.GetData());
		gold.Sub("999,000");
		Assert.Equal("999", gold.GetData());

		// Values order by size whatever their unit count; equal values are neither bigger nor less.
		Assert.True(new BTDouble(1002).IsBigger(new BTDouble(1001)));
		Assert.True(new BTDouble(3001231).IsBigger(new BTDouble(20000)));
		Assert.True(D("42,432,234,433,618,271,996").IsBigger(new BTDouble(int.MaxValue)));
		Assert.True(new BTDouble(3001231).IsBiggerEqual(new BTDouble(3001231)));
		Assert.True(new BTDouble(3001231).IsLessEqual(new BTDouble(3001231)));
		Assert.False(new BTDouble(3001231).IsBigger(new BTDouble(3001231)));
		Assert.False(new BTDouble(3001231).IsLess(new BTDouble(3001231)));

		// A hit smaller than the defence does no damage, and hp stops at zero, where actors die.
		BTDouble hp = new BTDouble(500);
		BTDouble damage = new BTDouble(40);
		damage.Sub(new BTDouble(60));
		hp.Sub(damage);
		Assert.Equal("500", hp.GetStringNum());
		hp.Sub(new BTDouble(501));
		Assert.True(hp.IsLessEqual(new BTDouble(0)));
		Assert.Equal("000", hp.GetData());
	}

	[Fact]
	public void ShiftsAndMultiplesScaleByUnitsAndReadTheHpBar()
	{
		// Formula.GetSpec: the level-0 base 1000 times HpBase, shifted down one unit, is HpBase.
		BTDouble hp = new BTDouble(1000, 0);
		hp.Multiple(340);
		hp.ShiftUnitDown(1);
		Assert.Equal("340", hp.GetStringNum());

		// A shift down cuts the lower units; a shift up adds empty ones.
		BTDouble v = new BTDouble(1234567);
		v.ShiftUnitDown(2);
		Assert.Equal("001", v.GetData());
		v.ShiftUnitUp(3);
		Assert.Equal("001,000,000,000", v.GetData());
		v.Multiple(0);
		Assert.Equal("000", v.GetData());

		// The hp bar: the full hp's top two units, and the current hp read on the same unit.
		BTDouble full = new BTDouble(1234, 1);
		int firstUnitIndex;
		Assert.Equal(1234, full.FindHigh2Unit_IntNum(out firstUnitIndex));
		Assert.Equal(1, firstUnitIndex);
		Assert.Equal(1234f, full.GetHigh2Unit(firstUnitIndex));
		BTDouble current = new BTDouble(617, 1);
		Assert.Equal(0.5f, current.GetHigh2Unit(firstUnitIndex) / full.GetHigh2Unit(firstUnitIndex));
		Assert.Equal(7, new BTDouble(7).FindHigh2Unit_IntNum(out firstUnitIndex));
		Assert.Equal(0, firstUnitIndex);
	}

	[Fact]
	public void PercentEffectsRaiseRewardsAndLowerCosts()
	{
		// The int rules of Formula.IncreaseEffect / DecreaseEffect: 200 +25 % = 250, 200 / 1.25 = 160.
		BTDouble reward = new BTDouble(200);
		reward.IncreaseEffect(25);
		Assert.Equal("250", reward.GetStringNum());
		BTDouble cost = new BTDouble(200);
		cost.DecreaseEffect(25);
		Assert.Equal("160", cost.GetStringNum());

		// The same ratios on big numbers.
		BTDouble big = new BTDouble(200, 10);
		big.IncreaseEffect(25);
		Assert.Equal(new BTDouble(250, 10).GetData(), big.GetData());
		big.DecreaseEffect(25);
		Assert.Equal(new BTDouble(200, 10).GetData(), big.GetData());

		// No effect changes nothing; a discount never makes a cost free, and zero stays zero.
		cost.DecreaseEffect(0);
		Assert.Equal("160", cost.GetStringNum());
		BTDouble one = new BTDouble(1);
		one.DecreaseEffect(900);
		Assert.Equal("1", one.GetStringNum());
		BTDouble zero = new BTDouble(0);
		zero.DecreaseEffect(50);
		Assert.Equal("0", zero.GetStringNum());
	}

	[Fact]
	public void TheSavedFormReadsBackToTheSameNumber()
	{
		// The self-test's forms (BTLocalUser.TestBTDouble): three digits a unit, highest first.
		Assert.Equal("000", new BTDouble(0).GetData());
		Assert.Equal("022", new BTDouble(22).GetData());
		Assert.Equal("001,234,000", new BTDouble(1234000).GetData());
		Assert.Equal("001,234,000", new BTDouble(1234, 1).GetData());
		Assert.Equal("001,234,000", D("001,234,000").GetData());
		Assert.Equal("001,234,567,890", D("1,234,567,890").GetData());
		Assert.Equal("000", D("0").GetData());

		string[] saved = { "000", "999,999", "042,432,234,433,618,271,996", "001,010,000,000,000,000,000,000,000,010,001,890" };
		foreach (string data in saved)
		{
			Assert.Equal(data, D(data).GetData());
			Assert.Equal(data, new BTNumber(data).GetData());
		}

		// Small tokens (tickets, diamonds) also read as plain ints and longs.
		Assert.Equal(1234000, new BTDouble(1234, 1).GetInt1000ForSecure());
		Assert.Equal(1000000000000L, new BTDouble(1, 4).GetLongForSecure());
	}

	[Fact]
	public void TheScreenFormShowsTheTopUnitWithItsLetter()
	{
		Assert.Equal("0", new BTDouble(0).GetStringNum());
		Assert.Equal("999", new BTDouble(999).GetStringNum());
		Assert.Equal("1.23A", new BTDouble(1234).GetStringNum());
		Assert.Equal("2A", new BTDouble(2000).GetStringNum());
		Assert.Equal("1.05A", new BTDouble(1050).GetStringNum());
		Assert.Equal("1.5B", new BTDouble(1500000).GetStringNum());
		Assert.Equal("999.99B", new BTDouble(999999999).GetStringNum());
		Assert.Equal("12Z", new BTDouble(12, 26).GetStringNum());
		Assert.Equal("1AA", new BTDouble(1, 27).GetStringNum());
		Assert.Equal("340AP", new BTDouble(340, 42).GetStringNum());
	}

	[Fact]
	public void GetIntNumJiSuStoresTheSpecCurveAsBTDBMakerDoes()
	{
		// BTDBMaker.CalcSpecMinion: 1000, then +30 per mille each level, stored as (F, J) ints that
		// the game reads back with new BTDouble(F, J).
		BTDouble level = new BTDouble(0);
		level.AssignIntNum(1000);
		int f, j;
		for (int ii = 0; ii < 9999; ++ii)
		{
			BTDouble now = new BTDouble(level);
			now.Multiple(30);
			now.ShiftUnitDown(1);
			level.Add(now);

			level.GetIntNum_jiSu(out f, out j);
			Assert.InRange(f, 0, 999999999);
			BTDouble read = new BTDouble(f, j);
			Assert.True(read.IsLessEqual(level));
			read.Add(new BTDouble(1, j));
			Assert.True(read.IsBigger(level));
		}

		// Level 9999 is about 10^131: three units in F, the other 41 in J.
		level.GetIntNum_jiSu(out f, out j);
		Assert.Equal(41, j);
		Assert.InRange(f, 100000000, 999999999);
		Assert.Equal(44, level.GetData().Split(',').Length);

		// Below a billion F is the value itself.
		new BTDouble(123456789).GetIntNum_jiSu(out f, out j);
		Assert.Equal(123456789, f);
		Assert.Equal(0, j);
	}
}
