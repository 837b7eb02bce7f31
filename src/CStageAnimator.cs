using UnityEngine;

/// <summary>
/// A stage object whose model is loaded later (cannon, clone cannon, fish): the loader hands it the
/// model's root and body renderer through UpdateAnimator once the model is built.
/// </summary>
public abstract class CStageAnimator : MonoBehaviour
{
    public abstract void UpdateAnimator(GameObject animator, Renderer bodyRender = null);
}
