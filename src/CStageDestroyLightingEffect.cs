using UnityEngine;

/// <summary>
/// Destroys the effect object it is attached to once its play time has run out.
/// </summary>
public class CStageDestroyLightingEffect : MonoBehaviour
{
    public void DelayDestroy(float delayTime)
    {
        Destroy(gameObject, delayTime);
    }
}
