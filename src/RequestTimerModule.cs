using UnityEngine;

/// <summary>
/// One-shot delayed request counted in simulation steps.
/// </summary>
public class RequestTimerModule
{
	private bool	mFlag		= false;	// armed
	private int		mTime		= 0;		// steps since Init
	private int		mEndTime	= 0;
	private float	mRate		= 1.0f;
	private int		mPartsIdx	= 0;

	public void Init(int endTime, float rate)
	{
		Init(endTime, rate, 0);
	}

	public void Init(int endTime, float rate, int partsIdx)
	{
		mFlag = true;
		mTime = 0;
		mEndTime = endTime;
		mRate = rate;
		mPartsIdx = partsIdx;
	}

	/// <summary>
	/// Advances one step; true exactly once, on the step that reaches the end time.
	/// </summary>
	public bool Update()
	{
		if (mFlag == false) {
			return false;
		}

		mTime++;
		if (mTime >= mEndTime) {
			mFlag = false;
			return true;
		}
		return false;
	}

	public bool GetFlag()
	{
		return mFlag;
	}

	public int GetTime()
	{
		return mTime;
	}

	public float GetRate()
	{
		return mRate;
	}

	public int GetPartsIdx()
	{
		return mPartsIdx;
	}
}
