using System;
using System.Numerics;

/// <summary>
/// Big whole number for gold, costs and stats, built as F × 1000^J. A unit is a group of three
/// digits, so ShiftUnitDown(1) divides by 1000. The value is kept exactly and never goes below 0:
/// a subtraction past zero stops at zero.
/// </summary>
public class BTDouble
{
	BigInteger _num;

	public BTDouble(int num)
	{
		AssignIntNum(num);
	}

	public BTDouble(int f, int j)
	{
		Set(f * Unit(j));
	}

	public BTDouble(BTDouble num)
	{
		AssignNumer(num);
	}

	/// <summary>
	/// Reads the GetData form ("001,234,567"); "1,234" and "0" read as well.
	/// </summary>
	public BTDouble(string data)
	{
		_num = Parse(data);
	}

	public void AssignIntNum(int num) { Set(num); }
	public void AssignNumer(BTDouble num) { _num = num._num; }

	public void Add(BTDouble num) { Set(_num + num._num); }
	public void Add(int num) { Set(_num + num); }
	public void Add(string data) { Set(_num + Parse(data)); }

	public void Sub(BTDouble num) { Set(_num - num._num); }
	public void Sub(int num) { Set(_num - num); }
	public void Sub(string data) { Set(_num - Parse(data)); }

	public void Multiple(int num) { Set(_num * num); }
	public void ShiftUnitDown(int num) { _num /= Unit(num); }
	public void ShiftUnitUp(int num) { _num *= Unit(num); }

	/// <summary>
	/// Adds effect percent, as Formula.IncreaseEffect does for an int: 200 with 25 gives 250.
	/// </summary>
	public void IncreaseEffect(int effect)
	{
		Multiple((effect + 100) * 10);
		ShiftUnitDown(1);
	}

	/// <summary>
	/// Divides by (1 + effect percent), as Formula.DecreaseEffect does for an int: 200 with 25
	/// gives 160. Zero stays zero, and any other value stays at least 1.
	/// </summary>
	public void DecreaseEffect(int effect)
	{
		if (_num.IsZero || effect == 0)
			return;

		Multiple(1000000 / ((effect + 100) * 10));
		ShiftUnitDown(1);
		if (_num.IsZero)
			_num = BigInteger.One;
	}

	public bool IsBigger(BTDouble num) { return _num > num._num; }
	public bool IsBiggerEqual(BTDouble num) { return _num >= num._num; }
	public bool IsLess(BTDouble num) { return _num < num._num; }
	public bool IsLessEqual(BTDouble num) { return _num <= num._num; }

	/// <summary>
	/// Splits the value into F × 1000^J with F holding the top three units (at most 999,999,999),
	/// so new BTDouble(F, J) gives the value back with the lower units cut off.
	/// </summary>
	public void GetIntNum_jiSu(out int f, out int j)
	{
		j = Math.Max(0, CountUnits() - 3);
		f = (int)(_num / Unit(j));
	}

	/// <summary>
	/// The top two units as an int (at most 999,999); firstUnitIndex is the unit the lower of the
	/// two stands at, the index GetHigh2Unit takes to read other values on the same scale.
	/// </summary>
	public int FindHigh2Unit_IntNum(out int firstUnitIndex)
	{
		firstUnitIndex = Math.Max(0, CountUnits() - 2);
		return (int)(_num / Unit(firstUnitIndex));
	}

	/// <summary>
	/// The value divided by 1000^unitIndex: 1,234,567 at index 1 gives 1234.567.
	/// </summary>
	public float GetHigh2Unit(int unitIndex)
	{
		return (float)((double)_num / Math.Pow(1000, unitIndex));
	}

	/// <summary>
	/// The form shown on screen: up to 999 as it is, above that the top unit with two decimals cut
	/// (not rounded) and the unit's letter: A for thousands, B for millions, ... Z, then AA, AB, ...
	/// For example 1,234 gives "1.23A", 1,500,000 gives "1.5B" and 2,000 gives "2A".
	/// </summary>
	public string GetStringNum()
	{
		int unit = CountUnits() - 1;
		if (unit == 0)
			return _num.ToString();

		BigInteger high = _num / Unit(unit - 1);
		string text = (high / 1000).ToString();
		int cents = (int)(high % 1000) / 10;
		if (cents != 0)
			text += "." + cents.ToString("00").TrimEnd('0');

		string letters = "";
		for (int n = unit; n > 0; n = (n - 1) / 26)
			letters = (char)('A' + (n - 1) % 26) + letters;
		return text + letters;
	}

	/// <summary>
	/// The saved form: every unit as three digits, highest first, comma separated ("001,234,567",
	/// 0 as "000"). The string constructor reads it back.
	/// </summary>
	public string GetData()
	{
		string digits = _num.ToString();
		digits = digits.PadLeft((digits.Length + 2) / 3 * 3, '0');

		string data = digits.Substring(0, 3);
		for (int i = 3; i < digits.Length; i += 3)
			data += "," + digits.Substring(i, 3);
		return data;
	}

	/// <summary>
	/// The value as an int, held at int.MaxValue when larger.
	/// </summary>
	public int GetInt1000ForSecure()
	{
		return _num > int.MaxValue ? int.MaxValue : (int)_num;
	}

	/// <summary>
	/// The value as a long, held at long.MaxValue when larger.
	/// </summary>
	public long GetLongForSecure()
	{
		return _num > long.MaxValue ? long.MaxValue : (long)_num;
	}

	void Set(BigInteger num)
	{
		_num = num.Sign < 0 ? BigInteger.Zero : num;
	}

	int CountUnits()
	{
		return (_num.ToString().Length + 2) / 3;
	}

	static BigInteger Unit(int num)
	{
		return BigInteger.Pow(1000, num);
	}

	static BigInteger Parse(string data)
	{
		BigInteger num = BigInteger.Zero;
		if (string.IsNullOrEmpty(data))
			return num;

		foreach (string unit in data.Split(','))
			num = num * 1000 + int.Parse(unit);
		return num;
	}
}
