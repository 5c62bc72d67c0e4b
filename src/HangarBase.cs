using UnityEngine;

public class HangarBase : MonoBehaviour {

	/// <summary>
	/// マネージャ取得済みフラグ
	/// </summary>
	/// <returns><c>true</c> if this instance is manager; otherwise, <c>false</c>.</returns>
	public bool IsManager(){
		return GetManager () == null ? false : true;
	}

	/// <summary>
	/// マネージャを取得
	/// </summary>
	/// <returns>マネージャ</returns>
	public HangarManager GetManager(){
		return SingletonMonoBehaviour<HangarManager>.Instance;
	}
}
