// Stand-in for NGUI 3.x tweens (UITweener, TweenPosition, TweenScale, TweenColor); linear interpolation only.
using System.Collections.Generic;
using UnityEngine;

// Runs while enabled: waits `delay`, then moves tweenFactor towards the end over `duration`
// seconds. A Once tween then disables itself and runs onFinished with UITweener.current set.
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	// The tween whose onFinished list is running.
	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	public float tweenFactor
	{
		get { return mFactor; }
		set
		{
			mFactor = value < 0f ? 0f : (value > 1f ? 1f : value);
			Sample(mFactor);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction; the delay applies again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	protected void Update()
	{
		float delta = FrameDelta(ignoreTimeScale);
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
				return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		if (duration <= 0f)
			mFactor = mDirection > 0f ? 1f : 0f;
		else
			mFactor += mDirection * delta / duration;

		bool finished = false;
		if (style == Style.Loop)
		{
			while (mFactor > 1f) mFactor -= 1f;
			while (mFactor < 0f) mFactor += 1f;
		}
		else if (style == Style.PingPong)
		{
			while (mFactor > 1f || mFactor < 0f)
			{
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mDirection = -mDirection;
			}
		}
		else if (mFactor >= 1f && mDirection > 0f || mFactor <= 0f && mDirection < 0f)
		{
			mFactor = mFactor > 1f ? 1f : (mFactor < 0f ? 0f : mFactor);
			finished = true;
		}

		Sample(mFactor);

		if (finished)
		{
			// Disabled before the callbacks, so a callback may start it again.
			enabled = false;
			UITweener previous = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = previous;
		}
	}

	protected abstract void Sample(float factor);

	// Seconds since the last frame; the unscaled frame time when ignoring the time scale, so UI
	// tweens keep running while the game is paused with Time.timeScale = 0.
	internal static float FrameDelta(bool ignoreTimeScale)
	{
		return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);

	protected override void Sample(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null)
			return;
		float k = 1f - factor;
		w.color = new Color(from.r * k + to.r * factor, from.g * k + to.g * factor,
			from.b * k + to.b * factor, from.a * k + to.a * factor);
	}
}
