/*
 * Parses UTF-8 CSV text into rows of string cells and serves them by row and column. open splits
 * the buffer into lines and rejoins lines that break inside a quoted field. It then cuts each row
 * at commas, regroups commas that fall inside quotes, and unquotes each cell through
 * GetHandleData. Rows go into a shared dictionary keyed 0, 1, 2… in read order, and each row
 * returns its cells as text, int or long.
 */
using System;
using System.Collections.Generic;

public class CSVFileHelper
{
	/// <summary>
	/// One parsed row; listData holds its cells in column order.
	/// </summary>
	public class stTrunkData
	{
		public List<string> listData;
		public stTrunkData()
		{
			listData = new List<string>();
		}
		/// <summary>
		/// An index at or past the cell count gives an empty string; a cell that exists is passed
		/// through CConfigUtilities.LocalizeConfigStr before it is returned.
		/// </summary>
		public string GetValue(int nIndex)
		{
			if(nIndex < listData.Count)
				return CConfigUtilities.LocalizeConfigStr(listData[nIndex]);
            return String.Empty;
		}
		/// <summary>
		/// An empty or missing cell gives 0; other text goes to Convert.ToInt32, which throws on
		/// non-numeric text. GetValueL does the same for long.
		/// </summary>
		public int GetValueI(int nIndex)
		{
            string strData = GetValue(nIndex);
            if (!String.IsNullOrEmpty(strData))
                return System.Convert.ToInt32(strData);
			return 0;
		}
		public long GetValueL(int nIndex)
		{
            string strData = GetValue(nIndex);
            if (!String.IsNullOrEmpty(strData))
                return System.Convert.ToInt64(strData);
			return 0;
		}
	}

	//原始数据
	private Dictionary<int, stTrunkData> m_mapInfo;

	public CSVFileHelper()
	{
        m_mapInfo = new Dictionary<int, stTrunkData>();
	}

	public Dictionary<int, stTrunkData> mapData
	{
		get
		{
			return m_mapInfo;
		}
	}

	public int rowAmount
	{
		get
		{
			return m_mapInfo.Count;
		}
	}
	
	/// <summary>
	/// Returns false on a null buffer or when a row ends with a quoted field still open; rows
	/// stored before that stay in the map. Keys continue from the current count, so a second call
	/// appends rows.
	/// </summary>
	public  bool open(byte[] buf)
	{
		if (buf == null)
		{
			return false;
		}

        string readData = System.Text.Encoding.UTF8.GetString(buf);
        string[] dataLines = readData.Split(new char[] { '\n' });

        string dataLine = string.Empty;
        // Starts at 1, so the first line, the header, is never stored.
        for (int i = 1; i < dataLines.Length; i++)
        {
            string strdataLine = dataLines[i];    
            if (strdataLine == null)
                break;
            if (strdataLine.Length <= 0)
                continue;

            if (dataLine == string.Empty)
                dataLine = strdataLine;
            else
                dataLine = dataLine + "\n" + strdataLine;

            // An odd total of quotes means the newline fell inside a quoted field, so the next
            // line is appended before the row is cut.
            if (IfOddQuota(dataLine))
                continue;

            if (dataLine.Length > 0 && dataLine[dataLine.Length - 1] == '\r')
                dataLine = dataLine.TrimEnd(new char[] { '\r' });
            if (dataLine.Length == 0)
                continue;

            int nBeginIdx = 0;
            int nLen = dataLine.Length;
            stTrunkData stTrunkData = new stTrunkData();
            bool IfInQuota = false;
            string strCells = string.Empty;
            for (int j = 0; j < nLen; j++)
            {
                // A cell ends before each comma or at the last character, so a trailing comma adds
                // no empty final cell.
                if (dataLine[j] == ',' || j + 1 == nLen)
                {
                    int nEndIdx = 0;
                    if (dataLine[j] == ',')
                        nEndIdx = j - 1;
                    else
                        nEndIdx = j;
                    string dataCell = dataLine.Substring(nBeginIdx, nEndIdx - nBeginIdx + 1);    
                    nBeginIdx = j + 1;
                    if (IfInQuota)
                    {
                        strCells = strCells + "," + dataCell;
                        if (IfOddEndQuota(dataCell))
                        {
                            stTrunkData.listData.Add(GetHandleData(strCells));
                            IfInQuota = false;
                        }
                    }
                    else
                    {
                        // A cell opening with an odd run of quotes is whole only if it also closes
                        // with one and its total quote count is even. Otherwise the following
                        // cells are joined back with commas until one ends with an odd run. For
                        // example, in 1,"a,b",x the pieces "a and b" rejoin as "a,b", which is
                        // stored as a,b.
                        if (IfOddStartQuota(dataCell))
                        {
                            if (IfOddEndQuota(dataCell) && dataCell.Length > 2 && IfOddQuota(dataCell) == false)
                                stTrunkData.listData.Add(GetHandleData(dataCell));
                            else
                            {
                                IfInQuota = true;
                                strCells = dataCell;
                            }
                        }
                        else
                            stTrunkData.listData.Add(GetHandleData(dataCell));
                    }
                }
            }
            if (IfInQuota)
            {
                return false;
            }
            m_mapInfo.Add(m_mapInfo.Count, stTrunkData);
            dataLine = string.Empty;
        }
        return true;
	}

