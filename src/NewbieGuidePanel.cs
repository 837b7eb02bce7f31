/*
 * Drives a tutorial overlay that darkens the screen with four mask strips around a rectangular
 * hole over one target. The target is either a widget inside a loaded UI panel (step type 1) or a
 * scene object seen through a named camera (step type 2). Global events show, advance, clear and
 * pre-mask the overlay, and LateUpdate polls the target each frame so the hole is rebuilt when it
 * moves or the screen is resized. The current step comes from CNewbieGuideManager. The IDs,
 * positions and objects cached at the last build are the state that the per-frame checks compare
 * against. Non-forced UI steps hand the hole position to a soft-guide sub panel instead of showing
 * the masks.
 */
using UnityEngine;

public class NewbieGuidePanel : MonoBehaviour
{
    #region Constant Define

    //3D对象新手引导修正因子
    private const float CORRECTION_FACTOR_HOT_3D = 0.8f;

    /// <summary>
    /// Size of arrGoFun, matching children Fun1 to Fun5, and the highest nOpenCondition that maps
    /// onto one of them.
    /// </summary>
    private const int MAX_STEP_FUN = 5;

    #endregion

    #region define component
    /// <summary>
    /// Overlay parts for UI panel steps: the hole widget and the four strips that surround it.
    /// </summary>
    private GameObject objContainer;

    private UIWidget uiWidgetHot;

    private UISprite uiSpriteLeft;

    private UISprite uiSpriteRight;

    private UISprite uiSpriteBottom;

    private UISprite uiSpriteTop;

    /// <summary>
    /// The same set of parts for scene object steps, laid out from a camera projection instead of
    /// UI offsets.
    /// </summary>
    private GameObject objContainerSceneOBJ;

    private UIWidget uiWidgetHotSceneOBJ;

    private UISprite uiSpriteLeftSceneOBJ;

    private UISprite uiSpriteRightSceneOBJ;

    private UISprite uiSpriteBottomSceneOBJ;

    private UISprite uiSpriteTopSceneOBJ;

    /// <summary>
    /// Shown by the pre-show event and hidden again by every UI build, scene build, next-step event
    /// or clear.
    /// </summary>
    private GameObject objPreMask;

    private GameObject objExit;

    private NewbieGuidePanelSubSoft uiSubSoft;
    #endregion

    /// <summary>
    /// Step being shown. It is null between steps, and then LateUpdate does nothing.
    /// </summary>
    private CNewbieGuideUnitConfig newbieGuideCur = null;

    /// <summary>
    /// Set by a screen resize or by the per-frame checks when the target has moved. LateUpdate
    /// rebuilds once and resets it.
    /// </summary>
    private bool bWidgetHotPosAdjust = false;

    /// <summary>
    /// Transform instance ID and summed position of the widget from the last UI build. Both are
    /// zero when the last build failed or was reset.
    /// </summary>
    private int nUIPanelWidgetIDLast = 0;

    private Vector2 vPosUIPanelHotLast = Vector2.zero;

    /// <summary>
    /// Scene object, its camera and their world positions at the last scene build, used to notice
    /// movement of either.
    /// </summary>
    private Vector3 vPosSceneOBJHotLast = Vector3.zero;

    private GameObject objSceneOBJLast = null;

    private Vector3 vPosSceneOBJCameraLast = Vector3.zero;

    private GameObject objSceneOBJCameraLast = null;

    /// <summary>
    /// Sound last played. It is kept across next-step events so a repeated sound is not replayed,
    /// and it is emptied only by a clear.
    /// </summary>
    private string strSoundEffect = string.Empty;

    /// <summary>
    /// Optional Fun1 to Fun5 objects, opened for matching first steps and closed on clear.
    /// </summary>
    private GameObject[] arrGoFun = new GameObject[MAX_STEP_FUN];

