/// <summary>
/// The owner a BTMageShot hands itself back to when it is done.
/// </summary>
public interface IMageTrash
{
	void TrashRange(BTMageShot shot);
}
