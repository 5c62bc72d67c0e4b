using UnityEngine;

/// <summary>
/// ハンガーページ数の表示 ("n/m")
/// </summary>
public class HangarBoxNum : HangarBase {

	public UILabel mLabel;

	private int mBoxNum;

	/// <summary>
	/// boxNum is the last page index, so there are boxNum + 1 pages.
	/// </summary>
	public void InitBoxNum(int boxNum, int index){
		mBoxNum = boxNum;
		SetBoxNumIndex (index);
	}

	public void SetBoxNumIndex(int index){
		mLabel.text = (index + 1) + "/" + (mBoxNum + 1);
	}
}
