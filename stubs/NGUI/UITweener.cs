// Stand-in for NGUI: UITweener, the base of the tweens (factor 0..1 over duration after delay, then onFinished).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished delegates are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mElapsed;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	List<EventDelegate> mTemp;

	/// <summary>Factor change per second; negative while playing in reverse.</summary>
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return mAmountPerDelta < 0f ? -1000f : 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>Advances by unscaled time (NGUI's default), so a paused game (timeScale 0) still animates.</summary>
	protected virtual void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mElapsed = 0f;
		}
		else if (mElapsed < delay)
		{
			mElapsed += delta;
		}
		if (mElapsed < delay) return;

		mFactor += duration == 0f ? (amountPerDelta < 0f ? -1f : 1f) : amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this && onFinished != null)
			{
				// The callbacks run on the old list while onFinished starts empty: what they add
				// lands there, what they remove leaves both; the survivors are then added back.
				UITweener before = current;
				current = this;
				mTemp = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(mTemp);
				foreach (EventDelegate ed in mTemp)
					if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
				mTemp = null;
				current = before;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null) onFinished.Remove(del);
		if (mTemp != null) mTemp.Remove(del);
	}

	/// <summary>Eases the factor by method and applies it.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = BounceLogic(val); break;
			case Method.BounceOut: val = 1f - BounceLogic(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Plays from the current factor in the given direction (enabling the tween) and advances one step.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	/// <summary>Back to the start of the current direction (factor 1 when reversed); the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Back to factor 0 (the from value) whatever the direction.</summary>
	public void ResetToAbsoluteBeginning()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(0f, false);
	}

	/// <summary>To factor 1 (the to value) whatever the direction.</summary>
	public void ResetToAbsoluteEnd()
	{
		mStarted = false;
		mFactor = 1f;
		Sample(1f, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// The tween T on go (added when missing), re-armed: Once, from the start, no delay, no onFinished,
	/// enabled; then fromTo sets its ends, and a zero duration lands on the end at once.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration, Action<T> fromTo) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = 0f;
		comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		if (comp.onFinished == null) comp.onFinished = new List<EventDelegate>();
		comp.onFinished.Clear();
		if (comp.mTemp != null) comp.mTemp.Clear();
		comp.enabled = true;
		fromTo(comp);
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