    /// <summary>
    /// 游戏物体Awake调用
    /// </summary>
    void Awake()
    {
        //2D对象设置
        objContainer = transform.FindChild("Container").gameObject;

        // Both containers need the same five children: hot, LeftMask, RightMask, BottomMask and
        // TopMask.
        uiWidgetHot = objContainer.transform.FindChild("hot").GetComponent<UIWidget>();

        uiSpriteLeft = objContainer.transform.FindChild("LeftMask").GetComponent<UISprite>();

        uiSpriteRight = objContainer.transform.FindChild("RightMask").GetComponent<UISprite>();

        uiSpriteBottom = objContainer.transform.FindChild("BottomMask").GetComponent<UISprite>();

        uiSpriteTop = objContainer.transform.FindChild("TopMask").GetComponent<UISprite>();

        //3D对象设置
        objContainerSceneOBJ = transform.FindChild("ContainerSceneOBJ").gameObject;

        uiWidgetHotSceneOBJ = objContainerSceneOBJ.transform.FindChild("hot").GetComponent<UIWidget>();

        uiSpriteLeftSceneOBJ = objContainerSceneOBJ.transform.FindChild("LeftMask").GetComponent<UISprite>();

        uiSpriteRightSceneOBJ = objContainerSceneOBJ.transform.FindChild("RightMask").GetComponent<UISprite>();

        uiSpriteBottomSceneOBJ = objContainerSceneOBJ.transform.FindChild("BottomMask").GetComponent<UISprite>();

        uiSpriteTopSceneOBJ = objContainerSceneOBJ.transform.FindChild("TopMask").GetComponent<UISprite>();

        //预镂空
        objPreMask = transform.FindChild("premask").gameObject;

        objPreMask.gameObject.SetActive(false);

        //退出
        objExit = transform.FindChild("ExitPanel").gameObject;

        objExit.SetActive(false);

        //软引导
        uiSubSoft = transform.FindChild("SoftPanel").GetComponent<NewbieGuidePanelSubSoft>();

        uiSubSoft.gameObject.SetActive(false);

        //默认隐藏
        objContainer.SetActive(false);

        objContainerSceneOBJ.SetActive(false);

        //探险系统专用
        for (int a=0;a<MAX_STEP_FUN;++a)
        {
            // Children are named by index a+1, so slot 0 holds Fun1 and slot 4 holds Fun5.
            Utils.AttachGameObjectByPath(ref arrGoFun[a], this.transform, string.Format("Fun{0:d}",a+1), false, true);
        }

        //绑定事件
        ExButton BtnExitNewGuide = objExit.transform.FindChild("Container/exit").GetComponent<ExButton>();

        BtnExitNewGuide.onClick.Add(new EventDelegate(OnBtnExitNewGuideClick));

        // Each event registered here has a matching UnRegist in OnDestroy. Handlers read their
        // arguments from the object array by position.
        EventDispatcher.GameWorld.Regist("LoadUIComplete",this.OnLoadUIComplete);

        EventDispatcher.GameWorld.Regist("LoadUILateComplete", this.OnLoadUILateComplete);

        EventDispatcher.GameWorld.Regist("strNewbieGuideShowWidget", this.OnNewbieGuideShowWidget);

        EventDispatcher.GameWorld.Regist("strNewbieGuideClearWidget", this.OnNewbieGuideClearWidget);

        EventDispatcher.GameWorld.Regist("strNewbieGuidenNextWidget", this.OnNewbieGuideNextWidget);

        EventDispatcher.GameWorld.Regist("strNewbieGuidePreShowWidget", this.OnNewbieGuidePreShowWidget);

        UICamera.onScreenResize += this.ScreenSizeChanged;
    }

    /// <summary>
    /// 游戏物体销毁时调用 
    /// </summary>
    void OnDestroy()
    {
        UICamera.onScreenResize -= ScreenSizeChanged;

        EventDispatcher.GameWorld.UnRegist("LoadUIComplete",this.OnLoadUIComplete);

        EventDispatcher.GameWorld.UnRegist("LoadUILateComplete", this.OnLoadUILateComplete);

        EventDispatcher.GameWorld.UnRegist("strNewbieGuideShowWidget", this.OnNewbieGuideShowWidget);

        EventDispatcher.GameWorld.UnRegist("strNewbieGuideClearWidget", this.OnNewbieGuideClearWidget);

        EventDispatcher.GameWorld.UnRegist("strNewbieGuidenNextWidget", this.OnNewbieGuideNextWidget);

        EventDispatcher.GameWorld.UnRegist("strNewbieGuidePreShowWidget", this.OnNewbieGuidePreShowWidget);
    }

