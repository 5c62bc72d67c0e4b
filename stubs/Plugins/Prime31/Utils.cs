// Stand-in for Prime31.Utils (debug logging helper).
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		// Logs the object, one line per item for a list.
		public static void logObject(object obj)
		{
			if (obj is IEnumerable list && !(obj is string))
			{
				foreach (object item in list)
					Debug.Log(item);
			}
			else
			{
				Debug.Log(obj);
			}
		}
	}
}
