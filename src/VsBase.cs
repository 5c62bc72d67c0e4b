using UnityEngine;

//全てのvsクラスの親
public class VsBase : MonoBehaviour {

	//初期化
	public virtual void Awake () {
	}

	public virtual void Start () {
	}

	// The manager is read from the singleton, so it is available right after Instantiate,
	// before Start has run.
	public VsBattleManager GetManager () {
		return SingletonMonoBehaviour<VsBattleManager>.Instance;
	}
}
