using UnityEngine;

/// <summary>
/// Placed in a panel prefab where a UI effect belongs: CUIManager loads the effect named like this
/// object (UI/UIEffect/&lt;name&gt;.uie) under it when the panel loads, drawn above the panel's
/// widgets when sTop is set.
/// </summary>
public class UIEffectRegister : MonoBehaviour
{
	public bool sTop = false;
}
