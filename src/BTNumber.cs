/// <summary>
/// The same number as BTDouble under the name BTLocalUser's self-test uses.
/// </summary>
public class BTNumber : BTDouble
{
	public BTNumber(int num) : base(num)
	{
	}

	public BTNumber(string data) : base(data)
	{
	}
}
