/*
 * Keeps the client's bag as a dictionary keyed by item type id and sends the item-related requests
 * to the server. SaveBagItem rebuilds the dictionary from a full bag snapshot. SyncBuyItem,
 * UpdateExchangeData and UpdateItemNum adjust single counts in place between full reloads.
 * GetBagItemNum, GetBagItem and the other lookups read the same dictionary. Equipment entries also
 * carry a unique id in nID, which GetIDByItemTypeID and GetTypeIDByID translate to and from the
 * type id.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class CItemData : Singleton<CItemData>
{
    public int nDecomposeNum;
    public CXMLDecomposeUnitConfig decomposeInfo;
    public int nNewItemGet = 0;
    /// <summary>
    /// Keyed by item type id, so there is at most one entry per type; an equipment's unique id is
    /// kept in the entry's nID instead.
    /// </summary>
    private Dictionary<int, CItemUnitData> mapBag = new Dictionary<int,CItemUnitData>();

    public void Clear()
    {
        mapBag.Clear();
    }

    public void QueryBagItem()
    {
        CMsgGetPropAndEquip msg = new CMsgGetPropAndEquip();
        msg.Create(0);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void SendPresentMsg(int unCharacterId, int nItemID, int nItemNum, string strPassword)
    {
        CMsgSendPresent msg = new CMsgSendPresent();
        // The password goes out as GB18030-encoded bytes rather than as a string.
        byte[] buff = Encoding.GetEncoding("gb18030").GetBytes(strPassword);
        msg.Create((uint)unCharacterId, (uint)nItemID, (uint)nItemNum, buff);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void SendToRequestCharacterNameMsg(int unCharacterId)
    {
        CMsgGetNickName msg = new CMsgGetNickName();
        msg.Create((uint)unCharacterId);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void DecomposeItemMsg(int nItemID, int nItemNum)
    {
        CMsgDecomposeMaterial msg = new CMsgDecomposeMaterial();
        msg.Create(nItemID, nItemNum);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void EquipGunMsg(int nGunID)
    {
        CMsgEquipGunSeat msg = new CMsgEquipGunSeat();
        msg.Create((uint)nGunID);
        NetworkMgr.singleton.SendMsg(msg);
    }

	public void SendShopBuyItemMsg(int nItemID)
	{
		CMsgBuyItem msg = new CMsgBuyItem();
		msg.Create((uint)nItemID);
		NetworkMgr.singleton.SendMsg(msg);
	}

    public void SendEquipedGunMsg(int unGunID)
    {
        CMsgEquipGun msg = new CMsgEquipGun();
        msg.Create((uint)unGunID);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void SendUpdateEquipMsg(byte ucPos, int unWillUseEquipUWID)
    {
        CMsgUpdateEquipment msg = new CMsgUpdateEquipment();
        msg.Create(ucPos, (uint)unWillUseEquipUWID);
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Rebuilds the bag from a snapshot, props first and then equipment. When a type id appears
    /// more than once, the first entry wins, so an equipment whose type id is already present as a
    /// prop is skipped together with its equipped flag.
    /// </summary>
    public void SaveBagItem(stPropAndEquip st)
    {
        mapBag.Clear();

        for (int i = 0; i < st.lstPropData.Count; i++ )
        {
            if (!mapBag.ContainsKey((int)st.lstPropData[i].unPropID))
            {
                CItemUnitData tmpData = new CItemUnitData();
                tmpData.nItemID = (int)st.lstPropData[i].unPropID;
                tmpData.nAmount = (int)st.lstPropData[i].unPropNum;
                mapBag.Add(tmpData.nItemID, tmpData);
            }
        }

        for (int i = 0; i < st.lstEquipData.Count; i++)
        {
            if (!mapBag.ContainsKey((int)st.lstEquipData[i].unPropID))
            {
                CItemUnitData tmpData = new CItemUnitData();
                tmpData.nID = (int)st.lstEquipData[i].unUUID;
                tmpData.nItemID = (int)st.lstEquipData[i].unPropID;
                tmpData.nAmount = 1;
                tmpData.bEquip = true;
                tmpData.unIsEquiped = st.lstEquipData[i].unIsEquiped;
                tmpData.unEndTimeStamp = (int)st.lstEquipData[i].unEndTimeStamp;
                mapBag.Add(tmpData.nItemID, tmpData);
                // An entry flagged 1 is passed to SetEquipGunSeatID as the current gun seat.
                if (st.lstEquipData[i].unIsEquiped == 1)
                {
                    CData.playerInfo.SetEquipGunSeatID(st.lstEquipData[i].unPropID);
                } 
            }
        }

        // Falls back to the configured default cannon when the player's seat id is still 0 after
        // the loop.
        if (CData.playerInfo.unEquipGunSeatId == 0)
        {
            CData.playerInfo.SetEquipGunSeatID((uint)CConfig.Config.GetCannonDefaultID());
        }
    }

    /// <summary>
    /// A shop purchase the server made: the gems left and the item's new count replace the local
    /// ones; a cannon's unique id comes with the bag, asked for again. A refused purchase changes
    /// nothing.
    /// </summary>
    public void SyncBuyItem(stBuyItem st)
    {
        if (st.unResult != 0)
        {
            return;
        }

        // Both lines turn absolute server values into deltas. With 100 gems held and unLeftMoney
        // 80, ChangeEMoney gets -20; with 3 in the bag and unItemNum 5, UpdateItemNum gets +2.
        CData.playerInfo.ChangeEMoney((int)st.unLeftMoney - (int)CData.playerInfo.unRedGem);
        UpdateItemNum((int)st.unItemID, (int)st.unItemNum - GetBagItemNum((int)st.unItemID));
        if (CConfig.XMLConfig.GetGunInfoByID((int)st.unItemID) != null)
        {
            QueryBagItem();
        }
        EventDispatcher.GameWorld.DispatchEvent("bagBuyItem", st);
    }

    public CItemUnitData GetBagItemByID(int nItemID)
    {
        CItemUnitData tmpData = null;
        if (mapBag.TryGetValue(nItemID, out tmpData))
        {
            return tmpData;
        }
        return null;
    }

    /// <summary>
    /// Returns 0 for a type id that is not in the bag, so callers can subtract it without checking
    /// first.
    /// </summary>
    public int GetBagItemNum(int nID)
    {
        CItemUnitData tmpData = null;
        if (mapBag.TryGetValue(nID, out tmpData))
        {
            return tmpData.nAmount;
        }
        return 0;
    }

    /// <summary>
    /// Counts can reach zero or below through UpdateItemNum; this drops such an entry and does
    /// nothing for an unknown id.
    /// </summary>
    public void RemoveBagItemIfZeroAmount(int nID)
    {
        CItemUnitData itemData = GetBagItemByID(nID);
        if (null == itemData)
            return;

        if (itemData.nAmount <= 0)
            mapBag.Remove(nID);
    }

    /// <summary>
    /// Builds a new list on every call. It holds equipment other than the default cannon, and
    /// non-equipment only when its item config exists and nInPack is positive. Order follows the
    /// dictionary's enumeration.
    /// </summary>
    public List<CItemUnitData> GetBagItem()
    {
        List<CItemUnitData> lstItems = new List<CItemUnitData>();
        foreach (KeyValuePair<int, CItemUnitData> data in mapBag)
        {
            if (data.Value.bEquip)
            {
                if (data.Value.nItemID != CConfig.Config.GetCannonDefaultID())
                {
                  lstItems.Add(data.Value);
                }
            }
            else
            {
                CXMLItemUnitConfig cfg = CConfig.XMLItem.GetSingleItem(data.Value.nItemID);
                if (null != cfg && cfg.nInPack > 0)
                {
                    lstItems.Add(data.Value);
                }
            }
        }
        return lstItems;
    }

    /// <summary>
    /// Applies a signed change. An existing entry takes it as is and may go negative. A missing
    /// entry is created with the change clamped at 0, so UpdateItemNum(7, -3) on an empty bag
    /// leaves an entry for 7 with amount 0.
    /// </summary>
    public void UpdateItemNum(int id, int numDiff)
    {
        CItemUnitData itemData;
		if ( mapBag.TryGetValue(id, out itemData) )
        {
            itemData.nAmount += numDiff;
        }
        else
        {
            itemData = new CItemUnitData();
            itemData.nItemID = id;
            itemData.nAmount = numDiff>=0?numDiff:0;
            mapBag.Add(id, itemData);
        }
    }

	public void UpdateExchangeData(stExchangeFishTicket st)
	{
		// Type id 0 goes to ChangeMoney and 1 to ChangeEMoney, the currency SyncBuyItem compares
		// with unRedGem; any other id is treated as a bag item.
		if (st.unItemID == 0)
        {
            CData.playerInfo.ChangeMoney((int)st.unItemNum);
        }
        else if (st.unItemID == 1)
        {
            CData.playerInfo.ChangeEMoney((int)st.unItemNum);
        }
        else
        {
            CData.item.UpdateItemNum((int)st.unItemID, (int)st.unItemNum);
        }

        string text = CConfig.CString.GetStr("exchange_success");
        // The success panel is shown before the cost is deducted, and both happen in the same
        // call.
        CUIPanelContral.ShowCommonConfirmPanel(1, text, null, null, null, true, true);

        // Cost type 0 is taken from money; any other value is taken as a bag item with that type
        // id.
        if (st.unCostItemType == 0)
        {
            CData.playerInfo.ChangeMoney(-(int)st.unCostItemNum);
        }
        else
        {
            CData.item.UpdateItemNum((int)st.unCostItemType, -(int)st.unCostItemNum);
        }
	}

	public void UpdateActionCodeItemData(stActivationCode st)
	{
		// A null reply or item list shows nothing. Otherwise every listed reward is passed to the
		// common award panel as is, including one with amount 0.
		if ( null == st || null == st.itemList )
		{
			return;
		}

		List<CItemUnitData> lstRewards = new List<CItemUnitData>();

		for ( int i = 0; i < st.itemList.Count ; ++i )
		{
			stActivationCode.Item item = st.itemList[ i ];

			CItemUnitData itemUnitData = new CItemUnitData();
			itemUnitData.nItemID = ( int ) item.itemID;
			itemUnitData.nAmount = ( int ) item.itemNum;
			lstRewards.Add( itemUnitData );
		}
		CUIPanelContral.ShowCommonAwardPanel(lstRewards, null, false);
	}

	public void QueryExchangeFishTicket()
	{
		CMsgInitExchangeFishTicket msg = new CMsgInitExchangeFishTicket();
        msg.Create();
		NetworkMgr.singleton.SendMsg(msg);
	}

	public void SendExchangeTicketMsg(uint id, uint num)
	{
		CMsgExchangeFishTicket msg = new CMsgExchangeFishTicket();
		msg.Create(id, num);
		NetworkMgr.singleton.SendMsg(msg);
	}

	//协议中的关键数据为物品TypeID，用此ID获取唯一ID，以便使用道具
	public int GetIDByItemTypeID(int nTypeID)
	{
		// Returns 0 when the type id is not in the bag.
		if (mapBag.ContainsKey(nTypeID))
		{
			return mapBag[nTypeID].nID;
		}
		return 0;
	}

	//通过唯一ID获取道具TypeID
	public int GetTypeIDByID(int nID)
	{
		// Scans the bag linearly; the first entry whose nID matches wins, and 0 comes back when
		// none does.
		foreach (KeyValuePair<int, CItemUnitData> unitData in mapBag)
		{
			if (unitData.Value.nID == nID)
			{
				return unitData.Value.nItemID;
			}
		}
		return 0;
	}

	public bool IsCanUseItem(int nItemTypeID, bool bTip = true)
	{
		// An unknown item is refused without a tip. Otherwise the player's gun bet value must
		// reach nUseLevelLimit: a limit of 50 with a bet value of 40 refuses and, when bTip is
		// set, shows the betInsufficient message.
		CXMLItemUnitConfig cfg = CConfig.XMLItem.GetSingleItem(nItemTypeID);
		if (null == cfg)
		{
			return false;
		}
        if (CData.playerInfo.unGunBetValue < cfg.nUseLevelLimit)
        {
            if (bTip)
            {
                CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("betInsufficient", cfg.nUseLevelLimit);
            }
            return false;
        }
		return true;
	}

	public void UpdateEquipedInfoByID(int nID)
	{
		// Sets unIsEquiped to 1 on the equipment whose unique id equals nID and to 0 on every
		// other equipment; non-equipment entries are untouched. mapBag[nItemID] is the same object
		// as data.Value, because every entry is keyed by its own type id.
		foreach (KeyValuePair<int, CItemUnitData> data in mapBag)
		{
            if (data.Value.bEquip)
            {
                if (data.Value.nID == nID)
                {
                    mapBag[data.Value.nItemID].unIsEquiped = 1;
                }
                else
                {
                    mapBag[data.Value.nItemID].unIsEquiped = 0;
                }
            }
		}
	}
}
