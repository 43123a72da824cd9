// Stand-in for the Unity engine (headless): Time, simulated. Each frame lasts 1/60 s of real time and
// 1/60 s * timeScale of game time, so runs repeat exactly; deltaTime holds for the frame, as Unity's does (a change of
// timeScale takes effect in the next frame).
namespace UnityEngine
{
	public static class Time
	{
		internal const double FrameSeconds = 1.0 / 60.0;
		internal static double gameTime, fixedTime, realTime, levelLoadTime, frameDelta = FrameSeconds;
		internal static bool inFixedStep;

		internal static double current { get { return inFixedStep ? fixedTime : gameTime; } }

		public static float time { get { return (float)current; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : (float)frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		internal static int frameCount;
		public static float timeSinceLevelLoad { get { return (float)(current - levelLoadTime); } }

		internal static void Reset()
		{
			gameTime = fixedTime = realTime = levelLoadTime = 0;
			frameDelta = FrameSeconds;
			inFixedStep = false;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
