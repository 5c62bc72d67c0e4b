using UnityEngine;

public class HangarBoxBase : HangarBase {

	/// <summary>
	/// Both tweens are assigned in the inspector; Start and Update dereference them.
	/// </summary>
	public TweenPosition mTweenLeft;
	public TweenPosition mTweenRight;

	/// <summary>
	/// Page x position is mBasePos + mBaseLen * offset from the visible page; one page is one
	/// screen width.
	/// </summary>
	public float mBasePos = 0.0F;
	public float mBaseLen = 960.0F;

	private int mBoxIndex;
	
	public bool mMoveInit;
	public int mMoveIndex;
	public bool mMoveLeft;
	public bool mMoveRight;


	// Use this for initialization
	void Start () {
		mTweenLeft.enabled = false;
		mTweenRight.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Queued move requests wait until no tween runs; init is applied before left or right in
		// the same frame.
		if(mTweenLeft.enabled == false && mTweenRight.enabled == false){
			if(mMoveInit){
				mMoveInit = false;
				InitTween(mMoveIndex);
			}
			if(mMoveLeft){
				mMoveLeft = false;
				StartTweenLeft ();
			}
			if(mMoveRight){
				mMoveRight = false;
				StartTweenRight ();
			}
		}
	}


	
	/// <summary>
	/// 処理を途中で終了時にコールされる(UNITY側で使用)
	/// </summary>
	public void TweenFinished(){
		InitTween ();
		// Releases the hangar's input lock taken when the scroll started.
		GetManager().SetFlag(HangarManager.FlagType.BoxTweenFinish, true);
	}

	/// <summary>
	/// 左側へ移動
	/// </summary>
	public void StartTweenLeft(){
		mTweenLeft.enabled = true;
		mTweenLeft.ResetToBeginning ();
		// The index changes as the move starts, so TweenFinished snaps to the new slot.
		mBoxIndex--;
	}

	/// <summary>
	/// 右側へ移動
	/// </summary>
	public void StartTweenRight(){
		mTweenRight.enabled = true;
		mTweenRight.ResetToBeginning ();
		mBoxIndex++;
	}

	public bool IsTween(){
		if(mTweenRight.enabled || mTweenLeft.enabled){
			return true;
		}
		return false;
	}

	/// <summary>
	/// インデックスからデータを初期化
	/// </summary>
	/// <param name="boxIndex">Box index.</param>
	public void InitTween(int boxIndex ){
		mBoxIndex = boxIndex;
		InitTween ();
	}

	/// <summary>
	/// トゥイーンのデータを設定
	/// </summary>
	public void InitTween(){
		// z is fixed at 1 for every slot.
		Vector3 pos = new Vector3 (mBaseLen * mBoxIndex + mBasePos, 0, 1f);
		Vector3 posL = new Vector3 (mBaseLen * (mBoxIndex -1) + mBasePos, 0, 1f);
		Vector3 posR = new Vector3 (mBaseLen * (mBoxIndex + 1) + mBasePos, 0, 1f);
		transform.localPosition = pos;
		mTweenLeft.from = pos;
		mTweenLeft.to = posL;
		mTweenRight.from = pos;
		mTweenRight.to = posR;
		mTweenLeft.enabled = false;
		mTweenRight.enabled = false;
	}
}
