/*
 * Manages one role item per seat, indexed by view slot instead of game seat. When
 * CData.fight.m_bOpposite is set, GetOppositePos rotates a seat by two places. The room-role,
 * leave and bet events map the seat they carry to a slot and forward to that item. Chat and
 * emoticon events go to every item, and start the local player's cooldown when the local seat sent
 * them. InitPos places the items at the configured cannon viewport positions through the UI
 * camera.
 */
using UnityEngine;

public class FightHUDMainPanelSubRole : MonoBehaviour 
{
    /// <summary>
    /// The array index is the view slot, and the game seat is passed into each item separately.
    /// </summary>
    private FightHUDMainPanelSubRoleItem[] uiSubItem = new FightHUDMainPanelSubRoleItem[CFightData.MAX_ROLE_AMOUNT];

    void Awake()
	{
        for (int i = 0; i < CFightData.MAX_ROLE_AMOUNT; i++)
        {
            // Child objects are looked up by name, from Role1 up to RoleN.
            Utils.AttachComponentByPath(ref uiSubItem[i], this.transform, string.Format("Role{0:d}", i + 1));
        }
        EventDispatcher.GameWorld.Regist("fightDataSyncRoomRole", OnSyncRoomRole);
        EventDispatcher.GameWorld.Regist("fightDataSyncRoomRoleLeave", OnSyncRoomRoleLeave);
        EventDispatcher.GameWorld.Regist("strFightDataSyncChangeBet", OnFightSyncChangeBet);
        EventDispatcher.GameWorld.Regist("eventPlayerChat", OnEventPlayerChat);
        EventDispatcher.GameWorld.Regist("eventPlayerChatFace", OnEventPlayerChatFace);
	}
	
	void OnDestroy()
	{
        EventDispatcher.GameWorld.UnRegist("fightDataSyncRoomRole", OnSyncRoomRole);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncRoomRoleLeave", OnSyncRoomRoleLeave);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncChangeBet", OnFightSyncChangeBet);
        EventDispatcher.GameWorld.UnRegist("eventPlayerChat", OnEventPlayerChat);
        EventDispatcher.GameWorld.UnRegist("eventPlayerChatFace", OnEventPlayerChatFace);
    }

    object OnSyncRoomRole(params object[] objs)
    {
        byte ucGamePos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (ucGamePos < 0 || ucGamePos >= uiSubItem.Length)
        {
            return null;
        }
        // For example, with four seats and the view reversed, game seat 3 maps to slot (3+2)%4 =
        // 1.
        byte ucViewPos = GetOppositePos(ucGamePos);
        if (ucViewPos < 0 || ucViewPos >= uiSubItem.Length)
        {
            return null;
        }
        // The item receives the game seat, not its own slot index.
        uiSubItem[ucViewPos].UpdateUI(ucGamePos);
        return null;
    }

    object OnSyncRoomRoleLeave(params object[] objs)
    {
        byte ucGamePos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (ucGamePos < 0 || ucGamePos >= uiSubItem.Length)
        {
            return null;
        }
        byte ucViewPos = GetOppositePos(ucGamePos);
        if (ucViewPos < 0 || ucViewPos >= uiSubItem.Length)
        {
            return null;
        }
        // A departure calls the same refresh as a sync, so the item is redrawn from its seat.
        uiSubItem[ucViewPos].UpdateUI(ucGamePos);
        return null;
    }

    object OnFightSyncChangeBet(params object[] objs)
    {
        byte ucGamePos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (ucGamePos < 0 || ucGamePos >= uiSubItem.Length)
        {
            return null;
        }
        byte ucViewPos = GetOppositePos(ucGamePos);
        if (ucViewPos < 0 || ucViewPos >= uiSubItem.Length)
        {
            return null;
        }

        uiSubItem[ucViewPos].ChangeBet();
        return null;
    }

    object OnEventPlayerChat(params object[] objs)
    {
        int nPos = EventDispatcher.GetParamValue<int>(0, objs);
        string strChatContent = EventDispatcher.GetParamValue<string>(1, objs);

        for (int i = 0; i < uiSubItem.Length; i++ )
        {
            // Every item is given the sender's position, rather than only the sender's slot
            // receiving the message.
            uiSubItem[i].SetChatData(true, nPos, strChatContent, 0);
        }
        // The chat cooldown starts only when the message came from the local seat.
        if (CData.playerInfo.GetRoomTablePos() == nPos)
        {
            CData.playerInfo.BeginCDTimeChatContent();
        }
        return null;
    }

    object OnEventPlayerChatFace(params object[] objs)
    {
        int nPos = EventDispatcher.GetParamValue<int>(0, objs);
        int nIndex = EventDispatcher.GetParamValue<int>(1, objs);

        for (int i = 0; i < uiSubItem.Length; i++)
        {
            // Emoticons go through the same call with the text flag set to false and an empty
            // string.
            uiSubItem[i].SetChatData(false, nPos, string.Empty, nIndex);
        }
        if (CData.playerInfo.GetRoomTablePos() == nPos)
        {
            // As with text chat, only the local seat's emoticon starts the emoticon cooldown.
            CData.playerInfo.BeginCDTimeChatEmoticon();
        }

        return null;
    }

    public void UpdateUI()
    {
        InitPos();
        for (int i = 0; i < CFightData.MAX_ROLE_AMOUNT; i++)
        {
            if (null != uiSubItem[i])
            {
                // Slot i shows game seat GetOppositePos(i). With four seats, rotating by two twice
                // returns the start, so one function maps both ways.
                uiSubItem[i].UpdateUI(GetOppositePos((byte)i));
            }
        }
    }

    void InitPos()
    {
        // Without a UI camera the items keep their current positions.
        if (null == UICamera.mainCamera)
        {
            return;
        }
        // It fills exactly four entries, so this assumes MAX_ROLE_AMOUNT is 4; a larger value leaves
        // zero vectors, and a smaller one would throw.
        Vector3[] vCannonPos = new Vector3[CFightData.MAX_ROLE_AMOUNT];
        vCannonPos[0] = CConfig.Config.GetCannonPos1();
        vCannonPos[1] = CConfig.Config.GetCannonPos2();
        vCannonPos[2] = CConfig.Config.GetCannonPos3();
        vCannonPos[3] = CConfig.Config.GetCannonPos4();

        for(int i = 0 ; i < CFightData.MAX_ROLE_AMOUNT ; i++)
        {
            // Setting z to 0 puts each item in the UI camera's own plane when it is converted.
            vCannonPos[i].z = 0;
            // 金币数字的添加
            if (null != uiSubItem[i])
            {
                uiSubItem[i].transform.position = UICamera.mainCamera.ViewportToWorldPoint(vCannonPos[i]);
            }
        }
    }

    public void AddMoney(byte ucPos, uint unGoldNum)
    {
        if (ucPos < 0 || ucPos >= uiSubItem.Length)
        {
            return;
        }
        byte ucViewPos = GetOppositePos(ucPos);
        if (ucViewPos < 0 || ucViewPos >= uiSubItem.Length)
        {
            return;
        }
        // The gold amount goes to the item in the seat's view slot, found the same way as in the
        // sync handlers.
        uiSubItem[ucViewPos].AddMoney(unGoldNum);
    }

    private byte GetOppositePos(byte nPos)
    {
        if (!CData.fight.m_bOpposite)
        {
            return nPos;
        }

        // The +2 rotation swaps seats 0 with 2 and 1 with 3 when there are four seats.
        return (byte)((nPos + 2) % CFightData.MAX_ROLE_AMOUNT);
    }
}
