// Stand-in for NGUI's UIButton: on a click it runs its onClick delegates (UIButton.current set meanwhile),
// unless it is disabled. Its sprite states show on the target's UISprite: the pressed sprite while pressed,
// the disabled sprite while disabled, else the normal one (a state without a sprite name shows the normal one).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public string normalSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string disabledSprite = string.Empty;

	[SerializeField] private bool mIsEnabled = true;
	private bool mPressed;

	public virtual bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			UpdateSprite();
		}
	}

	protected virtual void Awake()
	{
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UISprite sprite = NGUITools.FindOwn<UISprite>(tweenTarget);
		if (sprite != null && string.IsNullOrEmpty(normalSprite))
		{
			normalSprite = sprite.spriteName;
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			mPressed = isPressed;
			UpdateSprite();
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}

	private void UpdateSprite()
	{
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		UISprite sprite = NGUITools.FindOwn<UISprite>(target);
		if (sprite == null)
		{
			return;
		}
		string strName = !isEnabled ? disabledSprite : mPressed ? pressedSprite : normalSprite;
		if (string.IsNullOrEmpty(strName))
		{
			strName = normalSprite;
		}
		if (!string.IsNullOrEmpty(strName))
		{
			sprite.spriteName = strName;
		}
	}
}
