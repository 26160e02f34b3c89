/// <summary>
/// Five cost kinds, numbered 0 to 4 in order, so ADS is 0.
/// </summary>
public enum SHOP_COST_TYPE
{
	ADS,
	DIA,
	DIA_DESC,
	CASH,
	HONOR,
}
