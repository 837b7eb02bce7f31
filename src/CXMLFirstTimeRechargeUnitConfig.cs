using System;
using System.Security;

/*
 * Each CXMLFirstTimeRechargeUnitConfig defines a reward unit
 */
public class CXMLFirstTimeRechargeUnitConfig
{
	// Reward 
	private int rewandId;
	private int itemid;
	private int num;

    // Returns reward id
    public int ID
    {
        get { return rewandId; }
    }

    public int ItemID
    {
        //! fetch the item ID of the rewarded item
        get { return itemid; }
    }
    public int Num
    {
        //! fetch the number of units of the rewarded item
        get { return num; }
    }

    /// <summary>
    /// A null data element throws; an absent attribute reads as zero, but an empty one throws.
    /// </summary>
    public void SetData(SecurityElement data)
    {
        rewandId = Convert.ToInt32(data.Attribute("id"));
        itemid = Convert.ToInt32(data.Attribute("itemid"));
        num = Convert.ToInt32(data.Attribute("num"));
    }
}
