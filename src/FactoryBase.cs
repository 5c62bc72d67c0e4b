using UnityEngine;

public class FactoryBase : MonoBehaviour {
	FactoryManager mManager;

	/// <summary>
	/// マネージャ取得済みフラグ
	/// </summary>
	/// <returns><c>true</c> if this instance is manager; otherwise, <c>false</c>.</returns>
	public bool IsManager(){
		// True only while the FactoryManager singleton instance exists.
		return GetManager () == null ? false : true;
	}

	/// <summary>
	/// マネージャを取得
	/// </summary>
	/// <returns>マネージャ</returns>
	public FactoryManager GetManager(){
		return SingletonMonoBehaviour<FactoryManager>.Instance;
	}
}
