/*
 * Holds one message-board item row, with the itemkey, itemid and num attributes parsed into
 * read-only integers by Init.
 */
using System;
using UnityEngine;
using System.Security;

public class CXMLMsgBoardUnitConfig
{
    private int itemkey;
    private int num;
    private int itemid;
    public int Itemkey
    {
        get { return itemkey; }
    }
    public int Num
    {
        get { return num; }
    }
    public int Itemid
    {
        get { return itemid; }
    }
    /// <summary>
    /// A null element leaves the fields unchanged, and missing attributes read as 0.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        itemkey = Convert.ToInt32(element.Attribute("itemkey"));
        itemid = Convert.ToInt32(element.Attribute("itemid"));
        num = Convert.ToInt32(element.Attribute("num"));
    }
}
