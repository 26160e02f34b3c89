// Stand-in for Unity's WWW, of which the scripts use only EscapeURL (URL-encoding, a space as '+').
using System;

namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
