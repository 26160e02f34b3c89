/// <summary>
/// A magic that BTMagicController loads once (InitInfo) and casts with its three parameters (Run).
/// </summary>
public interface IMagicCaller
{
	void InitInfo();
	void Run(BTBaseActor attacker, int param0, int param1, int param2);
}
