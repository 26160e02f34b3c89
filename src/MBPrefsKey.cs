/// <summary>
/// PlayerPrefs keys: IMTMP_0 is 1 while a loaded code's temporary save waits to be read.
/// </summary>
public static class MBPrefsKey
{
	public const string IMTMP_0 = "imtmp_0";
}
