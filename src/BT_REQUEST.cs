/// <summary>
/// Server requests a NotifyReq answer names in dict["req"] (as its number).
/// </summary>
public enum BT_REQUEST
{
	ERROR = 0,
	START_FIRST,
	REGISTER,
	GET_MAIL,
	TAKE_MAIL,
	COUPON_USE,
	SAVE,
	LOAD,
}
