/*
 * Base for the visual program components: on Start it clears any earlier manager reference, then
 * looks up the scene object named "VisualProgramManager" and keeps its VisualProgramManager
 * component, which subclasses reach through GetManager and test with IsManager.
 */
using UnityEngine;

//全てのvpクラスの親
public class VpBase : MonoBehaviour {
	
	//変数
	private VisualProgramManager vpManager;
	
	//関数
	//初期化
	public virtual void Start () {
		//マネージャーを探す前に、一旦解除しておく
		SetManager( null );

		//vpマネージャーを探す
		EntryVpManager();
	}
	
	//VPマネージャーとしての登録
	void EntryVpManager()
	{
		//vpマネージャーを探す
		GameObject manager = GameObject.Find("VisualProgramManager");
		
		//vpマネージャーが見つかったら
		if (manager) {
			//vpマネージャー取得
			SetManager(manager.GetComponent<VisualProgramManager>());
		}
		//見つからなければ何もしない		
	}
	//管理者かの判定
	public bool IsManager()
	{
		return (vpManager == null) ? false : true;
	}
	
	//虫眼鏡マネージャー取得
	public VisualProgramManager GetManager () {
		return vpManager;
	}

	//虫眼鏡マネージャー設定
	public void SetManager (VisualProgramManager manager) {
		vpManager = manager;
	}

	//自分を破棄
	public void Kill () {
		Destroy(gameObject);
	}
}
