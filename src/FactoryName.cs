using UnityEngine;

/// <summary>
/// 機体名の入力欄
/// </summary>
public class FactoryName : FactoryBase {

	public UILabel mLabel;

	/// <summary>
	/// A name is valid when it is not empty and not the unset placeholder.
	/// </summary>
	public bool IsEnable(){
		string name = mLabel.text;
		return !string.IsNullOrEmpty (name) && name != FactoryManager.RobotPartsData.NAME_ERROR;
	}
}