    /// <summary>
    /// 新手引导UIPanel屏幕分辨率改变
    /// </summary>
    private void ScreenSizeChanged()
    {
        this.bWidgetHotPosAdjust = true;
    }

    /// <summary>
    /// 逻辑更新
    /// </summary>
    void LateUpdate()
    {
        // The checks run first, so a movement found this frame is rebuilt in the same frame by the
        // block below.
        if (null != newbieGuideCur)
        {
            if (1 == newbieGuideCur.nStepType)
            {
                CheckNewbieGuideUIPanelHotPos();
            }
            else if (2 == newbieGuideCur.nStepType)
            {
                CheckNewbieGuideSceneOBJHotPos();
            }
        }
        // The flag can also come from ScreenSizeChanged. The rebuild method is picked by step type
        // and is skipped when no step is active, but the flag is cleared either way.
        if (this.bWidgetHotPosAdjust)
        {
            if (null != newbieGuideCur)
            {
                if (1 == newbieGuideCur.nStepType)
                {
                    UpdateNewbieGuideUIPanel();
                }
                else if (2 == newbieGuideCur.nStepType)
                {
                    UpdateNewbieGuideSceneOBJ();
                }           
            }
            this.bWidgetHotPosAdjust = false;
        }
    }

    private object OnLoadUIComplete(params object[] objs)
    {
        // Reacts only when the guide panel itself finishes loading, and then asks the manager to
        // show its current step.
        int ID = EventDispatcher.GetParamValue<int>(0, objs);

        if (ID == CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID)
        {
            CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
        }

        return null;
    }

    private object OnLoadUILateComplete(params object[] objs)
    {
        int ID = EventDispatcher.GetParamValue<int>(0, objs);

        GameObject objPanel = EventDispatcher.GetParamValue<GameObject>(1, objs);

        int nUIType = CUIManager.singleton.GetUITypeByPanel(objPanel);

        // When a panel of UI type 6 loads and it is the one a non-forced UI step points at
        // (nStepData equals the loaded ID), its type is switched to 3 through CUIManager.
        if (6 == nUIType && null != newbieGuideCur && !newbieGuideCur.bForceFlag
            && 1 == newbieGuideCur.nStepType && newbieGuideCur.nStepData == ID)
        {
            CUIManager.singleton.ChangeUIPanelType(objPanel, 3);
        }

        return null;
    }

    private object OnNewbieGuideShowWidget(params object[] objs)
    {
        // Resets the panel to a hidden baseline and drops any pending rebuild before reading the
        // step. If there is no step, only the empty, active root is left.
        gameObject.SetActive(true);

        gameObject.transform.localPosition = Vector3.zero;

        objExit.SetActive(false);

        objContainer.SetActive(false);

        objContainerSceneOBJ.SetActive(false);

        bWidgetHotPosAdjust = false;

        newbieGuideCur = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();

        if (null == newbieGuideCur)
        {
            return null;
        }

        // The exit button is shown for any nonzero nAllowExit.
        if (0 != newbieGuideCur.nAllowExit)
        {
            objExit.SetActive(true);
        }
        else
        {
            objExit.SetActive(false);
        }

        if(1 == newbieGuideCur.nStepType)
        {
            UpdateNewbieGuideUIPanel();
        }
        else if (2 == newbieGuideCur.nStepType)
        {
            UpdateNewbieGuideSceneOBJ();
        }

        // Plays only when the step names a sound that differs from the last one played. For
        // example, two steps in a row with the same effect play it once.
        if(!string.IsNullOrEmpty(newbieGuideCur.strSoundEffect)
            && !(this.strSoundEffect.Equals(newbieGuideCur.strSoundEffect)))
        {
            strSoundEffect = newbieGuideCur.strSoundEffect;

            CSoundManager.singleton.PlayStaticEffect(strSoundEffect);
        }
        //处理探险功能 UI打开
        if((1 == newbieGuideCur.nStep)&&(1 == newbieGuideCur.nCompleteCondition)&&(newbieGuideCur.nOpenCondition>0)&&(newbieGuideCur.nOpenCondition<= MAX_STEP_FUN))
        {
            GameObject goFun = arrGoFun[newbieGuideCur.nOpenCondition - 1];

            if (null != goFun && !goFun.activeSelf)
            {
                goFun.SetActive(true);

                // UpdateUI is sent only when the object was inactive, not on every show.
                goFun.SendMessage("UpdateUI");
            }
        }

