/// <summary>
/// PopupCommon message of the box's "watch an ad for diamonds" question.
/// </summary>
public enum POPUP_COMMON
{
	AD_SHOW_NOW = (int)PopupCommon.DESC.WILL_YOU_SEE_ADS_AND_GET_DIA,
}
