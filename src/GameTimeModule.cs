using UnityEngine;

/// <summary>
/// Battle clock counted in simulation steps.
/// </summary>
public class GameTimeModule
{
	private int	mGameTime	= 0;	// elapsed steps
	private int	mTimeLimit	= 0;	// battle length

	public void Init(int timeLimit)
	{
		mTimeLimit = timeLimit;
		mGameTime = 0;
	}

	public int GetGameTime()
	{
		return mGameTime;
	}

	public void SetGameTime(int gameTime)
	{
		mGameTime = gameTime;
	}

	public void AddGameTime(int addTime)
	{
		mGameTime += addTime;
	}

	/// <summary>
	/// Remaining steps, never below 0.
	/// </summary>
	public int GetSurplusTime()
	{
		return (mGameTime < mTimeLimit) ? (mTimeLimit - mGameTime) : 0;
	}

	/// <summary>
	/// Elapsed time in percent of the battle length.
	/// </summary>
	public float GetGameTimePercent()
	{
		if (mTimeLimit <= 0) {
			return 100.0f;
		}
		return mGameTime * 100.0f / mTimeLimit;
	}

	public bool IsTimeEnd()
	{
		return (mGameTime >= mTimeLimit) ? true : false;
	}
}
