// Stands in for UnityEngine.Time: simulated time, advanced only by Engine.Step (never the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		static float s_timeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		/// <summary>
		/// deltaTime is taken from dt with no cap. Unity limits deltaTime to Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			s_timeScale = 1f;
			time = deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}
}
