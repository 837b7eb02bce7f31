// Stand-in for NGUI's UIPanel, UIDrawCall (its Clipping modes) and UIRoot. Nothing is drawn: a panel keeps
// its depth, alpha, clipping region and clip offset, and the UI effects registered under it; the root sizes
// the UI as NGUI does (its activeHeight units fill the screen height). mUIEffectTop, mUIEffectBottom and
// mUITextureResExternal are fields of the game's modified NGUI: ';'-separated child paths the game's UI
// manager reads and appends to.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public string mUIEffectTop = string.Empty;
	public string mUIEffectBottom = string.Empty;
	public string mUITextureResExternal = string.Empty;

	[SerializeField] private float mAlpha = 1f;
	[SerializeField] private int mDepth;
	[SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	// The clipping region: centre and size in the panel's space, before the clip offset.
	[SerializeField] private Vector2 mClipCenter = new Vector2(0f, 0f);
	[SerializeField] private Vector2 mClipSize = new Vector2(300f, 200f);
	[SerializeField] private Vector2 mClipOffset = new Vector2(0f, 0f);

	// The effects NGUITools.RegisterUIEffect placed under this panel.
	internal readonly List<GameObject> m_lstUIEffects = new List<GameObject>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	// Moving the offset moves the clipping region over the panel's content.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
			{
				mClipOffset = value;
				if (onClipMove != null)
				{
					onClipMove(this);
				}
			}
		}
	}

	// The area the panel shows, in its own space: the clipping region with its offset, or, when it does not
	// clip, the whole screen.
	public override Vector3[] localCorners
	{
		get
		{
			float cx, cy, w, h;
			if (mClipping != UIDrawCall.Clipping.None)
			{
				cx = mClipCenter.x + mClipOffset.x;
				cy = mClipCenter.y + mClipOffset.y;
				w = mClipSize.x;
				h = mClipSize.y;
				float x0 = cx - w * 0.5f;
				float y0 = cy - h * 0.5f;
				return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y0 + h, 0f), new Vector3(x0 + w, y0 + h, 0f), new Vector3(x0 + w, y0, 0f) };
			}
			UIRoot root = UIRoot.list.Count > 0 ? UIRoot.list[0] : null;
			float fAdjust = root != null ? root.pixelSizeAdjustment : 1f;
			w = Screen.width * fAdjust;
			h = Screen.height * fAdjust;
			Vector3[] corners = new Vector3[]
			{
				new Vector3(-w * 0.5f, -h * 0.5f, 0f), new Vector3(-w * 0.5f, h * 0.5f, 0f),
				new Vector3(w * 0.5f, h * 0.5f, 0f), new Vector3(w * 0.5f, -h * 0.5f, 0f),
			};
			// The screen is centred on the root; it is brought into this panel's space.
			if (root != null)
			{
				for (int i = 0; i < 4; ++i)
				{
					corners[i] = transform.InverseTransformPoint(root.transform.TransformPoint(corners[i]));
				}
			}
			return corners;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
	}

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.FixedSize;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The height of the screen in UI units.
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.FixedSize)
			{
				return manualHeight;
			}
			return System.Math.Clamp(Screen.height, minimumHeight, maximumHeight);
		}
	}

	// UI units per screen pixel.
	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	private void OnEnable()
	{
		list.Add(this);
		UpdateScale();
	}

	private void OnDisable()
	{
		list.Remove(this);
	}

	// As in NGUI, the root scales the UI so that activeHeight units span the 2 world units of the UI camera's
	// view (orthographic size 1).
	private void Update()
	{
		UpdateScale();
	}

	private void UpdateScale()
	{
		float s = 2f / activeHeight;
		Vector3 scale = transform.localScale;
		if (Mathf.Abs(scale.x - s) > 1e-6f || Mathf.Abs(scale.y - s) > 1e-6f || Mathf.Abs(scale.z - s) > 1e-6f)
		{
			transform.localScale = new Vector3(s, s, s);
		}
	}
}
