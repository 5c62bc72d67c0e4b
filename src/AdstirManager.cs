using UnityEngine;

/// <summary>
/// アドスターバナー
/// </summary>
public class AdstirManager : SingletonMonoBehaviour<AdstirManager>
{
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// Removes the banner at start when the save says ads are turned off.
		if( SingletonMonoBehaviour<SaveManager>.Instance.IsNoconAdNondisplay() ) {
			DestroyThis();
		}
	}

	/// <summary>
	/// 物体の破棄
	/// </summary>
	public void DestroyThis()
	{
		GameObject.Destroy( this.gameObject );
	}
}
