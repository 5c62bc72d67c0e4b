using UnityEngine;

public class RobotBase
{
	/// <summary>
	/// Saved RobotEnable value (SaveManager.EnableStatus).
	/// </summary>
	public enum EnableFlag
	{
		UNENABLE = 0,	// 空
		ENABLE,			// 完成
	}
}
