// Stand-in for NGUI's UIRect and UIWidget: the base of everything NGUI draws. Nothing is drawn here; a widget
// keeps its state (colour, alpha, depth, pivot, width and height) and its rectangle in local space, and a
// rectangle with anchors follows the anchor targets' edges each frame as NGUI does.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	// The rectangle's corners in this object's local space: bottom-left, top-left, top-right, bottom-right.
	public abstract Vector3[] localCorners { get; }

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < 4; ++i)
			{
				corners[i] = transform.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	public void ResetAndUpdateAnchors()
	{
		if (isAnchored)
		{
			UpdateAnchors();
		}
	}

	protected virtual void UpdateAnchors()
	{
	}

	protected virtual void Update()
	{
		if (isAnchored)
		{
			UpdateAnchors();
		}
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	// NGUI keeps a widget at least this big.
	private const int MIN_SIZE = 2;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Changing the pivot keeps the rectangle where it is: the object moves by the pivot's shift.
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value)
			{
				return;
			}
			Vector3 before = localCorners[0];
			mPivot = value;
			Vector3 after = localCorners[0];
			Vector3 scale = transform.localScale;
			Transform t = transform;
			t.localPosition = t.localPosition + new Vector3((before.x - after.x) * scale.x, (before.y - after.y) * scale.y, 0f);
		}
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value < MIN_SIZE ? MIN_SIZE : value; }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value < MIN_SIZE ? MIN_SIZE : value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	private Vector2 pivotOffset
	{
		get { return GetPivotOffset(mPivot); }
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
	}

	internal static Vector2 GetPivotOffset(Pivot pv)
	{
		float x = (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) ? 0f
			: (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) ? 0f
			: (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) ? 1f : 0.5f;
		return new Vector2(x, y);
	}

	// Each anchored side sits at its target's edge (a point between the target's two edges given by
	// "relative") plus "absolute" pixels, in the parent's space; a side without a target stays put.
	protected override void UpdateAnchors()
	{
		Transform parent = transform.parent;
		Vector3[] mine = localCorners;
		Vector3 pos = transform.localPosition;
		Vector3 scale = transform.localScale;
		float left = pos.x + mine[0].x * scale.x;
		float right = pos.x + mine[2].x * scale.x;
		float bottom = pos.y + mine[0].y * scale.y;
		float top = pos.y + mine[2].y * scale.y;

		if (leftAnchor.target != null)
		{
			left = AnchorSide(leftAnchor, parent, true);
		}
		if (rightAnchor.target != null)
		{
			right = AnchorSide(rightAnchor, parent, true);
		}
		if (bottomAnchor.target != null)
		{
			bottom = AnchorSide(bottomAnchor, parent, false);
		}
		if (topAnchor.target != null)
		{
			top = AnchorSide(topAnchor, parent, false);
		}

		float sx = scale.x != 0f ? scale.x : 1f;
		float sy = scale.y != 0f ? scale.y : 1f;
		width = Mathf.RoundToInt((right - left) / sx);
		height = Mathf.RoundToInt((top - bottom) / sy);
		Vector2 po = pivotOffset;
		transform.localPosition = new Vector3(left + (right - left) * po.x, bottom + (top - bottom) * po.y, pos.z);
	}

	// The target's left/right (or bottom/top) edges are taken in the given space; a target without a
	// rectangle is a point.
	private static float AnchorSide(AnchorPoint anchor, Transform space, bool bHorizontal)
	{
		UIRect rect = NGUITools.FindOwn<UIRect>(anchor.target.gameObject);
		Vector3 point = anchor.target.position;
		Vector3[] corners = rect != null ? rect.worldCorners : new Vector3[] { point, point, point, point };
		float fMin = float.MaxValue;
		float fMax = float.MinValue;
		foreach (Vector3 world in corners)
		{
			Vector3 p = space != null ? space.InverseTransformPoint(world) : world;
			float v = bHorizontal ? p.x : p.y;
			fMin = Mathf.Min(fMin, v);
			fMax = Mathf.Max(fMax, v);
		}
		return fMin + (fMax - fMin) * anchor.relative + anchor.absolute;
	}
}