        return null;
    }

    private object OnNewbieGuideClearWidget(params object[] objs)
    {
        //处理探险功能 UI关闭
        for (int a = 0; a < MAX_STEP_FUN; ++a)
        {
            GameObject goFun = arrGoFun[a];

            if (null != goFun && goFun.activeSelf)
            {
                goFun.SetActive(false);
            }
        }

        ClearPreWidget();

        this.newbieGuideCur = null;

        this.bWidgetHotPosAdjust = false;

        this.nUIPanelWidgetIDLast = 0;

        this.vPosUIPanelHotLast = Vector2.zero;

        this.vPosSceneOBJHotLast = Vector3.zero;

        this.objSceneOBJLast = null;

        this.vPosSceneOBJCameraLast = Vector3.zero;

        this.objSceneOBJCameraLast = null;

        objContainer.gameObject.SetActive(false);

        objContainerSceneOBJ.gameObject.SetActive(false);

        gameObject.SetActive(false);

        objExit.SetActive(false);

        this.strSoundEffect = string.Empty;

        return null;
    }

    private object OnNewbieGuideNextWidget(params object[] objs)
    {
        // Leaves strSoundEffect and the Fun objects untouched, so the following show can skip a
        // repeated sound.
        ClearPreWidget();

        this.newbieGuideCur = null;

        this.bWidgetHotPosAdjust = false;

        this.nUIPanelWidgetIDLast = 0;

        this.vPosUIPanelHotLast = Vector2.zero;

        this.vPosSceneOBJHotLast = Vector3.zero;

        this.objSceneOBJLast = null;

        this.vPosSceneOBJCameraLast = Vector3.zero;

        this.objSceneOBJCameraLast = null;

        objContainer.gameObject.SetActive(false);

        objContainerSceneOBJ.gameObject.SetActive(false);

        gameObject.SetActive(false);

        objExit.SetActive(false);

        return null;
    }

    private object OnNewbieGuidePreShowWidget(params object[] objs)
    {
        objPreMask.gameObject.SetActive(true);

        return null;
    }

    private void ClearPreWidget()
    {
        objPreMask.gameObject.SetActive(false);
    }

