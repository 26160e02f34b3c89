// Stand-in for the Unbiased Time plugin (global namespace): Now() gives the device clock's local time. Here the
// clock runs with the engine's simulated time, so idle timers follow the frames the host runs: the system clock at
// the first reading plus the unscaled time of every frame since, across engine restarts too (a clock runs on while
// the game is closed). A second past the last reading is kept in the persistent data folder (at most one write a
// second), and a new process starts from it where it is later than the system clock, so the device clock never goes
// back. The game server stand-in reads the same clock.
using System;
using System.IO;
using UnityEngine;

public class UnbiasedTime
{
	private static UnbiasedTime s_instance;
	private static DateTime s_start = DateTime.Now;
	private static double s_elapsed;
	private static DateTime s_kept;

	private static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "unbiasedtime.txt"); } }

	static UnbiasedTime()
	{
		long last;
		if (File.Exists(FilePath) && long.TryParse(File.ReadAllText(FilePath), out last) && DateTime.FromBinary(last) > s_start)
			s_start = DateTime.FromBinary(last);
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
		DateTime now = s_start.AddSeconds(s_elapsed);
		if (now > s_kept)
		{
			s_kept = now.AddSeconds(1);
			File.WriteAllText(FilePath, s_kept.ToBinary().ToString());
		}
		return now;
	}
}
