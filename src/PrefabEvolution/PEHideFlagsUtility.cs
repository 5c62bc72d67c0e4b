/*
 * Extension methods that turn given Unity hide flags on or off on an object.
 */
namespace PrefabEvolution
{
    using System;
    using UnityEngine;

	internal static class PEHideFlagsUtility
	{
		internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value)
		{
			if (value == true)
			{
				obj.AddHideFlags(flags);
			}
			else
			{
				obj.RemoveHideFlags(flags);
			}
		}

		internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags)
		{
			// The bitwise OR here and the AND with the complement below change only the given bits
			// and leave other flags as they were.
			obj.hideFlags |= flags;
		}

		internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags)
		{
			obj.hideFlags &= ~flags;
		}
    }
}
