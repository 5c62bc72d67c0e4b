/*
 * Wraps a GameObject so its own active flag can be read and set as a property.
 */
namespace PrefabEvolution
{
	using UnityEngine;
	public class GameObjectWrapper
	{
		public GameObject target;
		
		public GameObjectWrapper(GameObject target)
		{
			this.target = target;
		}

		public bool m_IsActive
		{
			get { return target.activeSelf; }
			set { target.SetActive(value); }
		}
	}
}
