// Stand-in for the iTween animation plug-in (MoveTo, ShakePosition, Stop, Hash, EaseType) and for the fluent
// add-on the game chains on a GameObject: go.ScaleFrom(v).EaseType(e).Time(t).Delay(d).Play().
// Each tween is an iTween component on the animated object. After its delay it moves the value over "time"
// seconds (scaled game time) along its ease curve; at the end the value lands exactly, the "oncomplete"
// message (with "oncompleteparams") goes to "oncompletetarget" (default: the animated object), and the
// component removes itself. A new tween of the same kind on an object replaces the running one.
// Hash keys are read without regard to case; MoveTo reads position, islocal, time, delay, easetype,
// oncomplete, oncompletetarget, oncompleteparams. A shake ends, or is replaced, with the object back where
// it started.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuart,
		easeOutExpo,
		easeInOutBack,
	}

	internal enum Kind
	{
		Move,
		Scale,
		Shake,
	}

	private Kind m_kind;
	private bool m_bLocal;
	private Vector3 m_vFrom;
	private Vector3 m_vTo;
	private bool m_bFromSet;
	private float m_fTime = 1f;
	private float m_fDelay;
	private EaseType m_easeType = EaseType.easeOutExpo;
	private string m_strOnComplete;
	private GameObject m_goOnCompleteTarget;
	private object m_onCompleteParams;
	private float m_fElapsed;
	private bool m_bRunning;
	private bool m_bStopped;
	// An iTween added other than by a launch (e.g. by GetComponent under a placeholder) has nothing to do.
	private bool m_bLaunched;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.Move);
		tween.m_bLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		object position = args["position"];
		tween.m_vTo = position is Transform ? (tween.m_bLocal ? ((Transform)position).localPosition : ((Transform)position).position) : (Vector3)position;
		if (args.ContainsKey("time"))
		{
			tween.m_fTime = System.Convert.ToSingle(args["time"]);
		}
		if (args.ContainsKey("delay"))
		{
			tween.m_fDelay = System.Convert.ToSingle(args["delay"]);
		}
		if (args.ContainsKey("easetype"))
		{
			object ease = args["easetype"];
			tween.m_easeType = ease is EaseType ? (EaseType)ease : (EaseType)System.Enum.Parse(typeof(EaseType), ease.ToString());
		}
		tween.m_strOnComplete = args["oncomplete"] as string;
		tween.m_goOnCompleteTarget = args["oncompletetarget"] as GameObject;
		tween.m_onCompleteParams = args["oncompleteparams"];
	}

	// Shakes the world position by up to amount, less and less over time seconds.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = Launch(target, Kind.Shake);
		tween.m_vTo = amount;
		tween.m_fTime = time;
	}

	// Ends every tween on the object where it stands.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in NGUITools.GetOwn<iTween>(target))
		{
			tween.Halt(false);
		}
	}

	internal static iTween Launch(GameObject target, Kind kind)
	{
		foreach (iTween old in NGUITools.GetOwn<iTween>(target))
		{
			if (old.m_kind == kind)
			{
				old.Halt(true);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_bLaunched = true;
		return tween;
	}

	internal void SetScaleFrom(Vector3 from, float time, float delay, EaseType easeType)
	{
		m_vFrom = from;
		m_bFromSet = true;
		m_vTo = transform.localScale;
		m_fTime = time;
		m_fDelay = delay;
		m_easeType = easeType;
		transform.localScale = from;
	}

	private void Halt(bool bReplaced)
	{
		if (m_bStopped)
		{
			return;
		}
		m_bStopped = true;
		if (bReplaced && m_kind == Kind.Shake && m_bRunning)
		{
			transform.position = m_vFrom;
		}
		enabled = false;
		Destroy(this);
	}

	private void Update()
	{
		if (m_bStopped || !m_bLaunched)
		{
			return;
		}
		if (!m_bRunning)
		{
			m_fDelay -= Time.deltaTime;
			if (m_fDelay > 0f)
			{
				return;
			}
			m_bRunning = true;
			if (!m_bFromSet)
			{
				m_vFrom = m_kind == Kind.Move && m_bLocal ? transform.localPosition : m_kind == Kind.Scale ? transform.localScale : transform.position;
			}
		}
		else
		{
			m_fElapsed += Time.deltaTime;
		}
		float fPercent = m_fTime > 0f ? Mathf.Clamp01(m_fElapsed / m_fTime) : 1f;
		Apply(fPercent);
		if (fPercent >= 1f)
		{
			Complete();
		}
	}

	private void Apply(float fPercent)
	{
		if (m_kind == Kind.Shake)
		{
			if (fPercent >= 1f)
			{
				transform.position = m_vFrom;
				return;
			}
			float fLeft = 1f - fPercent;
			transform.position = m_vFrom + new Vector3(Random.Range(-m_vTo.x, m_vTo.x) * fLeft, Random.Range(-m_vTo.y, m_vTo.y) * fLeft, Random.Range(-m_vTo.z, m_vTo.z) * fLeft);
			return;
		}
		float t = fPercent >= 1f ? 1f : Ease(m_easeType, fPercent);
		Vector3 v = m_vFrom + (m_vTo - m_vFrom) * t;
		if (m_kind == Kind.Scale)
		{
			transform.localScale = v;
		}
		else if (m_bLocal)
		{
			transform.localPosition = v;
		}
		else
		{
			transform.position = v;
		}
	}

	private void Complete()
	{
		m_bStopped = true;
		enabled = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(m_strOnComplete))
		{
			GameObject target = m_goOnCompleteTarget != null ? m_goOnCompleteTarget : gameObject;
			target.SendMessage(m_strOnComplete, m_onCompleteParams);
		}
	}

	private static float Ease(EaseType easeType, float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutQuart:
				return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutBack:
				const float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s + 1f) * t - s));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			default:
				return 1f - (float)System.Math.Pow(2.0, -10.0 * t);
		}
	}
}

// The fluent add-on: go.ScaleFrom(from) starts a description of a tween; Play() launches it.
public static class iTweenExtensions
{
	public static iTweenChain ScaleFrom(this GameObject go, Vector3 from)
	{
		return new iTweenChain(go, from);
	}
}

public class iTweenChain
{
	private readonly GameObject m_go;
	private readonly Vector3 m_vFrom;
	private float m_fTime = 1f;
	private float m_fDelay;
	private iTween.EaseType m_easeType = iTween.EaseType.easeOutExpo;

	internal iTweenChain(GameObject go, Vector3 from)
	{
		m_go = go;
		m_vFrom = from;
	}

	public iTweenChain Time(float time)
	{
		m_fTime = time;
		return this;
	}

	public iTweenChain Delay(float delay)
	{
		m_fDelay = delay;
		return this;
	}

	public iTweenChain EaseType(iTween.EaseType easeType)
	{
		m_easeType = easeType;
		return this;
	}

	// Sets the scale to "from" now and tweens it back to the scale the object had.
	public void Play()
	{
		iTween tween = iTween.Launch(m_go, iTween.Kind.Scale);
		tween.SetScaleFrom(m_vFrom, m_fTime, m_fDelay, m_easeType);
	}
}
