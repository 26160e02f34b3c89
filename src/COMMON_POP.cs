/// <summary>
/// PopupCommon messages (the "uiPopup{n}" key): LOCK is the message of the functions locked until
/// the stage-50 tutorial.
/// </summary>
public enum COMMON_POP
{
	LOCK = (int)PopupCommon.DESC.NOT_ALLOW_FUNC_UNTIL_STAGE50,
}
