// Stand-in for PrefabEvolution.BaseExposedData (base of exposed prefab properties); only the id is carried.
using System;

namespace PrefabEvolution
{
	[Serializable]
	public class BaseExposedData
	{
		public int Id;
	}
}
