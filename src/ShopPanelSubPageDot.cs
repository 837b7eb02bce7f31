/*
 * Shows or hides this dot's Select sprite through its alpha; the setter needs Awake to have found
 * the sprite first.
 */
using UnityEngine;

public class ShopPanelSubPageDot : MonoBehaviour
{
	private UISprite sprPageSelect;

	public bool bSelect
	{
		set
		{
			this.sprPageSelect.alpha = (!value) ? 0 : 1;
		}
	}

	private void Awake()
	{
		this.sprPageSelect = base.transform.FindChild("Select").GetComponent<UISprite>();
	}
}
