/// <summary>
/// Display language, stored in PlayerPrefs "lang"; a missing key reads -1, NONE. The language
/// list shows 0..3.
/// </summary>
public enum LANGUAGE
{
	NONE = -1,
	KOREA = 0,
	JAPAN = 1,
	CHINA_TRAD = 2,
	ENGLISH = 3,
}
