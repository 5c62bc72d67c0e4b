/*
 * Tracks whether a property group is expanded. The state is kept in a static dictionary keyed by
 * Id, so instances with the same Id share it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PrefabEvolution
{
	[Serializable]
	public class ExposedPropertyGroup : BaseExposedData
	{
        private bool expandedLoaded = false;
		private bool expanded = true;
        public static Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();

		public bool Expanded
		{
			get 
			{
                if (!expandedLoaded)
                {
                    // The first read loads the state once. If Id has no entry, TryGetValue sets
                    // expanded to false, replacing the default true.
                    expandedDict.TryGetValue(this.Id, out expanded);
                    expandedLoaded = true;
                }

				return expanded;
			}
			set 
			{
				// Comparing through the getter loads the stored state before an unchanged write is
				// skipped.
				if (value == Expanded) return;

                if (!expandedDict.ContainsKey(this.Id))
                {
                    expandedDict.Add(this.Id, true);
                }
				expandedDict[this.Id] = value;
				expanded = value;
			}
		}
	}
}
