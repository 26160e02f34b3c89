/// <summary>
/// BTValueChangeDetector keys of the "+amount" effects of the map box; an FXGetToken listens on
/// its category's value.
/// </summary>
public static class V_ETC
{
	public const int TOTAL_GOLD_ACUMULATED = (int)VALUE_CHANGE_CATEGORY.MIDFIELD;
	public const int TOTAL_DIA_ACUMULATED = (int)VALUE_CHANGE_CATEGORY.LAST;
}
