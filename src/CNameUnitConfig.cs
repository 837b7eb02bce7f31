/*
 * Holds one name-table row: a numeric ID and a type from the first two columns, then the display
 * text from the third.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CNameUnitConfig
{
    private int m_nID;// 姓名编号
	public int nID
    {
        get { return m_nID; }
    }

    private int m_nType;// 字符类型
    public int nType
    {
        get { return m_nType; }
    }

    private string m_strWord;// 显示的文字
    public string strWord
    {
        get { return m_strWord; }
    }
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int cnt = 0;
		
        // Convert.ToInt32 parses the raw text, so a null cell gives 0 and non-numeric text throws
        // a FormatException.
        m_nID = Convert.ToInt32(td.GetValue(cnt++));// total id
        m_nType = Convert.ToInt32(td.GetValue(cnt++));

        m_strWord = td.GetValue(cnt++);
    }
}
