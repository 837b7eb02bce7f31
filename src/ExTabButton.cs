using UnityEngine;

/// <summary>
/// An ExButton of the tab type whose caption is the UILabel under it.
/// </summary>
public class ExTabButton : ExButton
{
	void Awake()
	{
		SetBtnType(BtnType.TabBttton);
	}

	public string label
	{
		get
		{
			UILabel lbl = GetComponentInChildren<UILabel>();
			return lbl != null ? lbl.text : string.Empty;
		}
		set
		{
			UILabel lbl = GetComponentInChildren<UILabel>();
			if (lbl != null)
			{
				lbl.text = value;
			}
		}
	}
}
