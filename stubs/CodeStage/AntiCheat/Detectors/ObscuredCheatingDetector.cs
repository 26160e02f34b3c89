// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredCheatingDetector: StartDetection takes the callback to call on a
// detection; nothing is ever detected here, so it is never called.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