    private void UpdateNewbieGuideUIPanel()
    {
        ClearPreWidget();

        objContainer.SetActive(true);

        // The cached ID and position are zeroed before any check, so a failed build leaves them at
        // zero. The per-frame check then accepts any target it finds and, once that target's
        // summed position is nonzero, requests another build.
        nUIPanelWidgetIDLast = 0;

        vPosUIPanelHotLast = Vector2.zero;

        if (null == newbieGuideCur)
        {
            objContainer.SetActive(false);

            return;
        }

        if(1 != newbieGuideCur.nStepType)
        {
            objContainer.SetActive(false);

            return;
        }

        // For non-forced steps the soft panel is hidden here and shown again at the end only if
        // the build gets that far.
        if (!newbieGuideCur.bForceFlag)
        {
            uiSubSoft.gameObject.SetActive(false);
        } 

        GameObject objUIPanel = CUIManager.singleton.GetUIPanelByID(newbieGuideCur.nStepData);

        if(null == objUIPanel)
        {
            objContainer.SetActive(false);

            return;
        }

        // The step's widget name goes through the manager, which may turn it into a different
        // path, before the lookup under the panel.
        Transform trsTarget = objUIPanel.transform.FindChild(CNewbieGuideManager.singleton.GetUIWidgetDynamicTarget(newbieGuideCur.strWidgetName));

        if (null == trsTarget)
        {
            objContainer.SetActive(false);

            return;
        }

        // The target's BoxCollider supplies both the hole's center offset and its size.
        BoxCollider clld = trsTarget.gameObject.GetComponent<BoxCollider>();

        if (null == clld)
        {
            objContainer.SetActive(false);

            return;
        }

        UIRoot uiRoot = UIRoot.list[0];

        if (null == uiRoot)
        {
            objContainer.SetActive(false);

            return;
        }

        if(null == UICamera.mainCamera)
        {
            objContainer.SetActive(false);

            return;
        }
       
        objContainer.SetActive(true);

        //记录标识ID
        CNewbieGuideManager.singleton.RecordUIPanelWidgetOBJID(trsTarget.gameObject.GetInstanceID());

        //计算热点坐标差异
        float fPosUIPanelHotX = 0.0f;

        float fPosUIPanelHotY = 0.0f;
        
        // Sums local offsets from the target up to the top of the hierarchy, giving a position in
        // unscaled UI units. Scale and rotation along the chain are not applied.
        Transform tempTrs = trsTarget.transform;

        while(true)
        {
            fPosUIPanelHotX += tempTrs.localPosition.x;

            fPosUIPanelHotY += tempTrs.localPosition.y;

            Transform trsParent = tempTrs.parent;

            if(null == trsParent)
            {
                break;
            }

            tempTrs = trsParent;
        }

        // Stores the Transform's instance ID, the same kind that the per-frame check compares. The
        // manager above receives the GameObject's ID instead.
        nUIPanelWidgetIDLast = trsTarget.GetInstanceID();

        vPosUIPanelHotLast.x = fPosUIPanelHotX;

        vPosUIPanelHotLast.y = fPosUIPanelHotY;

        //显示
        int nPosHotX = Mathf.RoundToInt(fPosUIPanelHotX + clld.center.x);

        // The hole center is the summed position plus the collider center, rounded to whole units,
        // and its size is the rounded collider size.
        int nPosHotY = Mathf.RoundToInt(fPosUIPanelHotY + clld.center.y);

        int nSizeHotX = Mathf.RoundToInt(clld.size.x);

        int nSizeHotY = Mathf.RoundToInt(clld.size.y );

        uiWidgetHot.transform.localPosition = new Vector3(nPosHotX, nPosHotY, 0.0f);

        uiWidgetHot.gameObject.SetActive(true);
        
        //镂空
        int nPosMaskXMin = nPosHotX - nSizeHotX / 2 ;

        // Half-sizes use integer division, so an odd size such as 101 gives 50 on each side and a
        // hole 100 wide.
        int nPosMaskYMin = nPosHotY - nSizeHotY / 2;

        int nPosMaskXMax = nPosHotX + nSizeHotX / 2 ;

        int nPosMaskYMax = nPosHotY + nSizeHotY / 2;

        // Screen size in UI units is the camera's pixels times the root's pixel size adjustment.
        // For example, 1920 pixels at 0.5 gives 960.
        int nMaskWidth = Mathf.RoundToInt(UICamera.mainCamera.pixelWidth * uiRoot.pixelSizeAdjustment);

        int nMaskHeight = Mathf.RoundToInt(UICamera.mainCamera.pixelHeight * uiRoot.pixelSizeAdjustment);

        // Adding half the screen size turns the center-origin hole bounds into distances from the
        // left and bottom edges. With width 1280, hole center 100 and size 200, the left strip's
        // right edge is 640 and the right strip's left edge is 840. The side strips span the full
        // height, while the bottom and top strips span only the hole's width.
        uiSpriteLeft.leftAnchor.absolute = 0;

        uiSpriteLeft.rightAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteLeft.bottomAnchor.absolute = 0;

        uiSpriteLeft.topAnchor.absolute = 0;

        uiSpriteRight.leftAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteRight.rightAnchor.absolute = 0;

        uiSpriteRight.bottomAnchor.absolute = 0;

        uiSpriteRight.topAnchor.absolute = 0;

        uiSpriteBottom.leftAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteBottom.rightAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteBottom.bottomAnchor.absolute = 0;

        uiSpriteBottom.topAnchor.absolute = nPosMaskYMin + nMaskHeight / 2;

        uiSpriteTop.leftAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteTop.rightAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteTop.bottomAnchor.absolute = nPosMaskYMax + nMaskHeight / 2;

        uiSpriteTop.topAnchor.absolute = 0;

        uiSpriteLeft.gameObject.SetActive(true);

        uiSpriteRight.gameObject.SetActive(true);

        uiSpriteBottom.gameObject.SetActive(true);

        uiSpriteTop.gameObject.SetActive(true);

        //不显示遮罩
        if (0 == newbieGuideCur.nMaskShow)
        {
            uiSpriteLeft.gameObject.SetActive(false);

            uiSpriteRight.gameObject.SetActive(false);

            uiSpriteBottom.gameObject.SetActive(false);

            uiSpriteTop.gameObject.SetActive(false);
        }

        //无对象时关闭
        if (!trsTarget.gameObject.activeInHierarchy)
        {
            objContainer.SetActive(false);
        }

        //显示软引导
        if (!newbieGuideCur.bForceFlag)
        {
            // Non-forced steps show no masks at all. The soft panel gets the target, the hole
            // widget and the rounded center, and it is hidden again if the target is inactive.
            objContainer.SetActive(false);
            
            uiSubSoft.gameObject.SetActive(true);

            uiSubSoft.UpdateNewbieGuideUIPanelBySoft(trsTarget,uiWidgetHot,nPosHotX,nPosHotY, newbieGuideCur);

            if (!trsTarget.gameObject.activeInHierarchy)
            {
                uiSubSoft.gameObject.SetActive(false);
            }
        }
        else
        {
            uiSubSoft.gameObject.SetActive(false);
        }
    }

