/*
 * Draws one animated lightning bolt on the UI between two world points. UpdateUI projects both
 * points onto the UI camera, rotates a container from start toward end and tiles copies of the
 * Electric sprite along that line. Whenever timerAni fires, Update steps all tiles through frames
 * Electric0 to Electric8.
 */
using UnityEngine;

/// <summary>
/// 闪电一行表现
/// </summary>
public class FightHUDMainPanelSubElectricItem : MonoBehaviour
{
    const string ANI_NAME = "Electric";
    const int MIN_ANI = 0;
    /// <summary>
    /// Frames run from 0 to 8 inclusive, which gives nine sprite names.
    /// </summary>
    const int MAX_ANI = 8;

    #region 外部变量

    #endregion

    #region 内部变量

    GameObject goContainerItem;                         //闪电特效节点
    UISprite sprItem;                              //特效预制节点
    GameObject goStartPoint;                            //起点节点
    GameObject goEndPoint;                              //终点节点
    GameObject goStartPointEffect;                      //起点特效
    GameObject goEndPointEffect;                        //终点特效  
    int nAniCur = 0;                                    //当前动画
    float fItemWidth;                                   //特效单个的宽度

    System.Collections.Generic.List<UISprite> lstSprItem = new System.Collections.Generic.List<UISprite>();

    CTimer timerAni = new CTimer();                     //动画计时器

    #endregion

    #region 初始化

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goContainerItem, transform, "Container");
        Utils.AttachComponentByPath<UISprite>(ref sprItem, goContainerItem.transform, ANI_NAME);
        Utils.AttachGameObjectByPath(ref goStartPoint, transform, "StartPoint");
        Utils.AttachGameObjectByPath(ref goEndPoint, transform, "EndPoint");
        Utils.AttachGameObjectByPath(ref goStartPointEffect, goStartPoint.transform, "UI_ManYu");
        Utils.AttachGameObjectByPath(ref goEndPointEffect, goEndPoint.transform, "UI_ManYu");

        if(sprItem != null)
        {
            // The template's width is the tile length, and the last tile is cut to fit.
            fItemWidth = sprItem.width;
        }
    }

    #endregion

    #region Update

    void Update()
    {
        if(timerAni.ToNextTime())
        {
            ++nAniCur;

            // The counter wraps after 8, so frame 8 is followed by frame 0.
            if(nAniCur > MAX_ANI)
            {
                nAniCur = 0;
            }

            UpdateAni();
        }
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 更新动画
    /// </summary>
    void UpdateAni()
    {
        if (sprItem != null)
        {
            for(int i =0; i < lstSprItem.Count; i++)
            {
                if(lstSprItem[i] != null)
                {
                    // With nAniCur 3, the sprite name becomes Electric3.
                    lstSprItem[i].spriteName = string.Format("{0}{1:d}", ANI_NAME, nAniCur);
                }
            }
        }
    }

    /// <summary>
    /// 启动闪电效果
    /// </summary>
    public void UpdateUI(float fAniTime, Vector3 vPosElectric, Vector3 vPosFish)
    {
		if (Camera.main == null || UICamera.mainCamera == null)
        {
            return;
        }

        if (sprItem == null)
        {
            return;
        }

		// Both points go through the main camera's viewport coordinates and back through the UI
		// camera, with z zeroed, so the bolt lines up with the 3D scene.
		Vector3 v1 = Camera.main.WorldToViewportPoint(vPosElectric);
        Vector3 v2 = Camera.main.WorldToViewportPoint(vPosFish);

        v1.z = 0;
        v2.z = 0;

		goStartPoint.transform.position = UICamera.mainCamera.ViewportToWorldPoint(v1);
		goEndPoint.transform.position = UICamera.mainCamera.ViewportToWorldPoint(v2);

        // Direction and distance use the points' local positions under this item, not their world
        // positions.
        Vector3 vc = goEndPoint.transform.localPosition - goStartPoint.transform.localPosition;
        float fAngle = Utils.AngleVector360(vc, Vector3.right);
        goContainerItem.transform.position = goStartPoint.transform.position;
        goContainerItem.transform.localEulerAngles = new Vector3(0f, 0f, -fAngle);

        float fDistance = Vector3.Distance(goStartPoint.transform.localPosition, goEndPoint.transform.localPosition);
        // The template is the first tile, and nNum - 1 clones follow it at steps of fItemWidth.
        // With a width of 100 and a distance of 250, nNum is 3 and tiles sit at 0, 100 and 200.
        int nNum = Mathf.CeilToInt(fDistance / fItemWidth);

        lstSprItem.Add(sprItem);

        for(int i =1; i < nNum; i++)
        {
            GameObject go = NGUITools.AddChild(goContainerItem, sprItem.gameObject);
            go.SetActive(true);
            go.transform.localPosition = new Vector3(fItemWidth * i, 0f , 0f);

            UISprite sprChild = go.GetComponent<UISprite>();
            lstSprItem.Add(sprChild);
        }

        // The remainder sets the last tile's width: 250 % 100 gives 50. A distance of 60 leaves
        // only the template, narrowed to 60.
        float fWidthPlus = fDistance % fItemWidth;
        if (lstSprItem.Count > 0)
        {
            UISprite sprTail = lstSprItem[lstSprItem.Count - 1];
            if (sprTail != null)
            {
                sprTail.width = Mathf.FloorToInt(fWidthPlus);
            }
        }

        timerAni.Startup(fAniTime, false);

		// Toggling the end-point effects off and on restarts them for this bolt.
		Utils.SetActiveSafety (goStartPointEffect, false);
		Utils.SetActiveSafety (goStartPointEffect, true);
		Utils.SetActiveSafety (goEndPointEffect, false);
		Utils.SetActiveSafety (goEndPointEffect, true);

        // Integer Random.Range excludes 8, so the bolt starts on a random frame from 0 to 7.
        nAniCur = Random.Range(0, MAX_ANI);
        UpdateAni();
    }


    #endregion
}
