// Stand-in for UnityEngine.Random (plain .NET replacement, not the engine).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Reseeds the generator so a run can be repeated.
		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		// min inclusive, max exclusive; returns min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return rng.Next(min, max);
		}
	}
}
