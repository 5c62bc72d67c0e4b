using UnityEngine;

/// <summary>
/// One-frame flags of a manager, indexed by its FlagType.
/// </summary>
public class FlagModule
{
	private bool[]	mFlag = new bool[0];

	public void Init(int num)
	{
		mFlag = new bool[num];
	}

	public void Clear()
	{
		for (int i = 0; i < mFlag.Length; i++) {
			mFlag[i] = false;
		}
	}

	public void SetFlag(int index, bool value)
	{
		// Out of range (or before Init) is ignored.
		if (index >= 0 && index < mFlag.Length) {
			mFlag[index] = value;
		}
	}

	public bool IsFlag(int index)
	{
		if (index >= 0 && index < mFlag.Length) {
			return mFlag[index];
		}
		return false;
	}
}
