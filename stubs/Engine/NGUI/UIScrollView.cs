// Stand-in for NGUI's UIScrollView, SpringPanel and UICenterOnChild. A scroll view moves its own object and
// shifts its panel's clip offset the opposite way, so the clipping region stays put while the content
// scrolls under it. SpringPanel eases a panel to a target position over frames and calls onFinished when it
// arrives; UICenterOnChild springs the child nearest the region's centre into the centre.
// Drag events (onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving) are kept for the game; the
// host delivers no drags, so they are not raised here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	private UIPanel mPanel;

	// The panel on this object (NGUI requires one).
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.FindOwn<UIPanel>(gameObject);
				if (mPanel == null)
				{
					mPanel = gameObject.AddComponent<UIPanel>();
				}
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	// Moves the content by the given amount in the panel's space; the clipping region stays where it was.
	internal void MoveRelative(Vector3 relative)
	{
		Transform t = transform;
		t.localPosition = t.localPosition + relative;
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
	}

	// Brings the content back to its start: its top-left corner to the clipping region's top-left, along the
	// directions the view scrolls in. A running spring stops.
	public void ResetPosition()
	{
		SpringPanel spring = NGUITools.FindOwn<SpringPanel>(gameObject);
		if (spring != null)
		{
			spring.enabled = false;
		}
		Vector3 min, max;
		if (!NGUITools.CalculateWidgetBounds(transform, transform, out min, out max))
		{
			return;
		}
		Vector3[] clip = panel.localCorners;
		float dx = canMoveHorizontally ? clip[0].x - min.x : 0f;
		float dy = canMoveVertically ? clip[1].y - max.y : 0f;
		if (dx != 0f || dy != 0f)
		{
			MoveRelative(new Vector3(dx, dy, 0f));
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private UIPanel mPanel;

	private void Update()
	{
		if (mPanel == null)
		{
			mPanel = NGUITools.FindOwn<UIPanel>(gameObject);
		}
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUITools.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool bArrived = false;
		Vector3 rest = target - after;
		if (rest.x * rest.x + rest.y * rest.y + rest.z * rest.z < 0.01f)
		{
			after = target;
			enabled = false;
			bArrived = true;
		}
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			Vector2 co = mPanel.clipOffset;
			mPanel.clipOffset = new Vector2(co.x - moved.x, co.y - moved.y);
		}
		if (bArrived && onFinished != null)
		{
			current = this;
			try
			{
				onFinished();
			}
			finally
			{
				current = null;
			}
		}
	}

	// Starts (or restarts) the spring on the object towards pos; onFinished is cleared for the caller to set.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.FindOwn<SpringPanel>(go);
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	private void OnEnable()
	{
		Recenter();
	}

	// Springs the scroll view so that the active child nearest the clipping region's centre sits at it.
	public void Recenter()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null)
		{
			return;
		}
		UIPanel panel = scrollView.panel;
		Transform panelTrans = panel.transform;
		Vector3[] corners = panel.localCorners;
		Vector3 center = new Vector3((corners[0].x + corners[2].x) * 0.5f, (corners[0].y + corners[2].y) * 0.5f, 0f);

		Transform closest = null;
		float fMin = float.MaxValue;
		Vector3 closestPos = Vector3.zero;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 p = panelTrans.InverseTransformPoint(child.position);
			Vector3 d = p - center;
			float fDist = d.x * d.x + d.y * d.y;
			if (fDist < fMin)
			{
				fMin = fDist;
				closest = child;
				closestPos = p;
			}
		}
		if (closest == null)
		{
			return;
		}
		Vector3 offset = closestPos - center;
		if (!scrollView.canMoveHorizontally)
		{
			offset.x = 0f;
		}
		if (!scrollView.canMoveVertically)
		{
			offset.y = 0f;
		}
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
