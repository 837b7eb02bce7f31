/*
 * Holds one reward row: an ID in column 0, then four item ID and amount pairs kept in two parallel
 * four-slot arrays.
 */
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CNewbieGuideRewardUnitConfig
{
    private int m_nID;
	public int nID
    {
        get { return m_nID; }
    }

    private int[] m_arrItemID = new int[4];
    public int[] arrItemID
    {
        get { return m_arrItemID; }
    }

    private int[] m_arrItemAmount = new int[4];
    public int[] arrItemAmount
    {
        get { return m_arrItemAmount; }
    }
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
        int cnt = 0;

        m_nID = td.GetValueI(cnt++);

        // Columns alternate between item ID and amount, so pair i uses columns 1+2i and 2+2i; for
        // i = 3 that is columns 7 and 8.
        for (int i = 0; i < 4; i++)
        {
            m_arrItemID[i] = td.GetValueI(cnt++);
            m_arrItemAmount[i] = td.GetValueI(cnt++);
        }
    }
}
