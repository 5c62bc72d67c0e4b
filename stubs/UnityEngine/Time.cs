// Stand-in for UnityEngine.Time: a frame clock at 60 frames a second, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameSeconds = 1f / 60f;

		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return FrameSeconds; } }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			time = 0f;
			frameCount = 0;
		}
	}
}
