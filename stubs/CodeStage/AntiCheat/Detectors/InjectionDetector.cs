// Stand-in for the CodeStage Anti-Cheat Toolkit's InjectionDetector: StartDetection keeps the callback to call on a
// detection, and nothing is ever detected here.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class InjectionDetector
	{
		private static Action s_onDetected;

		public static void StartDetection(Action callback)
		{
			s_onDetected = callback;
		}
	}
}
