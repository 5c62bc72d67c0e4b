using UnityEngine;

/// <summary>
/// 機体名の入力欄
/// </summary>
public class FactoryName : FactoryBase {

	public UILabel mLabel;

	/// <summary>
	/// A name is valid when it is not empty, not the unset placeholder, and has no comma (the
	/// separator of the QR export text).
	/// </summary>
	public bool IsEnable(){
		string name = mLabel.text;
		if (string.IsNullOrEmpty (name) || name == FactoryManager.RobotPartsData.NAME_ERROR) {
			return false;
		}
		return name.IndexOf (',') < 0;
	}
}
