using UnityEngine;

/// <summary>
/// オプション関連のスクリプトの基底クラス
/// 継承して使用する
/// </summary>
public class OptionBase : MonoBehaviour {

	/// <summary>
	/// Null until a scene object named "OptionManager" or "OptionManager(Clone)" is found in Start.
	/// </summary>
	OptionManager mManager;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Start () {
		// Cleared first, so IsManager stays false if neither manager object exists.
		SetManager(null);
		//マネージャクラスの参照を保持する
		EntryManager();
	}
	
	/// <summary>
	/// フレーム毎の処理
	/// </summary>
	void Update () {
	
	}

	/// <summary>
	/// 名前で検索したオプションマネージャを設定。
	/// オプション画面が起動した時点からこのスクリプトが参照できる。
	/// </summary>
	void EntryManager()
	{
		GameObject go = GameObject.Find("OptionManager");
		if(go){
			SetManager(go.GetComponent<OptionManager>());
		}else{
			// An instantiated prefab gets the "(Clone)" suffix, so the plain name alone would miss
			// it.
			go = GameObject.Find("OptionManager(Clone)");	//ゲーム起動後に後からInstantで生成した場合
			if(go){
				SetManager(go.GetComponent<OptionManager>());
			}
		}
	}

	public bool IsManager()
	{
		if(mManager == null){
			return false;
		}
		return true;
	}

	/// <summary>
	/// マネージャを取得
	/// </summary>
	/// <returns>オプションマネージャクラス</returns>
	public OptionManager GetManager()
	{
		return mManager;
	}

	/// <summary>
	/// マネージャをセット
	/// </summary>
	/// <param name="manager">オプションマネージャクラス</param>
	public void SetManager(OptionManager manager)
	{
		mManager = manager;
	}
}
