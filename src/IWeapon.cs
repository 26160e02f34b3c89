/// <summary>
/// The owner a pooled weapon (BTWeapon.InitInfo) hands itself back to when it is done.
/// </summary>
public interface IWeapon
{
	void TrashRangeWeapon(BTWeapon range);
}
