// Stand-in for NGUI's UICamera (the script on the UI camera that turns touches into UI events) and
// UIEventListener. Nothing is ray-cast: the host names the object a touch lands on.
//
// Host-facing API of this stand-in (not NGUI's):
//   public static bool UICamera.Click(GameObject go)
//     Delivers a click (press, release, click) to go as NGUI's UICamera does when a touch goes down and up on
//     it. Returns false, delivering nothing, when go is null, inactive, carries a collider that the code has
//     switched off, or carries a UIButton that is not enabled (NGUI would not hit it). Otherwise, in order:
//       UICamera.currentTouch is set (current = pressed = go, not dragged; isOverUI is true meanwhile),
//       OnPress(true) then OnPress(false) to go's scripts,
//       the UICamera.onClick hook (the game's UI manager may clear currentTouch.pressed here to swallow the
//       click),
//       if currentTouch.pressed is still go: OnClick to every script on go, which reaches UIEventListener.onClick,
//       UIButton.onClick delegates, UIToggle, and the game's own OnClick methods,
//       the UICamera.onClickPostfix hook,
//     then currentTouch is cleared. Returns whether OnClick was delivered.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public bool dragStarted;
	}

	public delegate void VoidDelegate(GameObject go);
	public delegate void OnScreenResize();

	private static readonly List<UICamera> s_lstCameras = new List<UICamera>();

	// Called for every click before the clicked object hears of it.
	public static VoidDelegate onClick;
	// Called after the clicked object has handled the click.
	public static VoidDelegate onClickPostfix;
	public static VoidDelegate onDragStart;
	public static OnScreenResize onScreenResize;

	// The touch being handled while an event is delivered; null outside event delivery.
	public static MouseOrTouch currentTouch;

	private static int s_nLastWidth;
	private static int s_nLastHeight;

	// The camera of the first active UICamera.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in s_lstCameras)
			{
				if (cam != null && cam.enabled)
				{
					Camera camera = NGUITools.FindOwn<Camera>(cam.gameObject);
					if (camera != null)
					{
						return camera;
					}
				}
			}
			return null;
		}
	}

	// Whether the pointer is over a UI object.
	public static bool isOverUI
	{
		get { return currentTouch != null && currentTouch.current != null; }
	}

	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		foreach (Collider collider in NGUITools.GetOwn<Collider>(go))
		{
			if (!collider.enabled)
			{
				return false;
			}
		}
		foreach (UIButton button in NGUITools.GetOwn<UIButton>(go))
		{
			if (!button.isEnabled)
			{
				return false;
			}
		}

		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		currentTouch = touch;
		bool bClicked = false;
		try
		{
			Notify(go, "OnPress", true);
			Notify(go, "OnPress", false);
			if (onClick != null)
			{
				onClick(go);
			}
			if (touch.pressed == go)
			{
				Notify(go, "OnClick", null);
				bClicked = true;
			}
			if (onClickPostfix != null)
			{
				onClickPostfix(go);
			}
		}
		finally
		{
			currentTouch = null;
		}
		return bClicked;
	}

	// Sends the message to every script on the object that has it; scripts without it are skipped.
	private static void Notify(GameObject go, string strMessage, object arg)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		foreach (MonoBehaviour mb in NGUITools.GetOwn<MonoBehaviour>(go))
		{
			if (mb != null)
			{
				EngineRuntime.CallMessage(mb, strMessage, arg);
			}
		}
	}

	private void OnEnable()
	{
		s_lstCameras.Add(this);
	}

	private void OnDisable()
	{
		s_lstCameras.Remove(this);
	}

	// The first UICamera watches the screen size and tells onScreenResize when it changes.
	private void Update()
	{
		if (s_lstCameras.Count == 0 || s_lstCameras[0] != this)
		{
			return;
		}
		if (s_nLastWidth != Screen.width || s_nLastHeight != Screen.height)
		{
			bool bFirst = s_nLastWidth == 0 && s_nLastHeight == 0;
			s_nLastWidth = Screen.width;
			s_nLastHeight = Screen.height;
			if (!bFirst && onScreenResize != null)
			{
				onScreenResize();
			}
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	// The listener on the object, added when there is none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
