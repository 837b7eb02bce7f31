using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the bullet model once per model id (kept in CModelManager), puts a copy under the bullet,
/// then removes itself.
/// </summary>
public class CStageBulletModelLoader : MonoBehaviour
{
    private int m_modelID;
    private GameObject m_model;

    // Set while a load waits for the object to become active, since no coroutine runs on an
    // inactive object.
    private bool m_isGotoStartCoroutine;

    private void CreateModel()
    {
        CBulletModel bulletModel = CModelManager.singleton.GetBulletModel(m_modelID);
        if (bulletModel != null
            && bulletModel.model != null)
        {
            OnModelLoadComplete();
        }
        else
        {
            m_isGotoStartCoroutine = true;
            if (isActiveAndEnabled)
            {
                m_isGotoStartCoroutine = false;
                CModelManager.singleton.AppendBulletModel(m_modelID);
                StartCoroutine(LoadModel());
            }
        }
    }

    private IEnumerator LoadModel()
    {
        WWW www = new WWW(CFightPath.GetAssetsBulletModelPath(m_modelID));
        yield return www;

        if (null != www.error)
        {
            // The record is dropped so a later bullet tries again; this bullet flies without a model.
            CModelManager.singleton.RemoveBulletModel(m_modelID);

            OnModelLoadComplete();
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {
            UnityEngine.Object obj = bundle.Load(m_modelID.ToString());
            if (null != obj)
            {
                CModelManager.singleton.SetBulletModel(m_modelID, obj);
            }
            else
            {
                CModelManager.singleton.SetBulletModel(m_modelID, bundle.mainAsset);
            }
        }

        OnModelLoadComplete();

        if (null != bundle)
        {
            bundle.Unload(false);
        }
        www.Dispose();
    }

    private void OnModelLoadComplete()
    {
        CBulletModel bulletModel = CModelManager.singleton.GetBulletModel(m_modelID);
        if (bulletModel != null
            && bulletModel.model != null
            && m_model == null)
        {
            m_model = (GameObject)GameObject.Instantiate(bulletModel.model, transform.position, transform.rotation);
            m_model.transform.parent = transform;
            m_model.transform.localPosition = Vector3.zero;
            m_model.transform.localScale = Vector3.one;
            m_model.transform.localEulerAngles = Vector3.zero;
            m_model.name = "model";
        }

        GameObject.Destroy(this);
    }

    public void Create(int modelID)
    {
        m_modelID = modelID;

        CreateModel();
    }

    public void OnEnable()
    {
        if (m_isGotoStartCoroutine)
        {
            CreateModel();
        }
    }
}
