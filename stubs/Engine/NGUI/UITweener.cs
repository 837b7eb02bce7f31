// Stand-in for NGUI's UITweener and the tweens the game uses (TweenPosition, TweenScale, TweenRotation,
// TweenAlpha). A tween moves its value from "from" to "to" over "duration" seconds after "delay", in a
// straight line, frame by frame in Update (in real time when ignoreTimeScale is set); at the end it stops
// (disables itself) and runs onFinished with UITweener.current set to it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool mStarted;
	private float mStartTime;
	private float mFactor;
	// +1 plays towards "to", -1 back towards "from".
	private float mDirection = 1f;

	protected virtual void Update()
	{
		float fDelta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float fTime = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = fTime + delay;
		}
		if (fTime < mStartTime)
		{
			return;
		}
		mFactor += duration > 0f ? mDirection * fDelta / duration : mDirection;

		if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onFinished);
				}
				finally
				{
					current = null;
				}
			}
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Back to the start of the way it plays (the "from" end forward, the "to" end in reverse), delay anew.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The tween of type T on the object (added when there is none), set to play once from its start.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.FindOwn<T>(go);
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	// A tween begun with no duration lands at once.
	protected void FinishIfInstant()
	{
		if (duration <= 0f)
		{
			OnUpdate(1f, true);
			enabled = false;
		}
	}

	protected static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	private Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Lerp(from, to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.FinishIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	private Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	// Euler angles in degrees.
	public Vector3 from;
	public Vector3 to;

	private Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(Lerp(from, to, factor));
	}
}

// Fades the UIRect (widget or panel) on its object, or else the first one under it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIRect mRect;

	private UIRect rect
	{
		get
		{
			if (mRect == null)
			{
				mRect = NGUITools.FindOwn<UIRect>(gameObject);
				if (mRect == null)
				{
					UIRect[] arrRects = GetComponentsInChildren<UIRect>(true);
					mRect = arrRects.Length > 0 ? arrRects[0] : null;
				}
			}
			return mRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : 1f; }
		set
		{
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishIfInstant();
		return comp;
	}
}
