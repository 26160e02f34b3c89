// Stand-in for the Unbiased Time plugin (global namespace): Now() gives the device clock's local time. Here the
// clock runs with the engine's simulated time, so idle timers follow the frames the host runs: the system clock at
// the first reading plus the unscaled time of every frame since, across engine restarts too (a clock runs on while
// the game is closed). The game server stand-in reads the same clock.
using System;
using UnityEngine;

public class UnbiasedTime
{
	private static UnbiasedTime s_instance;
	private static readonly DateTime s_start = DateTime.Now;
	private static double s_elapsed;

	static UnbiasedTime()
	{
		Engine.AfterFrame += () => s_elapsed += Time.unscaledDeltaTime;
	}

	public static UnbiasedTime Instance {
		get {
			if (s_instance == null)
				s_instance = new UnbiasedTime();
			return s_instance;
		}
	}

	public DateTime Now()
	{
		return s_start.AddSeconds(s_elapsed);
	}
}
