// Stand-in for the CodeStage Anti-Cheat Toolkit's SpeedHackDetector: StartDetection takes the callback to call on a
// detection; nothing is ever detected here, so it is never called.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
