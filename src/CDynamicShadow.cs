using UnityEngine;

/// <summary>
/// The fish shadows of the fight stage. The shadow object holds a camera that sees the fish from the
/// configured place (fish with a shadow are put on the "Fish" layer) and the plane that shows what
/// it sees, laid over the seabed like the seabed itself, at the configured alpha.
/// </summary>
public class CDynamicShadow : MonoBehaviour
{
    public void Run()
    {
        Camera cameraShadow = GetComponentInChildren<Camera>();
        if (cameraShadow != null)
        {
            Vector3 posCamera = CConfig.Config.GetFightDynamicShadowCameraPos();
            Vector3 rotateCamera = CConfig.Config.GetFightDynamicShadowCameraRotate();
            // Mirrored like the main camera for a player seated on the far side.
            if (CData.fight.m_bOpposite)
            {
                posCamera.z = -posCamera.z;
                rotateCamera = CConfig.Config.GetFightDynamicShadowCameraRotateOpposite();
            }
            cameraShadow.transform.position = posCamera;
            cameraShadow.transform.eulerAngles = rotateCamera;
        }

        Renderer renderShadow = GetComponentInChildren<Renderer>();
        if (renderShadow != null && Camera.main != null)
        {
            Vector3 viewPointShadow = CConfig.Config.GetFightDynamicShadowTextureViewportPos();

            Vector3 viewPointTopLeft = viewPointShadow;
            viewPointTopLeft.x = 0;
            viewPointTopLeft.y = 1;
            Vector3 viewPointBottomLeft = viewPointShadow;
            viewPointBottomLeft.x = 0;
            viewPointBottomLeft.y = 0;
            Vector3 viewPointBottomRight = viewPointShadow;
            viewPointBottomRight.x = 1;
            viewPointBottomRight.y = 0;
            Vector3 posTopLeft = Camera.main.ViewportToWorldPoint(viewPointTopLeft);
            Vector3 posBottomLeft = Camera.main.ViewportToWorldPoint(viewPointBottomLeft);
            Vector3 posBottomRight = Camera.main.ViewportToWorldPoint(viewPointBottomRight);

            Transform transformShadow = renderShadow.transform;
            transformShadow.position = Camera.main.ViewportToWorldPoint(viewPointShadow);
            transformShadow.eulerAngles = Camera.main.transform.eulerAngles;
            transformShadow.Rotate(new Vector3(0, 180, 0));
            transformShadow.localScale = new Vector3(Vector3.Distance(posBottomLeft, posBottomRight),
                                                     Vector3.Distance(posTopLeft, posBottomLeft), 1) * CConfig.Config.GetFightDynamicTextureScale();

            Color colorShadow = renderShadow.material.color;
            colorShadow.a = CConfig.Config.GetFightDynamicTextureColorA() / 255f;
            renderShadow.material.color = colorShadow;
        }
    }
}
