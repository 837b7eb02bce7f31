/*
 * Forces the renderer's materials onto renderQueue. In play mode it sets each material instance
 * once and then disables itself; in the editor it keeps setting the shared material on every
 * Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPRender : MonoBehaviour
{
    public int renderQueue = 4000;

    private void Start()
    {
        this.Update();
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            for (int index = 0; index < base.gameObject.renderer.materials.Length; index++)
            {
                base.gameObject.renderer.materials[index].renderQueue = renderQueue;
            }
            base.enabled = false;
        }
        else if (base.renderer != null && base.renderer.sharedMaterial != null)
        {
            base.renderer.sharedMaterial.renderQueue = renderQueue;
        }
    }
}
