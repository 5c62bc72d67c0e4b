using UnityEngine;

//ボード出し入れボタン
public class VpBoardMove : VpBase {

	public VisualProgramManager.FlagType flagType;	//自分の識別タイプ
	
	//初期化
	public override void Start()
	{
		base.Start();

		gameObject.layer = 0;
	}

	// Update is called once per frame
	void Update () {		
	}

    // ボタンにマウスがホバー（タッチ）されたとき（PC）
    private void OnMouseOver()
    {
        // OnMouseOver runs every frame the pointer stays over the collider, so the flag is set
        // again on each of those frames.
        if (IsManager()) {
            ButtonPushFlagSet();
        }
    }
	protected virtual void ButtonPushFlagSet()
	{
		GetManager().SetFlag(flagType, true);
	}
}
