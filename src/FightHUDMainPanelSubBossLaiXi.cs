/*
 * Shows a boss-arrival banner for three seconds when the fight data reports a new fish whose
 * visual config has a boss tag. Awake resolves both banner variants, hides the panel and listens
 * for strFightDataCreateFish. ShowUI picks the variant by the fish's gold number and schedules
 * HideUI. HideUI closes the panel and signals the top mask to hide.
 */
using UnityEngine;

/// <summary>
/// Boss来袭表现
/// </summary>
public class FightHUDMainPanelSubBossLaiXi : MonoBehaviour {

    #region 外部变量

    #endregion

    #region 内部变量

    const float SHOW_TIME = 3f;                          //表现时间

    GameObject m_goUIEffectGodNum;                       //有高额金币的表现
    GameObject m_goFxBoss;                               //特效
    UITexture m_textureBoss;                             //Boss图片
    UILabel m_labelBet;                                  //倍数

    GameObject m_goUIEffectNoGodNum;                     //没有高额金币
    UITexture m_textureBoss2;                            //Boss图片

    #endregion

    #region 初始化

    void Awake() {
        CreateUI();

        EventDispatcher.GameWorld.Regist("strFightDataCreateFish", this.OnFightDataCreateFish);
    }

    void OnDestroy()
    {
        // Cancelling the pending HideUI and unregistering keep a destroyed panel from being called
        // later by the timer or the dispatcher.
        CancelInvoke("HideUI");
        EventDispatcher.GameWorld.UnRegist("strFightDataCreateFish", this.OnFightDataCreateFish);
    }

    /// <summary>
    /// 创建UI
    /// </summary>
    private void CreateUI() {
        Utils.AttachGameObjectByPath(ref m_goUIEffectGodNum, transform, "UIEffectGodNum");
        Utils.AttachGameObjectByPath(ref m_goFxBoss, m_goUIEffectGodNum.transform, "UI_YuChuXian");
        Utils.AttachComponentByPath(ref m_textureBoss, m_goUIEffectGodNum.transform, "UI_YuChuXian/Effect/UI_YuChuXian/Yu/TextureBoss");
        Utils.AttachComponentByPath(ref m_labelBet, m_goUIEffectGodNum.transform, "UI_YuChuXian/Effect/UI_YuChuXian/BeiShu/LabelBet");

        Utils.AttachGameObjectByPath(ref m_goUIEffectNoGodNum, transform, "UIEffectNoGodNum");
        Utils.AttachComponentByPath(ref m_textureBoss2, m_goUIEffectNoGodNum.transform, "UI_YuChuXian/Effect/UI_YuChuXian/Yu/TextureBoss");

        Utils.SetActiveSafety(gameObject, false);
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 显示UI
    /// </summary>
    private void ShowUI(CFishVisualUnitConfig fishVisual)
    { 
        if(fishVisual == null)
        {
            return;
        }

        // A positive gold number shows the variant with the multiplier label, and zero shows the
        // plain one. A negative number leaves both hidden.
        Utils.SetActiveSafety(m_goUIEffectGodNum, fishVisual.nGoldNum > 0);
        Utils.SetActiveSafety(m_goUIEffectNoGodNum, fishVisual.nGoldNum == 0);

        if (fishVisual.nGoldNum > 0)
        {
            CResManager.singleton.LoadBossLaiXiUIRes(m_textureBoss, fishVisual.nID);
            m_labelBet.text = fishVisual.nGoldNum.ToString();
        }
        else
        {
            CResManager.singleton.LoadBossLaiXiUIRes(m_textureBoss2, fishVisual.nID);
        }

        // Toggling the panel off and on restarts its enable-driven effects when a banner is
        // already showing.
        Utils.SetActiveSafety(gameObject, false);
        Utils.SetActiveSafety(gameObject, true);
        // Invoke takes its delay in seconds, so SHOW_TIME is three seconds.
        Invoke("HideUI", SHOW_TIME);
    }

    private void HideUI()
    {
        Utils.SetActiveSafety(gameObject, false);

        EventDispatcher.GameWorld.DispatchEvent("fight_hud_hide_top_mask");
    }

    #endregion

    #region 事件响应

    private object OnFightDataCreateFish(params object[] objs)
    {
        int nFishCfgID = EventDispatcher.GetParamValue<int>(EventParamType.FishID, objs);

        CFishVisualUnitConfig fishVisual = CConfig.FishVisual.GetData(nFishCfgID);
        // Ids with no visual config and fish without a boss tag are ignored.
        if (fishVisual != null && fishVisual.nBossTag != 0)
        {
            ShowUI(fishVisual);
        }
        return null;
    }

    #endregion
}
