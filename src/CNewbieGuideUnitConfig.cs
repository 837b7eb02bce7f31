/*
 * Holds one guide-step row read from a table: scene, open and complete conditions with their data,
 * reward ID, step settings, widget names, display switches, begin and end coordinates, durations,
 * rotation and a sound effect name. Init fills every field from 30 consecutive columns through one
 * advancing counter, so field order must match column order. Two integer columns become booleans,
 * and the widget names and sound effect keep their raw text. Before Init runs, the force flag
 * defaults to true and the step to 1.
 */
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CNewbieGuideUnitConfig
{
	private int m_nVersion;
	public int nVersion
    {
        get { return m_nVersion; }
    }
	
	private int m_nID;
	public int nID
    {
        get { return m_nID; }
    }
	
	private int m_nScene;
	public int nScene
    {
        get { return m_nScene; }
    }
	
	private int m_nOpenCondition;
	public int nOpenCondition
    {
        get { return m_nOpenCondition; }
    }
	
	private int m_nOpenConditionData;
	public int nOpenConditionData
    {
        get { return m_nOpenConditionData; }
    }
	
	private int m_nCompleteCondition;
	public int nCompleteCondition
    {
        get { return m_nCompleteCondition; }
    }
	
	private int m_nCompleteData1;
	public int nCompleteData1
    {
        get { return m_nCompleteData1; }
    }
	
	private int m_nCompleteData2;
	public int nCompleteData2
    {
        get { return m_nCompleteData2; }
    }
	
	private int m_nCompleteData3;
	public int nCompleteData3
    {
        get { return m_nCompleteData3; }
    }

    private int m_nCompleteData4;
    public int nCompleteData4
    {
        get { return m_nCompleteData4; }
    }

    private int m_nCompleteData5;
    public int nCompleteData5
    {
        get { return m_nCompleteData5; }
    }

	private int m_nCompleteAwardID;
	public int nCompleteAwardID
    {
        get { return m_nCompleteAwardID; }
    }
	
	/// <summary>
	/// Stays true until Init overwrites it with the value derived from column 12.
	/// </summary>
	private bool m_bForceFlag =  true;
	public bool bForceFlag
    {
        get { return m_bForceFlag; }
    }
	
	/// <summary>
	/// Stays 1 until Init runs. 1 is the step value GetFirstNewbieGuide looks for, so a unit added
	/// before Init can still be returned as the first step. Init replaces it with column 13.
	/// </summary>
	private int m_nStep = 1;
	public int nStep
    {
        get { return m_nStep; }
    }
	
	private bool m_bKeyStepFlag = false;
	public bool bKeyStepFlag
    {
        get { return m_bKeyStepFlag; }
    }
	
	private int m_nStepType;
	public int nStepType
    {
        get { return m_nStepType; }
    }
	
	private int m_nStepData;
	public int nStepData
    {
        get { return m_nStepData; }
    }
	
	private string m_strWidgetName = string.Empty;
	public string strWidgetName
    {
        get { return m_strWidgetName; }
    }
	
	private string m_strWidgetCamera = string.Empty;
	public string strWidgetCamera
    {
        get { return m_strWidgetCamera; }
    }
	
	private int m_nAllowExit;
	public int nAllowExit
    {
        get { return m_nAllowExit; }
    }
	
	private int m_nMaskShow;
	public int nMaskShow
    {
        get { return m_nMaskShow; }
    }
	
	private int m_nGuideShow;
	public int nGuideShow
    {
        get { return m_nGuideShow; }
    }
	
	private int m_nGuideBeginX;
    public int nGuideBeginX
    {
        get { return m_nGuideBeginX; }
    }

	private int m_nGuideBeginY;
    public int nGuideBeginY
    {
        get { return m_nGuideBeginY; }
    }

	private int m_nGuideEndX;
    public int nGuideEndX
    {
        get { return m_nGuideEndX; }
    }

	private int m_nGuideEndY;
    public int nGuideEndY
    {
        get { return m_nGuideEndY; }
    }

	private int m_nGuideDuration;
    public int nGuideDuration
    {
        get { return m_nGuideDuration; }
    }

	private int m_nGuideMoveDuration;
    public int nGuideMoveDuration
    {
        get { return m_nGuideMoveDuration; }
    }

	private int m_nGuideRotate;
    public int nGuideRotate
    {
        get { return m_nGuideRotate; }
    }
	
	private string m_strSoundEffect = string.Empty;
	public string strSoundEffect
    {
        get { return m_strSoundEffect; }
    }
	
	//初始化成员
	public void Init(CSVFileHelper.stTrunkData td)
	{
		// Column indices follow the order of the assignments below: nVersion is column 0, nID
		// column 1, nCompleteAwardID column 11, and strSoundEffect column 29.
		int cnt = 0;
		
		m_nVersion = td.GetValueI(cnt++);
		m_nID = td.GetValueI(cnt++);
		m_nScene = td.GetValueI(cnt++);
		m_nOpenCondition = td.GetValueI(cnt++);
		m_nOpenConditionData = td.GetValueI(cnt++);
		m_nCompleteCondition = td.GetValueI(cnt++);
		m_nCompleteData1 = td.GetValueI(cnt++);
		m_nCompleteData2 = td.GetValueI(cnt++);
		m_nCompleteData3 = td.GetValueI(cnt++);
		m_nCompleteData4 = td.GetValueI(cnt++);
		m_nCompleteData5 = td.GetValueI(cnt++);
		m_nCompleteAwardID = td.GetValueI(cnt++);
		// Any nonzero value gives true, so 0 gives false while 1 and 2 both give true; the
		// key-step flag two lines below uses the same rule with column 14.
		m_bForceFlag = td.GetValueI(cnt++) == 0 ? false : true;
		m_nStep = td.GetValueI(cnt++);
		m_bKeyStepFlag = td.GetValueI(cnt++) == 0 ? false : true;
		m_nStepType = td.GetValueI(cnt++);
		m_nStepData = td.GetValueI(cnt++);
		// Columns 17 and 18 are read as raw strings, not integers.
		m_strWidgetName = td.GetValue(cnt++);
		m_strWidgetCamera = td.GetValue(cnt++);
		m_nAllowExit = td.GetValueI(cnt++);
		m_nMaskShow = td.GetValueI(cnt++);
		m_nGuideShow = td.GetValueI(cnt++);
		// Columns 22 to 25 give the begin X, begin Y, end X and end Y values in that order,
		// followed by the two durations and rotation in columns 26 to 28.
		m_nGuideBeginX = td.GetValueI(cnt++);
		m_nGuideBeginY = td.GetValueI(cnt++);
		m_nGuideEndX = td.GetValueI(cnt++);
		m_nGuideEndY = td.GetValueI(cnt++);
		m_nGuideDuration = td.GetValueI(cnt++);
		m_nGuideMoveDuration = td.GetValueI(cnt++);
		m_nGuideRotate = td.GetValueI(cnt++);
		m_strSoundEffect = td.GetValue(cnt++);
	}
};