    private void CheckNewbieGuideUIPanelHotPos()
    {        
        if (null == newbieGuideCur)
        {
            return;
        }

        if (1 != newbieGuideCur.nStepType)
        {
            return;
        }

        // Runs every frame for UI steps and only toggles visibility or raises the rebuild flag.
        // The geometry is left to UpdateNewbieGuideUIPanel.
        GameObject objUIPanel = CUIManager.singleton.GetUIPanelByID(newbieGuideCur.nStepData);

        if (null == objUIPanel)
        {
            // A forced step whose panel or target is missing hides the soft panel if it is
            // showing.
            if(newbieGuideCur.bForceFlag&&uiSubSoft.gameObject.activeSelf)
            {
                uiSubSoft.gameObject.SetActive(false);  
            }

            return;
        }

        Transform trsTarget = objUIPanel.transform.FindChild(CNewbieGuideManager.singleton.GetUIWidgetDynamicTarget(newbieGuideCur.strWidgetName));

        if (null == trsTarget)
        {
            if (newbieGuideCur.bForceFlag && uiSubSoft.gameObject.activeSelf)
            {
                uiSubSoft.gameObject.SetActive(false);  
            }
            return;
        }

        // A different widget now found under the same name is ignored until a rebuild comes from
        // elsewhere, such as a new show or a resize. A zero ID means there was no successful
        // build, so any target passes.
        if (0 != nUIPanelWidgetIDLast && nUIPanelWidgetIDLast != trsTarget.GetInstanceID())
        {
            return;
        }

        BoxCollider clld = trsTarget.gameObject.GetComponent<BoxCollider>();

        if(null == clld)
        {
            return;
        }
        
        //计算热点坐标差异
        float fPosUIPanelHotX = 0.0f;

        float fPosUIPanelHotY = 0.0f;

        Transform tempTrs = trsTarget.transform;

        while (true)
        {
            fPosUIPanelHotX += tempTrs.localPosition.x;

            fPosUIPanelHotY += tempTrs.localPosition.y;

            Transform trsParent = tempTrs.parent;

            if (null == trsParent)
            {
                break;
            }

            tempTrs = trsParent;
        }

		// Visibility follows the target's activeInHierarchy. Forced steps toggle the mask
		// container and soft steps toggle the soft panel.
		if (newbieGuideCur.bForceFlag)
        {
			if (!trsTarget.gameObject.activeInHierarchy)
            {
				if (objContainer.activeSelf)
                {
					objContainer.SetActive(false);
				}
			}
            else
            {
				if (!objContainer.activeSelf)
                {
					objContainer.SetActive(true);
				}
			}
		}
        else
        {
			if (!trsTarget.gameObject.activeInHierarchy)
            {
                if(uiSubSoft.gameObject.activeSelf)
                {
                    uiSubSoft.gameObject.SetActive(false);
                }
			}
            else
            {
				if (!uiSubSoft.gameObject.activeSelf)
                {
					uiSubSoft.gameObject.SetActive(true);
				}
			}
		}
        
        // Compares against the sums cached at the last build using Approximately, and any shift
        // raises the flag for LateUpdate.
        if (!Mathf.Approximately(vPosUIPanelHotLast.x, fPosUIPanelHotX) || !Mathf.Approximately(vPosUIPanelHotLast.y, fPosUIPanelHotY))
        {
            bWidgetHotPosAdjust = true;
        }
    }

