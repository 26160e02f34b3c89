/// <summary>
/// PopupCommon message numbers ("uiPopup{n}"); commonTip44 says every dungeon is already open.
/// </summary>
public enum BTR
{
	commonTip44 = (int)PopupCommon.DESC.YOU_OPEN_ALL_DUNGEON,
}
