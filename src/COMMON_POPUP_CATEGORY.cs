/// <summary>
/// PopupCommon button layout: LOCAL asks yes or no.
/// </summary>
public enum COMMON_POPUP_CATEGORY
{
	LOCAL = (int)PopupCommon.TYPE.YES_NO,
}
