/*
 * Holds the recharge and shop price tables parsed from recharge.xml. LoaderSuccess decodes the
 * bytes as UTF-8, clears the six lists, and passes every tagged top-level element to
 * ParseFreeDraw, which routes it by tag. PaymentLock sets the unlock level. Android fills the gold
 * and diamond lists for its Play and VISA children and reads the month-card item IDs from Card.
 * The battery and prop tags fill the shop lists. The getters and lookups then read these lists;
 * they are empty until a load has run, and a parse error part-way through leaves whatever was
 * added before it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

public class CXMLRechargerConfig : SingletonConfig<CXMLRechargerConfig>,IConfigLoaderInTime
{
    /// <summary>
    /// Gold-list entry ID that GetMonthCardData searches for.
    /// </summary>
    const int MONTHCARD_ID = 10;

    const string constfileName = "recharge.xml";

    /// <summary>
    /// Play and VISA each get their own gold and diamond lists; ParseFreeDraw picks the pair by the
    /// tag of the Android child.
    /// </summary>
    List<CXMLRechargeUnitCorfig> listGoldData = new List<CXMLRechargeUnitCorfig>();
    List<CXMLRechargeUnitCorfig> listGoldDataVISA = new List<CXMLRechargeUnitCorfig>();
    List<CXMLRechargeUnitCorfig> listDiamondData = new List<CXMLRechargeUnitCorfig>();
    List<CXMLRechargeUnitCorfig> listDiamondDataVISA = new List<CXMLRechargeUnitCorfig>();
    List<CXMLRechargeUnitCorfig> listShopBatteryData = new List<CXMLRechargeUnitCorfig>();
    List<CXMLRechargeUnitCorfig> listShopPropData = new List<CXMLRechargeUnitCorfig>();

    /// <summary>
    /// Defaults to 1 and is not reset by LoaderSuccess, so a file without a PaymentLock element
    /// keeps the earlier value.
    /// </summary>
    int m_paymentUnlockLv = 1;
    public static int SHOP_TYPE_GUN = 1;
    public static int SHOP_TYPE_PROP = 2;

    public static int NO_EXTRA_TIMES = 99999;
    public string strFileName = constfileName;

    /// <summary>
    /// Set from the gold and diamond item_id attributes under Card; like the unlock level, these
    /// are not cleared between loads.
    /// </summary>
    int m_chargeIDGold;
    int m_chargeIDDiamond;
    public int PaymentUnlockLv
    {
        get { return m_paymentUnlockLv; }
    }

    public int CardChargeIDGold
    {
        get { return m_chargeIDGold; }
    }

    public int CardChargeIDDiamond
    {
        get { return m_chargeIDDiamond; }
    }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    /// <summary>
    /// Any exception, such as bad XML text or an int.Parse failure inside ParseFreeDraw, is caught
    /// and ends the load, with the lists holding only what was added before it.
    /// </summary>
    public void LoaderSuccess(String strFileName, byte[] buf)
    {
        try
        {
            // 清空
            listGoldData.Clear();
            listGoldDataVISA.Clear();
            listDiamondData.Clear();
            listDiamondDataVISA.Clear();
            listShopBatteryData.Clear();
            listShopPropData.Clear();

            // 读取文本
            String strBuf = Encoding.UTF8.GetString(buf);

            SecurityParser xmlParser = new SecurityParser();
            xmlParser.LoadXml(strBuf);
            SecurityElement doc = xmlParser.ToXml();

            if (doc == null)
                return;

            // 获取子节点
            SecurityElement childElement;
            foreach (SecurityElement childCell in doc.Children)
            {
                childElement = childCell as SecurityElement;

                // 子节点为空
                if (childElement == null)
                    continue;
                if (string.IsNullOrEmpty(childElement.Tag))
                    continue;

                ParseFreeDraw(childElement);
            }


        }
        catch (Exception ex)
        {

        }


    }

    /// <summary>
    /// The tag checks are independent ifs, so each element is tried against every branch, and an
    /// unrecognised tag adds nothing. A null Children falls back to an empty ArrayList, so
    /// childless elements are skipped rather than enumerated.
    /// </summary>
    private void ParseFreeDraw(SecurityElement element)
    {
        if (element == null)
            return;
        // Applies only when lv is present; a non-numeric lv throws and ends the whole load.
        if (element.Tag.Equals("PaymentLock") && element.Attribute("lv") != null)
        {
            m_paymentUnlockLv = int.Parse(element.Attribute("lv"));
        }
        // 安卓平台
        if (element.Tag.Equals("Android"))
        {
            foreach (SecurityElement platformChild in element.Children ?? new System.Collections.ArrayList())
            {
                List<CXMLRechargeUnitCorfig> dataLst = null;
                List<CXMLRechargeUnitCorfig> diamondLst = null;
                // A tag other than Play or VISA leaves both lists null, so that child is skipped
                // below, after Card has been read.
                if (platformChild.Tag.Equals("Play"))
                {
                    dataLst = listGoldData;
                    diamondLst = listDiamondData;
                }
                if (platformChild.Tag.Equals("VISA"))
                {
                    dataLst = listGoldDataVISA;
                    diamondLst = listDiamondDataVISA;
                }
                if (platformChild.Tag.Equals("Card"))
                {
                    foreach (SecurityElement platformChildChild in platformChild.Children ?? new System.Collections.ArrayList())
                    {
                        if (platformChildChild.Tag.Equals("gold") && platformChildChild.Attribute("item_id") != null)
                        {
                            m_chargeIDGold = int.Parse(platformChildChild.Attribute("item_id"));
                        }
                        if (platformChildChild.Tag.Equals("diamond") && platformChildChild.Attribute("item_id") != null)
                        {
                            m_chargeIDDiamond = int.Parse(platformChildChild.Attribute("item_id"));
                        }
                    }
                }
                if (dataLst == null || diamondLst == null)
                {
                    continue;
                }
                // Under Play or VISA, each gold child adds one gold entry per grandchild and each
                // gem child adds one diamond entry per grandchild, in file order.
                foreach (SecurityElement childCell in platformChild.Children ?? new System.Collections.ArrayList())
                {
                    //购买金币
                    if (childCell.Tag.Equals("gold"))
                    {
                        foreach (SecurityElement childChildCell in childCell.Children ?? new System.Collections.ArrayList())
                        {
                            CXMLRechargeUnitCorfig tmpFreeDrawConfig = new CXMLRechargeUnitCorfig();
                            tmpFreeDrawConfig.SetGoldData(childChildCell);
                            dataLst.Add(tmpFreeDrawConfig);

                        }
                    }
                    // 购买钻石
                    if (childCell.Tag.Equals("gem"))
                    {
                        foreach (SecurityElement childChildCell in childCell.Children ?? new System.Collections.ArrayList())
                        {
                            CXMLRechargeUnitCorfig tmpFreeDrawConfig = new CXMLRechargeUnitCorfig();
                            tmpFreeDrawConfig.SetDiamondData(childChildCell);
                            diamondLst.Add(tmpFreeDrawConfig);
                        }
                    }
                }

            }
        }

        //购买炮台
        if (element.Tag.Equals("battery"))
        {
            // Each child of battery becomes one entry, with no tag check on the child.
            foreach (SecurityElement childCell in element.Children ?? new System.Collections.ArrayList())
            {
                CXMLRechargeUnitCorfig tmpFreeDrawConfig = new CXMLRechargeUnitCorfig();
                tmpFreeDrawConfig.SetShopGunData(childCell);
                listShopBatteryData.Add(tmpFreeDrawConfig);

            }
        }
        //购买道具
        if (element.Tag.Equals("prop"))
        {
            foreach (SecurityElement childCell in element.Children ?? new System.Collections.ArrayList())
            {
                CXMLRechargeUnitCorfig tmpFreeDrawConfig = new CXMLRechargeUnitCorfig();
                tmpFreeDrawConfig.SetShopPropData(childCell);
                listShopPropData.Add(tmpFreeDrawConfig);

            }
        }
    }


    /// <summary>
    /// The getters return the lists themselves, so a caller that edits one changes the loaded data
    /// until the next load clears it.
    /// </summary>
    public List<CXMLRechargeUnitCorfig> GetGoldData()
    {
        if (listGoldData != null)
        {
            return this.listGoldData;
        }
        return null;
    }

    public List<CXMLRechargeUnitCorfig> GetGoldDataVISA()
    {
        if (listGoldData != null)
        {
            return this.listGoldDataVISA;
        }
        return null;
    }

    public List<CXMLRechargeUnitCorfig> GetDiamondData()
    {
        if (listDiamondData != null)
        {
            return this.listDiamondData;
        }
        return null;
    }

    public List<CXMLRechargeUnitCorfig> GetDiamondDataVISA()
    {
        if (listDiamondData != null)
        {
            return this.listDiamondDataVISA;
        }
        return null;
    }

    public List<CXMLRechargeUnitCorfig> GetShopBatteryData()
    {
        if (listShopBatteryData != null)
        {
            return this.listShopBatteryData;
        }
        return null;
    }
    public List<CXMLRechargeUnitCorfig> GetShopPropData()
    {
        if (listShopPropData != null)
        {
            return this.listShopPropData;
        }
        return null;
    }

    /// <summary>
    /// Returns the Price of the first prop entry whose PropID matches, or 0 when none does; null
    /// entries are passed over.
    /// </summary>
    public int GetShopPropDataCostByPropID(int nPropID)
    {
        for (int i=0; i< listShopPropData.Count; ++i)
        {
            if (listShopPropData[i] != null && listShopPropData[i].PropID == nPropID)
            {
                return listShopPropData[i].Price;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns MONTHCARD_ID (10) when the Play gold list holds an entry with that ID, and -1
    /// otherwise; the VISA list is not searched.
    /// </summary>
    public int GetMonthCardData()
    {
        CXMLRechargeUnitCorfig result = null;
        for(int i=0;i<listGoldData.Count;i++)
        {
            if(listGoldData[i].ID==MONTHCARD_ID)
            {
                result=listGoldData[i];
                break;
            }
        }
        if (result!=null)
        {
            return result.ID;
        }
        return -1;
    }

    //根据炮台ID获得该炮台的优惠价
    public int GetBatteryFavorablePriceByGunID(int nGunID)
    {
        // The first entry with a matching GunID wins; a result of 0 means no battery entry was
        // found.
        for (int i = 0; i < listShopBatteryData.Count; ++i)
        {
            if (listShopBatteryData[i].GunID == nGunID)
            {
                return listShopBatteryData[i].FavorablePrice;
            }
        }
        return 0;
    }

    //根据炮台ID获得该炮台的配置
    public CXMLRechargeUnitCorfig GetBatteryUnitConfigByID(int nGunID)
    {
        // Same search as above, but returns the whole entry, or null when no GunID matches.
        for (int i = 0; i < listShopBatteryData.Count; ++i)
        {
            if (listShopBatteryData[i].GunID == nGunID)
            {
                return listShopBatteryData[i];
            }
        }
        return null;
    }
}
