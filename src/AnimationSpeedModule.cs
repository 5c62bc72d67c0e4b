using UnityEngine;

/// <summary>
/// アニメーション速度管理モジュール<br />
/// </summary>
public class AnimationSpeedModule
{
	/// <summary>
	/// 速度係数<br />
	/// </summary>
	private float	mSpeedValue		= 1.0f;

	/// <summary>
	/// コンストラクタ<br />
	/// </summary>
	public AnimationSpeedModule()
	{
	}

	/// <summary>
	/// アニメーション速度の取得<br />
	/// </summary>
	/// <returns>倍率</returns>
	public float GetAnimationSpeed()
	{
		// Returns the last value passed to SetAnimationSpeed, even if Time.timeScale was changed
		// elsewhere since.
		return mSpeedValue;
	}

	/// <summary>
	/// アニメーション速度の設定<br />
	/// </summary>
	/// <param name="speedValue">倍率</param>
	public void SetAnimationSpeed(float speedValue)
	{
		// 速度の設定
		mSpeedValue = speedValue;
		// Time.timeScale 0 pauses time-scaled updates, and 8 runs them eight times faster.
		Time.timeScale = mSpeedValue;

		Debug.Log("speed -> " + mSpeedValue);
		// Sets the battle music pitch to the same factor, so the music stays in step with the game
		// speed.
		SoundManager.Instance.SetBATTLEPitch(speedValue);
	}

	/// <summary>
	/// アニメーション速度をx0に設定<br />
	/// </summary>
	public void SetAnimationSpeedx0()
	{
		// Zero pauses the game, and the pitch is set to zero along with it.
		this.SetAnimationSpeed(0f);
	}

	/// <summary>
	/// アニメーション速度をx1に設定<br />
	/// </summary>
	public void SetAnimationSpeedx1()
	{
		this.SetAnimationSpeed(1f);
	}

	/// <summary>
	/// アニメーション速度をx2に設定<br />
	/// </summary>
	public void SetAnimationSpeedx2()
	{
		this.SetAnimationSpeed(2f);
	}

	/// <summary>
	/// アニメーション速度をx4に設定<br />
	/// </summary>
	public void SetAnimationSpeedx4()
	{
		this.SetAnimationSpeed(4f);
	}

	/// <summary>
	/// アニメーション速度をx8に設定<br />
	/// </summary>
	public void SetAnimationSpeedx8()
	{
		this.SetAnimationSpeed(8f);
	}
}
