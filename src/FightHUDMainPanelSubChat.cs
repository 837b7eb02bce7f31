/*
 * Shows a chat bubble holding either text or an emoticon, and hides itself once the CTimer started
 * by SetContent or SetEmoticon runs out. The text bubble's background grows from its prefab size
 * by the label's measured width and by any label height above 28.
 */
using UnityEngine;

/// <summary>
/// 框
/// </summary>
public class FightHUDMainPanelSubChat : MonoBehaviour {

    #region 外部变量

    /// <summary>
    /// This duration is passed to CTimer.Startup each time a bubble is shown. It is static, so all
    /// instances share it.
    /// </summary>
    private static int m_nTotalTime = 5;

    #endregion

    #region 内部变量

    GameObject m_goContent;             //文字内容节点
    UISprite m_sprContentBg;            //内容背景
    UILabel m_txtContent;               //内容文字

    GameObject m_goEmoticon;            //表情节点
    UITexture m_icon;                   //表情对象

    int nInitContentBGHeight;           //内容背景初始高度
    int nInitContentBGWidth;            //内容背景初始宽度
    int nBaseContentHeight = 28;        //文字内容底纹基础值

	CTimer m_time = new CTimer();
    #endregion

    #region 初始化

    void Awake() {
        CreateUI();
    }

    /// <summary>
    /// 创建UI
    /// </summary>
    private void CreateUI() {
        Utils.AttachGameObjectByPath(ref m_goContent, transform, "Content");
        Utils.AttachComponentByPath(ref m_sprContentBg, m_goContent.transform, "Bg");
        Utils.AttachComponentByPath(ref m_txtContent, m_goContent.transform, "Label");
        // The prefab size is kept as the base for every resize, so sizes do not build up across
        // messages.
        nInitContentBGHeight = m_sprContentBg.height;
        nInitContentBGWidth = m_sprContentBg.width;

        Utils.AttachGameObjectByPath(ref m_goEmoticon, transform, "Emoticon");
        Utils.AttachComponentByPath(ref m_icon, m_goEmoticon.transform, "Icon");
    }

    #endregion

	void Update()
	{
		if(m_time.TimeOver())
		{
			Utils.SetActiveSafety(gameObject,false);
		}
	}

    #region 功能函数

    /// <summary>
    /// 获得内容增加的高度
    /// </summary>
    private int GetBGHeightDiff() {
        // A label height of 56 returns 28. A label at or below 28 adds nothing.
        if (m_txtContent.height > nBaseContentHeight) {
            return m_txtContent.height - nBaseContentHeight;
        }
        return 0;
    }

    /// <summary>
    /// 设置内容对话框
    /// </summary>
    public void SetContent(string strContent) {
        Utils.SetActiveSafety(m_goContent, true);
        Utils.SetActiveSafety(m_goEmoticon, false);

        // The text is set before measuring because GetBGHeightDiff reads the label's resulting
        // height.
        m_txtContent.text = strContent;
        int nHeight = nInitContentBGHeight + GetBGHeightDiff();
        int nWidth = nInitContentBGWidth + (int)Utils.GetLabelSize(m_txtContent, strContent).x;

        m_sprContentBg.SetDimensions(nWidth, nHeight);

		m_time.Startup(m_nTotalTime);
    }

    /// <summary>
    /// 设置表情对话框
    /// </summary>
    public void SetEmoticon(int nEmoticonID) {
        Utils.SetActiveSafety(m_goContent, false);
        Utils.SetActiveSafety(m_goEmoticon, true);

        CResManager.singleton.LoadEmoticonUIRes(m_icon, nEmoticonID);

		m_time.Startup(m_nTotalTime);
    }

    #endregion
}
