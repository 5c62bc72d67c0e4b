// Stand-in for UnityEngine.Screen and UnityEngine.QualitySettings (plain .NET replacement, not the engine).
namespace UnityEngine
{
	public static class Screen
	{
		// There is no window; the host may change these.
		public static int width = 1280;
		public static int height = 720;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
