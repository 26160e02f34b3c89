/// <summary>
/// A minion's four stats as the Formula.GetSpec* methods compute them.
/// </summary>
public class SpecMinion
{
	public BTDouble hpNum;
	public BTDouble atkNum;
	public BTDouble defPhysicNum;
	public BTDouble defMagicNum;
}
