// Stand-in for NGUI's input controls: UIToggle, UIInput, UIProgressBar, UISlider, UIScrollBar and
// UIPopupList. Each keeps its value and runs its onChange delegates (with the control in its static
// "current") when the value changes; UIInput also runs onSubmit when submitted.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> s_lstToggles = new List<UIToggle>();
	public static UIToggle current;

	// Toggles of one non-zero group are exclusive: switching one on switches the others off.
	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive;
	private bool mStarted;

	// Before Start the value only records the starting state; Start applies it (and runs onChange).
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value || optionCanBeNone)
			{
				Set(value);
			}
		}
	}

	private void OnEnable()
	{
		s_lstToggles.Add(this);
	}

	private void OnDisable()
	{
		s_lstToggles.Remove(this);
	}

	private void Start()
	{
		if (mStarted)
		{
			return;
		}
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	private void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	private void Set(bool state)
	{
		if (mIsActive == state)
		{
			return;
		}
		if (state && group != 0)
		{
			foreach (UIToggle other in s_lstToggles.ToArray())
			{
				if (other != this && other.group == group && other.mStarted)
				{
					other.Set(false);
				}
			}
		}
		mIsActive = state;
		if (activeSprite != null)
		{
			activeSprite.alpha = state ? 1f : 0f;
		}
		UIToggle before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = before;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	// 0 means no limit.
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mValue = string.Empty;

	// Text longer than characterLimit is cut; the label shows the value.
	public string value
	{
		get { return mValue; }
		set
		{
			string strValue = value ?? string.Empty;
			if (characterLimit > 0 && strValue.Length > characterLimit)
			{
				strValue = strValue.Substring(0, characterLimit);
			}
			if (strValue == mValue)
			{
				return;
			}
			mValue = strValue;
			if (label != null)
			{
				label.text = mValue;
			}
			Run(onChange);
		}
	}

	// What the Enter key does in NGUI: runs onSubmit.
	public void Submit()
	{
		Run(onSubmit);
	}

	private void Run(List<EventDelegate> delegates)
	{
		UIInput before = current;
		current = this;
		try
		{
			EventDelegate.Execute(delegates);
		}
		finally
		{
			current = before;
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	// Kept between 0 and 1; onChange runs on a change while the bar is active.
	public float value
	{
		get { return mValue; }
		set
		{
			float fValue = Mathf.Clamp01(value);
			if (fValue == mValue)
			{
				return;
			}
			mValue = fValue;
			if (isActiveAndEnabled && current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public UIAtlas atlas;
	public string sResource = string.Empty;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mSelectedItem = string.Empty;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (value == mSelectedItem)
			{
				return;
			}
			mSelectedItem = value;
			UIPopupList before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}
}
