using UnityEngine;

/// <summary>
/// A lightning line between two world points (the chain of an electric kill): a LineRenderer of
/// configured point count and widths whose inner points jump sideways at random while it lives.
/// Its material is loaded by id through CModelManager, which hands it back to UpdateMaterial.
/// </summary>
public class CStageLineRender : MonoBehaviour
{
    private LineRenderer m_lineRenderer;
    private Vector3 m_vStartPos = Vector3.zero;
    private Vector3 m_vEndPos = Vector3.zero;
    private int m_nPosCount = 2;
    private int m_nPosDetail = 1;
    private float m_fDistance;
    private bool m_isRun;
    private int m_nFrame;

    void Update()
    {
        if (!m_isRun)
        {
            return;
        }

        // The bolt is reshaped every m_nPosDetail frames.
        m_nFrame++;
        if (m_nFrame % m_nPosDetail == 0)
        {
            UpdatePosition();
        }
    }

    /// <summary>
    /// Points are spread evenly from start to end; every inner point is pushed up to m_fDistance to
    /// either side of the line, across it in the plane that faces the camera (the object's up
    /// points at the camera). The two ends stay on the fish.
    /// </summary>
    private void UpdatePosition()
    {
        if (m_lineRenderer == null)
        {
            return;
        }

        Vector3 vLine = m_vEndPos - m_vStartPos;
        Vector3 vSide = Vector3.Cross(vLine, transform.up);
        float fSideLength = Vector3.Distance(vSide, Vector3.zero);
        if (fSideLength > 0)
        {
            vSide = vSide * (1f / fSideLength);
        }

        for (int i = 0; i < m_nPosCount; i++)
        {
            Vector3 vPos = m_vStartPos + vLine * ((float)i / (m_nPosCount - 1));
            if (i > 0 && i < m_nPosCount - 1)
            {
                vPos += vSide * Random.Range(-m_fDistance, m_fDistance);
            }
            m_lineRenderer.SetPosition(i, vPos);
        }
    }

    public void Init(int materialID, Vector3 startWorldPos, Vector3 endWorldPos)
    {
        m_vStartPos = startWorldPos;
        m_vEndPos = endWorldPos;
        m_nPosCount = Mathf.Max(2, CConfig.Config.GetFightFlashLinerenderPosCount());
        m_nPosDetail = Mathf.Max(1, CConfig.Config.GetFightFlashLinerenderPosDetail());
        m_fDistance = CConfig.Config.GetFightFlashLinerenderDistance();

        m_lineRenderer = gameObject.AddComponent<LineRenderer>();
        m_lineRenderer.SetVertexCount(m_nPosCount);
        // Widths are configured in tenths of a world unit.
        m_lineRenderer.SetWidth(CConfig.Config.GetFightFlashLinerenderStartWidth() * 0.1f, CConfig.Config.GetFightFlashLinerenderEndWidth() * 0.1f);
        UpdatePosition();

        CModelManager.singleton.LoadMaterial(CFightPath.GetAssetsMaterialPath(materialID), gameObject);
    }

    public void Run(float durationTime)
    {
        m_isRun = true;
        m_nFrame = 0;

        Destroy(gameObject, durationTime);
    }

    public void UpdateMaterial(Material material)
    {
        if (m_lineRenderer != null)
        {
            m_lineRenderer.material = material;
        }
    }
}
