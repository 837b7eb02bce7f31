using UnityEngine;

/// <summary>
/// Marks a particle effect loaded into a UI panel. Top tells whether it is drawn above the panel's
/// widgets (CUIManager then lists it in the panel's mUIEffectTop) or below them (mUIEffectBottom).
/// </summary>
public class UIEffect : MonoBehaviour
{
	public bool Top = false;
}