    private void UpdateNewbieGuideSceneOBJ()
    {
        // Hides the container and clears the cache first, so every early return below leaves the
        // overlay hidden.
        objContainerSceneOBJ.gameObject.SetActive(false);

        vPosSceneOBJHotLast = Vector3.zero;

        objSceneOBJLast = null;

        vPosSceneOBJCameraLast = Vector3.zero;

        objSceneOBJCameraLast = null;
   
        if (null == newbieGuideCur)
        {
            return;
        }

        if (2 != newbieGuideCur.nStepType)
        {
            return;
        }

        // The target and its camera are found by name with GameObject.Find, which returns only
        // active objects.
        objSceneOBJLast = GameObject.Find(newbieGuideCur.strWidgetName);

        if (null == objSceneOBJLast)
        {
            return;
        }

        objSceneOBJCameraLast = GameObject.Find(newbieGuideCur.strWidgetCamera);

        if(null == objSceneOBJCameraLast)
        {
            return;
        }

        Camera cameraSceneOBJ = objSceneOBJCameraLast.camera;

        if (null == cameraSceneOBJ)
        {
            return;
        }
        
        BoxCollider clld = objSceneOBJLast.gameObject.GetComponent<BoxCollider>();

        if (null == clld)
        {
            return;
        }

        UIRoot uiRoot = UIRoot.list[0];

        if (null == uiRoot)
        {
            return;
        }

        if (null == UICamera.mainCamera)
        {
            return;
        }

        ClearPreWidget();

        objContainerSceneOBJ.SetActive(true);

        // Positions are cached only after every lookup succeeds. An early return after both
        // objects are found leaves them at zero, so the next check sees a difference and asks for
        // another attempt.
        vPosSceneOBJHotLast = objSceneOBJLast.transform.position;

        vPosSceneOBJCameraLast = objSceneOBJCameraLast.transform.position;

        // To build the box corners, the collider center is added to the object's world position.
        // Half the collider size, scaled by the object's localScale, is then added for the
        // right-top corner and subtracted for the left-bottom one.
        Vector3 vPosMiddle = objSceneOBJLast.transform.position;

        vPosMiddle += clld.center;

        Vector3 vPosRT = vPosMiddle;

        vPosRT.x += clld.size.x * objSceneOBJLast.transform.localScale.x / 2;

        vPosRT.y += clld.size.y * objSceneOBJLast.transform.localScale.y / 2;

        vPosRT.z += clld.size.z * objSceneOBJLast.transform.localScale.z / 2; ;

        Vector3 vPosLB = vPosMiddle;

        vPosLB.x -= clld.size.x * objSceneOBJLast.transform.localScale.x / 2;

        vPosLB.y -= clld.size.y * objSceneOBJLast.transform.localScale.y / 2;

        vPosLB.z -= clld.size.z * objSceneOBJLast.transform.localScale.z / 2; ;

        // Viewport points run from 0 to 1 across the camera's view, and their z depth is not used
        // below.
        Vector3 addPtViewMiddle = cameraSceneOBJ.WorldToViewportPoint(vPosMiddle);

        Vector3 addPtViewRT = cameraSceneOBJ.WorldToViewportPoint(vPosRT);

        Vector3 addPtViewLB = cameraSceneOBJ.WorldToViewportPoint(vPosLB);

        int nMaskWidth = Mathf.RoundToInt(UICamera.mainCamera.pixelWidth * uiRoot.pixelSizeAdjustment);

        int nMaskHeight = Mathf.RoundToInt(UICamera.mainCamera.pixelHeight * uiRoot.pixelSizeAdjustment);

        // Subtracting 0.5 and scaling by the screen size gives center-origin UI units. For
        // example, viewport x 0.75 at width 1280 gives 320.
        float fPosHotX = (addPtViewMiddle.x - 0.5f) * nMaskWidth;

        float fPosHotY = (addPtViewMiddle.y - 0.5f) * nMaskHeight;

        int nPosHotX = Mathf.RoundToInt(fPosHotX);

        int nPosHotY = Mathf.RoundToInt(fPosHotY);

        // Hole size is the projected corner span, taken as an absolute value and shrunk by
        // CORRECTION_FACTOR_HOT_3D. For example, a span of 0.1 at width 1280 gives 0.1 * 1280 *
        // 0.8 = 102.4, rounded to 102.
        int nHotWidth = Mathf.RoundToInt( Mathf.Abs(addPtViewRT.x - addPtViewLB.x) * nMaskWidth * CORRECTION_FACTOR_HOT_3D ); 

        int nHotHeight = Mathf.RoundToInt(Mathf.Abs(addPtViewRT.y - addPtViewLB.y) * nMaskHeight * CORRECTION_FACTOR_HOT_3D);
        
        uiWidgetHotSceneOBJ.transform.localPosition = new Vector3(nPosHotX, nPosHotY, 0.0f);

        uiWidgetHotSceneOBJ.gameObject.SetActive(true);

        // Same strip layout and half-screen shift as the UI case, applied to the projected hole.
        int nPosMaskXMin = nPosHotX - nHotWidth / 2 ;

        int nPosMaskYMin = nPosHotY - nHotHeight / 2;

        int nPosMaskXMax = nPosHotX + nHotWidth / 2 ;

        int nPosMaskYMax = nPosHotY + nHotHeight / 2 ;

        uiSpriteLeftSceneOBJ.leftAnchor.absolute = 0;

        uiSpriteLeftSceneOBJ.rightAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteLeftSceneOBJ.bottomAnchor.absolute = 0;

        uiSpriteLeftSceneOBJ.topAnchor.absolute = 0;

        uiSpriteRightSceneOBJ.leftAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteRightSceneOBJ.rightAnchor.absolute = 0;

        uiSpriteRightSceneOBJ.bottomAnchor.absolute = 0;

        uiSpriteRightSceneOBJ.topAnchor.absolute = 0;

        uiSpriteBottomSceneOBJ.leftAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteBottomSceneOBJ.rightAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteBottomSceneOBJ.bottomAnchor.absolute = 0;

        uiSpriteBottomSceneOBJ.topAnchor.absolute = nPosMaskYMin + nMaskHeight / 2;

        uiSpriteTopSceneOBJ.leftAnchor.absolute = nPosMaskXMin + nMaskWidth / 2;

        uiSpriteTopSceneOBJ.rightAnchor.absolute = nPosMaskXMax + nMaskWidth / 2;

        uiSpriteTopSceneOBJ.bottomAnchor.absolute = nPosMaskYMax + nMaskHeight / 2;

        uiSpriteTopSceneOBJ.topAnchor.absolute = 0;

        uiSpriteLeftSceneOBJ.gameObject.SetActive(true);

        uiSpriteRightSceneOBJ.gameObject.SetActive(true);

        uiSpriteBottomSceneOBJ.gameObject.SetActive(true);

        uiSpriteTopSceneOBJ.gameObject.SetActive(true);

        // The strips stay active unless nMaskShow is 0.
        if (0 == newbieGuideCur.nMaskShow)
        {
            uiSpriteLeftSceneOBJ.gameObject.SetActive(false);

            uiSpriteRightSceneOBJ.gameObject.SetActive(false);

            uiSpriteBottomSceneOBJ.gameObject.SetActive(false);

            uiSpriteTopSceneOBJ.gameObject.SetActive(false);
        }
    }

    private void CheckNewbieGuideSceneOBJHotPos()
    {
        if (null == newbieGuideCur)
        {
            return;
        }

        if (2 != newbieGuideCur.nStepType)
        {
            return;
        }

        if (null == objSceneOBJLast)
        {
            return;
        }

        if (null == objSceneOBJCameraLast)
        {
            return;
        }

        // Movement of the object or its camera by more than 0.0001 world units raises the flag.
        // Rotation, scale or field-of-view changes are not detected here.
        if (Vector3.Distance(vPosSceneOBJHotLast, objSceneOBJLast.transform.position) > 0.0001f ||
            Vector3.Distance(vPosSceneOBJCameraLast, objSceneOBJCameraLast.transform.position) > 0.0001f)
        {
            bWidgetHotPosAdjust = true;
        }
    }

    #region button click
    //退出新手引导
    private void OnBtnExitNewGuideClick()
    {
        //清除新手引导相关的数据
        CNewbieGuideManager.singleton.ExitNewGuide();
    }
    #endregion
}
