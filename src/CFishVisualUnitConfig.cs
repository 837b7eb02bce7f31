/*
 * Holds the fish display settings from one table row and exposes each column as a read-only
 * property. Init is the only writer. It moves a single column counter forward from column 0, so
 * the order of its assignments decides which column feeds each property. Every value is read as an
 * integer except strQiPao and strBetNotify, which keep the raw cell text. One column between
 * nSlowDownScale and nMinBet is skipped and never stored.
 */
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CFishVisualUnitConfig
{
	private int m_nID;
	public int nID
    {
        get { return m_nID; }
    }

	private int m_nModelID;
    public int nModelID
    {
        get { return m_nModelID; }
    }

    private int m_nTextureID;
    public int nTextureID
    {
        get { return m_nTextureID; }
    }

    private int m_nWidth;
    public int nWidth
    {
        get { return m_nWidth; }
    }

    private int m_nHigh;
    public int nHigh
    {
        get { return m_nHigh; }
    }

    private int m_nLength;
    public int nLength
    {
        get { return m_nLength; }
    }

    private int m_nColliderWidth;
    public int nColliderWidth
    {
        get { return m_nColliderWidth; }
    }

    private int m_nColliderHigh;
    public int nColliderHigh
    {
        get { return m_nColliderHigh; }
    }

    private int m_nColliderLength;
    public int nColliderLength
    {
        get { return m_nColliderLength; }
    }

    private int m_nDeadTime;
    public int nDeadTime
    {
        get { return m_nDeadTime; }
    }

    private int m_nDepth;
    public int nDepth
    {
        get { return m_nDepth; }
    }

    private int m_nScale;
    public int nScale
    {
        get { return m_nScale; }
    }

    private int m_nGoldNum;
    public int nGoldNum
    {
        get { return m_nGoldNum; }
    }

    private int m_nSiteEffect;
    public int nSiteEffect
    {
        get { return m_nSiteEffect; }
    }

    private int m_nSiteEffectScale;
    public int nSiteEffectScale
    {
        get { return m_nSiteEffectScale; }
    }

    private int m_nSiteEffectDiffX;
    public int nSiteEffectDiffX
    {
        get { return m_nSiteEffectDiffX; }
    }

    private int m_nSiteEffectDiffY;
    public int nSiteEffectDiffY
    {
        get { return m_nSiteEffectDiffY; }
    }

    private int m_nSiteEffectDiffZ;
    public int nSiteEffectDiffZ
    {
        get { return m_nSiteEffectDiffZ; }
    }

    private int m_nBodyEffectVisual;
    public int nBodyEffectVisual
    {
        get { return m_nBodyEffectVisual; }
    }

    private int m_nQuality;
    public int nQuality
    {
        get { return m_nQuality; }
    }

    private int m_nShadow;
    public int nShadow
    {
        get { return m_nShadow; }
    }

    private int m_nEffectQuality;
    public int nEffectQuality
    {
        get { return m_nEffectQuality; }
    }

    private int m_nColorLightParam;
    public int nColorLightParam
    {
        get { return m_nColorLightParam; }
    }

    private int m_nShake;
    public int nShake
    {
        get { return m_nShake; }
    }

    private int m_nYWDJFlag;
    public int nYWDJFlag
    {
        get { return m_nYWDJFlag; }
    }

    /// <summary>
    /// Starts as the empty string, so the property is non-null before Init runs; Init replaces it
    /// with whatever GetValue returns for column 25.
    /// </summary>
    private string m_strQiPao = string.Empty;
    public string strQiPao
    {
        get { return m_strQiPao; }
    }

    private int m_nQiPaoDiffX;
    public int nQiPaoDiffX
    {
        get { return m_nQiPaoDiffX; }
    }

    private int m_nQiPaoDiffZ;
    public int nQiPaoDiffZ
    {
        get { return m_nQiPaoDiffZ; }
    }

    /// <summary>
    /// These backing fields use a different naming style but are filled the same way by Init, from
    /// columns 28, 29 and 30.
    /// </summary>
    private int m_boss_tag;
    public int nBossTag
    {
        get { return m_boss_tag; }
    }

    private int m_dead_voice;
    public int nDeadVoice
    {
        get { return m_dead_voice; }
    }

    private int m_slowDownScale;
    public int nSlowDownScale
    {
        get { return m_slowDownScale; }
    }

    private int m_nMinBet;
    public int nMinBet
    {
        get { return m_nMinBet; }
    }

    /// <summary>
    /// Starts as the empty string like strQiPao; Init fills it with the raw text of column 33, the
    /// last column this class reads.
    /// </summary>
    private string m_strBetNotify = string.Empty;
    public string strBetNotify
    {
        get { return m_strBetNotify; }
    }

	/// <summary>
	/// cnt is the shared column cursor. Each cnt++ passes the current index and then advances, so
	/// nID comes from column 0, nModelID from column 1, and so on. Adding, removing or reordering
	/// one read shifts every later field onto the wrong column.
	/// </summary>
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int cnt = 0;
		
        m_nID = td.GetValueI(cnt++);
        m_nModelID = td.GetValueI(cnt++);
        m_nTextureID = td.GetValueI(cnt++);
        m_nWidth = td.GetValueI(cnt++);
        m_nHigh = td.GetValueI(cnt++);
        m_nLength = td.GetValueI(cnt++);
        m_nColliderWidth = td.GetValueI(cnt++);
        m_nColliderHigh = td.GetValueI(cnt++);
        m_nColliderLength = td.GetValueI(cnt++);
        m_nDeadTime = td.GetValueI(cnt++);
        m_nDepth = td.GetValueI(cnt++);
        m_nScale = td.GetValueI(cnt++);
        m_nGoldNum = td.GetValueI(cnt++);
        m_nSiteEffect = td.GetValueI(cnt++);
        m_nSiteEffectScale = td.GetValueI(cnt++);
        m_nSiteEffectDiffX = td.GetValueI(cnt++);
        m_nSiteEffectDiffY = td.GetValueI(cnt++);
        m_nSiteEffectDiffZ = td.GetValueI(cnt++);
        m_nBodyEffectVisual = td.GetValueI(cnt++);
        m_nQuality = td.GetValueI(cnt++);
        m_nShadow = td.GetValueI(cnt++);
        m_nEffectQuality = td.GetValueI(cnt++);
        m_nColorLightParam = td.GetValueI(cnt++);
        m_nShake = td.GetValueI(cnt++);
        m_nYWDJFlag = td.GetValueI(cnt++);
        // Read through GetValue rather than GetValueI, so this column keeps its text instead of
        // being turned into a number.
        m_strQiPao = td.GetValue(cnt++);
        m_nQiPaoDiffX = td.GetValueI(cnt++);
        m_nQiPaoDiffZ = td.GetValueI(cnt++);
        m_boss_tag = td.GetValueI(cnt++);
        m_dead_voice = td.GetValueI(cnt++);
        m_slowDownScale = td.GetValueI(cnt++);

        // After nSlowDownScale is read from column 30, cnt is 31. This extra increment leaves
        // column 31 unread, so nMinBet comes from column 32 and strBetNotify from column 33.
        // Without it, both fields would move one column to the left.
        ++cnt;

        m_nMinBet = td.GetValueI(cnt++);
        m_strBetNotify = td.GetValue(cnt++);
    }
}
