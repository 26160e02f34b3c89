// Stand-in for the Unbiased Time plugin (global namespace): Now() gives the system clock's local time, as
// the plugin does when the device clock has not been changed.
using System;

public class UnbiasedTime
{
	private static UnbiasedTime s_instance;

	public static UnbiasedTime Instance {
		get {
			if (s_instance == null)
				s_instance = new UnbiasedTime();
			return s_instance;
		}
	}

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
