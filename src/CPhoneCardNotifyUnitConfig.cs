/*
 * Holds one notification entry read from an XML element: an exchange amount, an item ID and two
 * notice strings. SetCPhoneCardNotify reads each attribute by its exact name; a null element
 * returns at once and leaves every field as it was.
 */
using System;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;

public class CPhoneCardNotifyUnitConfig
{
    private int exchangeAmount;
    public int ExchangeAmount
    {
        get
        {
            return exchangeAmount;
        }
    }

    private int itemID;
    public int ItemID
    {
        get
        {
            return itemID;
        }
    }

    private string notifyStr1;
    public string NotifyStr1
    {
        get
        {
            return notifyStr1;
        }
    }

    private string notifyStr2;
    public string NotifyStr2
    {
        get
        {
            return notifyStr2;
        }
    }

    public void SetCPhoneCardNotify(SecurityElement element)
    {
        if (element == null) return;

        // SecurityElement.Attribute returns null for an absent attribute, so the IsNullOrEmpty
        // check covers missing and empty values alike and both give 0. Non-numeric text makes
        // Convert.ToInt32 throw.
        exchangeAmount = !string.IsNullOrEmpty(element.Attribute("exchangeAmount")) ? Convert.ToInt32(element.Attribute("exchangeAmount")) : 0;
        itemID = !string.IsNullOrEmpty(element.Attribute("itemID")) ? Convert.ToInt32(element.Attribute("itemID")) : 0;
        // Non-empty values pass through CConfigUtilities.LocalizeConfigStr, and missing ones
        // become the empty string. These fields have no initializer, so they are null until the
        // first call with a non-null element.
        notifyStr1 = !string.IsNullOrEmpty(element.Attribute("notifystr1")) ? CConfigUtilities.LocalizeConfigStr(element.Attribute("notifystr1")) : string.Empty;
        notifyStr2 = !string.IsNullOrEmpty(element.Attribute("notifystr2")) ? CConfigUtilities.LocalizeConfigStr(element.Attribute("notifystr2")) : string.Empty;
    }
}