    /// <summary>
    /// Gives the raw stored cell without the localizing step that GetValue applies. A missing row,
    /// or a column outside 0..count-1, returns false and leaves refData unchanged.
    /// </summary>
    public bool getDataByRowIndexAndColIndex(int nRowIndex, int nColIndex, ref string refData)
    {
        stTrunkData stData;
        bool bRet = mapData.TryGetValue(nRowIndex, out stData);
        if (bRet == false)
            return false;
        if (nColIndex >= stData.listData.Count || nColIndex < 0)
            return false;
        for (int i = 0; i < stData.listData.Count; i++)
        {
            if (i == nColIndex)
            {
                refData = stData.listData[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the whole string holds an odd number of double quotes.
    /// </summary>
    private bool IfOddQuota(string dataLine)
    {
        int nOddQuota = 0;
        for (int i = 0; i < dataLine.Length; i++)
        {
            if (dataLine[i] == '\"')
                nOddQuota++;
        }
        if (nOddQuota %2 == 1)
            return true;
        return false;
    }

    /// <summary>
    /// Counts only the unbroken run of quotes at the end. For example, x""" has three and returns
    /// true, while x"" is an escaped quote and returns false. IfOddStartQuota does the same from
    /// the front.
    /// </summary>
    private bool IfOddEndQuota(string dataCell)
    {
        int nOddQuota = 0;
        for (int i = dataCell.Length - 1; i >= 0; i--)
        {
            if (dataCell[i] == '\"')
                nOddQuota++;
            else
                break;
        }
        if (nOddQuota % 2 == 1)
            return true;
        return false;
    }

    private bool IfOddStartQuota(string dataCell)
    {
        int nOddQuota = 0;
        for (int i = 0; i < dataCell.Length; i++)
        {
            if (dataCell[i] == '\"')
                nOddQuota++;
            else
                break;
        }
        if (nOddQuota % 2 == 1)
            return true;
        return false;
    }

    /// <summary>
    /// A cell that opens and closes with odd quote runs loses its outer quotes, and each doubled
    /// quote becomes one, so "say ""hi""" becomes say "hi". An odd opening run without an odd
    /// closing run gives an empty string.
    /// </summary>
    private string GetHandleData(string fileCellData)
    {
        if (fileCellData == string.Empty)
            return string.Empty;
        if (IfOddStartQuota(fileCellData))
        {
            if (IfOddEndQuota(fileCellData))
                return fileCellData.Substring(1, fileCellData.Length - 2).Replace("\"\"", "\"");
            return string.Empty;
        }
        else
        {
            if (fileCellData.Length > 2 && fileCellData[0] == '\"')
                fileCellData = fileCellData.Substring(1, fileCellData.Length - 2).Replace("\"\"", "\"");
        }
        return fileCellData;
    }
}
