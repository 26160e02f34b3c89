/// <summary>
/// BTValueChangeDetector keys of the boost icons: IngameShopIcon listens on 12000 + its sub key.
/// </summary>
public enum BT_VALUE_CHANGE_TYPE
{
	BEHAVIOUR_ON_SPEED_UP_2 = 12000,
	BEHAVIOUR_ON_POWER_UP_10 = 12001,
}
