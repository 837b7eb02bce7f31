/*
 * Shows the update brief as a paged image carousel with one dot per page. Awake finds the template
 * objects, wires the left and right buttons and reads the image list from the version manager; if
 * the brief failed to load, the panel deactivates itself. Each page is a copy of a hidden texture
 * template. Its address is queued in m_dictLoadQueue together with the title image, and a
 * coroutine hands the queued textures to the resource manager one per fixed update. Paging slides
 * the texture parent with a tween, and the visible pages are updated only when the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserLoginPanelSubBigVersionUpdateBrief : MonoBehaviour
{
    private const string SPRITE_NAME_DOT_NORMAL = "dot_normal";
    private const string SPRITE_NAME_DOT_SELECT = "dot_select";
    private const float IMG_MOVE_TIME = 0.3f;

    private GameObject m_goTextureParent;
    private GameObject m_goDotParent;
    private UITexture m_textureTitle;
    private GameObject m_goTexturePrefab;
    private GameObject m_goSpriteDotPrefab;
    /// <summary>
    /// Holds one texture object per brief image, index-aligned with m_lstSprite and addressed by
    /// m_nNowImg.
    /// </summary>
    private List<GameObject> m_lstImg = new List<GameObject>();
    private List<UISprite> m_lstSprite = new List<UISprite>(); 
    private int m_nNowImg = 0;
    private int m_nMaxImg = 0;
    /// <summary>
    /// Textures still to be given a downloaded image, keyed by the widget that will show it.
    /// </summary>
    private Dictionary<UITexture, string> m_dictLoadQueue = new Dictionary<UITexture, string>();
    /// <summary>
    /// Set while a slide tween runs, so clicks are ignored until OnMoveImgsFinish clears it.
    /// </summary>
    private bool m_bMoving = false;

    void Awake()
    {
        CreateUI();
        LoadBrief();
    }

    void OnDestroy()
    {
        StopCoroutine("LoadImgsCoroutine");
    }

    private void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goTextureParent, transform, "GoTexture");
        Utils.AttachGameObjectByPath(ref m_goDotParent, transform, "GoDot");
        Utils.AttachGameObjectByPath(ref m_goTexturePrefab, transform, "GoTexture/Texture");
        Utils.AttachGameObjectByPath(ref m_goSpriteDotPrefab, transform, "GoDot/SpriteDot");
        Utils.AttachComponentByPath<UITexture>(ref m_textureTitle, transform, "TextureTitle");

        // The templates stay hidden; only their copies are shown.
        Utils.SetActiveSafety(m_goTexturePrefab, false);
        Utils.SetActiveSafety(m_goSpriteDotPrefab, false);

        Utils.UIOnClick(gameObject, "BtnLeft", OnClickBtnLeft);
        Utils.UIOnClick(gameObject, "BtnRight", OnClickBtnRight);
    }

    private void LoadBrief()
    {
        // The image count from the version manager drives both the page count and the dot count.
        m_nMaxImg = CVersionManager.singleton.nUpdateBriefImgNum;
        m_dictLoadQueue.Clear();

        if(CVersionManager.singleton.bLoadUpdateBriefSuccess)
        {
            InitTitleImg();
            InitBriefImg();
            LoadImgs();
            InitDots();
            UpdateImgs();
            UpdateDots();
        }
        else
        {
            OnLoadBriefFail();
        }
    }

    private void AddTexture(string strAddress)
    {
        GameObject goNew = NGUITools.AddChild(m_goTextureParent, m_goTexturePrefab);
        UITexture uiTexture = goNew.GetComponent<UITexture>();
        if(uiTexture == null)
        {
            uiTexture = goNew.AddComponent<UITexture>();
        }

        // A page with an empty address still gets an object, so page indexes stay aligned with the
        // dots, but nothing is queued for it.
        if(!string.IsNullOrEmpty(strAddress))
        {
            m_dictLoadQueue.Add(uiTexture, strAddress);
        }

        m_lstImg.Add(goNew);
    }

    private void InitTitleImg()
    {
        if(!string.IsNullOrEmpty(CVersionManager.singleton.strUpdateBriefTitleImg))
        {
            m_dictLoadQueue.Add(m_textureTitle, CVersionManager.singleton.strUpdateBriefTitleImg);
        }
    }

    private void InitBriefImg()
    {
        m_nNowImg = 0;
        for(int i = 0; i < m_nMaxImg; i++)
        {
            AddTexture(CVersionManager.singleton.lstStrUpdateBriefImg[i]);
        }
    }

    private void LoadImgs()
    {
        StartCoroutine("LoadImgsCoroutine");
    }

    private IEnumerator LoadImgsCoroutine()
    {
        foreach(KeyValuePair<UITexture, string> item in m_dictLoadQueue)
        {
            if(item.Key != null && !string.IsNullOrEmpty(item.Value))
            {
                CResManager.singleton.LoadDownloadUIRes(item.Key, item.Value, string.Empty);
                // Waits one fixed update between loads so the requests are spread out rather than
                // issued together.
                yield return new WaitForFixedUpdate();
            }
        }
    }

    private void InitDots()
    {
        UISprite spriteDot = m_goSpriteDotPrefab.GetComponent<UISprite>();
        if(spriteDot == null || m_nMaxImg <= 0)
        {
            return;
        }

        int nWidth = spriteDot.width;
        // Each dot is one width wide with one width of gap, so the row spans 2n-1 widths centred
        // on the parent; for n = 3 and width 10, fOffsetHead is 25, the first dot sits at -20 and
        // the others at 0 and 20.
        float fOffsetHead = nWidth * (m_nMaxImg + m_nMaxImg - 1) * 0.5f;
        Vector3 vStart = new Vector3(-fOffsetHead + nWidth * 0.5f, 0f, 0f);
        for(int i = 0; i < m_nMaxImg; i++)
        {
            GameObject go = NGUITools.AddChild(m_goDotParent, m_goSpriteDotPrefab);
            spriteDot = go.GetComponent<UISprite>();
            if(spriteDot == null)
            {
                continue;
            }

            go.transform.localPosition = vStart + new Vector3(i * nWidth * 2, 0f, 0f);
            go.SetActive(true);
            m_lstSprite.Add(spriteDot);
        }
    }

    private void UpdateImgs()
    {
        int nNow = m_nNowImg;
        // An out-of-range index leaves visibility unchanged; otherwise only the current page stays
        // active.
        if(nNow < 0 || nNow >= m_lstImg.Count)
        {
            return;
        }

        for(int i = 0; i < m_lstImg.Count; i++)
        {
            Utils.SetActiveSafety(m_lstImg[i], i == m_nNowImg);
        }
    }

    private void UpdateDots()
    {
        int nNow = m_nNowImg;
        if(nNow < 0 || nNow >= m_lstSprite.Count)
        {
            return;
        }

        for(int i = 0; i < m_lstSprite.Count; i++)
        {
            if(m_lstSprite[i] == null)
            {
                continue;
            }

            if(i == nNow)
            {
                m_lstSprite[i].spriteName = SPRITE_NAME_DOT_SELECT;
            }
            else
            {
                m_lstSprite[i].spriteName = SPRITE_NAME_DOT_NORMAL;
            }
        }
    }

    private void OnLoadBriefFail()
    {
        Utils.SetActiveSafety(gameObject, false);
    }

    private void OnClickBtnLeft(GameObject go)
    {
        if(m_nMaxImg <= 1 || m_bMoving)
        {
            return;
        }

        // Wraps from the first page to the last.
        int nTargetIdx = m_nNowImg - 1 >= 0 ? m_nNowImg - 1 : m_nMaxImg - 1;
        if(m_nNowImg >= m_lstImg.Count || m_lstImg[m_nNowImg] == null || nTargetIdx >= m_lstImg.Count || m_lstImg[nTargetIdx] == null)
        {
            return;
        }

        UITexture uiTextureOld = m_lstImg[m_nNowImg].GetComponent<UITexture>();
        UITexture uiTextureNew = m_lstImg[nTargetIdx].GetComponent<UITexture>();
        if(uiTextureOld == null || uiTextureNew == null)
        {
            return;
        }

        // The target page is placed directly left of the current one, with their centres half of
        // each width apart, and both are shown; moving the parent right by the same offset slides
        // the target into the current page's spot.
        Vector3 vOld = uiTextureOld.transform.localPosition;
        float fOffset = uiTextureOld.width * 0.5f + uiTextureNew.width * 0.5f;
        Vector3 vNew = new Vector3(vOld.x - fOffset, vOld.y, vOld.z);
        uiTextureNew.transform.localPosition = vNew;
        Utils.SetActiveSafety(uiTextureOld, true);
        Utils.SetActiveSafety(uiTextureNew, true);

        Vector3 vParent = m_goTextureParent.transform.localPosition;
        Vector3 vParentNew = new Vector3(vParent.x + fOffset, vParent.y, vParent.z);
        // The index and dots change at once, while hiding the other pages waits for the tween's
        // finish callback.
        m_nNowImg = nTargetIdx;
        UpdateDots();
        TweenPosition tweenPos = TweenPosition.Begin(m_goTextureParent, IMG_MOVE_TIME, vParentNew);
        // Begin can return a tween already on the object, so earlier callbacks are cleared and
        // OnMoveImgsFinish is added only once.
        tweenPos.onFinished.Clear();
        tweenPos.onFinished.Add(new EventDelegate(OnMoveImgsFinish));
        m_bMoving = true;
    }

    private void OnClickBtnRight(GameObject go)
    {
        if(m_nMaxImg <= 1 || m_bMoving)
        {
            return;
        }

        // Wraps from the last page back to the first.
        int nTargetIdx = m_nNowImg + 1 < m_nMaxImg ? m_nNowImg + 1 : 0;
        if(m_nNowImg >= m_lstImg.Count || m_lstImg[m_nNowImg] == null || nTargetIdx >= m_lstImg.Count || m_lstImg[nTargetIdx] == null)
        {
            return;
        }

        UITexture uiTextureOld = m_lstImg[m_nNowImg].GetComponent<UITexture>();
        UITexture uiTextureNew = m_lstImg[nTargetIdx].GetComponent<UITexture>();
        if(uiTextureOld == null || uiTextureNew == null)
        {
            return;
        }

        Vector3 vOld = uiTextureOld.transform.localPosition;
        float fOffset = uiTextureOld.width * 0.5f + uiTextureNew.width * 0.5f;
        // Mirrors the left button: the target goes to the right and the parent moves left.
        Vector3 vNew = new Vector3(vOld.x + fOffset, vOld.y, vOld.z);
        uiTextureNew.transform.localPosition = vNew;
        Utils.SetActiveSafety(uiTextureOld, true);
        Utils.SetActiveSafety(uiTextureNew, true);

        Vector3 vParent = m_goTextureParent.transform.localPosition;
        Vector3 vParentNew = new Vector3(vParent.x - fOffset, vParent.y, vParent.z);
        m_nNowImg = nTargetIdx;
        UpdateDots();
        TweenPosition tweenPos = TweenPosition.Begin(m_goTextureParent, IMG_MOVE_TIME, vParentNew);
        tweenPos.onFinished.Clear();
        tweenPos.onFinished.Add(new EventDelegate(OnMoveImgsFinish));
        m_bMoving = true;
    }

    private void OnMoveImgsFinish()
    {
        // Hides every page except the new current one once the slide has ended.
        m_bMoving = false;
        UpdateImgs();
    }

}
