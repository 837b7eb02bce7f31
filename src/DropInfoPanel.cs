/*
 * Shows one page per entry of the phone-card drop configuration, choosing the entry whose RoomType
 * equals the shared CGlobalData.n_PhoneCardRoomType. ShowData fills the icons, texts and chip
 * progress from that entry and records its room type. The left and right buttons move the shared
 * room type one entry back or forward and then call ShowData again. The enter button asks the room
 * server for the recorded room type, and opening and closing go through GameWorld events that are
 * registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DropInfoPanel : MonoBehaviour
{
    private List<CXMLPhoneCardUnitConfig> listData = CConfig.XMLPhoneCard.GetPhoneCardData();

    private UITexture propIcon;
    private UITexture fishIcon;
    private UITexture chipIcon;
    private UILabel txtProp;
    private UILabel txtFish;

    private UILabel chipName;
    private UILabel chipNum;
    private UILabel tipLabel;
    private UISlider progressBar;

    /// <summary>
    /// Room type of the entry ShowData last displayed; OnBtnGoIntoClick sends it, so it stays 0
    /// until ShowData finds a matching entry.
    /// </summary>
    private int roomType = 0;

    //控制按钮
    private ExButton btnGoInto;
    private ExButton btnClose;
    private ExButton btnLeft;
    private ExButton btnRight;

    private void Awake()
    {
        //进度条组件
        progressBar = transform.FindChild("MainPanel/Chip/Progress").GetComponent<UISlider>();

        //相关资源
        propIcon = transform.FindChild("MainPanel/Prop/PropIcon").GetComponent<UITexture>();
        fishIcon = transform.FindChild("MainPanel/Fish/FishIcon").GetComponent<UITexture>();
        chipIcon = transform.FindChild("MainPanel/Chip/ChipIcon").GetComponent<UITexture>();
        txtProp = transform.FindChild("MainPanel/Prop/txtProp").GetComponent<UILabel>();
        txtFish = transform.FindChild("MainPanel/Fish/txtFish").GetComponent<UILabel>();
        chipName = transform.FindChild("MainPanel/Chip/ChipName").GetComponent<UILabel>();
        chipNum = transform.FindChild("MainPanel/Chip/ChipNum").GetComponent<UILabel>();
        tipLabel = transform.FindChild("MainPanel/TipLabel").GetComponent<UILabel>();
        //控制按钮
        btnClose = transform.FindChild("MainPanel/btnClose").GetComponent<ExButton>();
        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

        btnGoInto = transform.FindChild("MainPanel/btnGoInto").GetComponent<ExButton>();
        btnGoInto.onClick.Add(new EventDelegate(OnBtnGoIntoClick));

        btnRight = transform.FindChild("MainPanel/btnRight").GetComponent<ExButton>();
        btnRight.onClick.Add(new EventDelegate(OnBtnRightClick));

        btnLeft = transform.FindChild("MainPanel/btnLeft").GetComponent<ExButton>();
        btnLeft.onClick.Add(new EventDelegate(OnBtnLeftClick));


        // The show handler filters on this panel's id, but the LoadUIComplete handler below
        // redraws on every such event without checking which panel loaded.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);

        EventDispatcher.GameWorld.Regist("LoadUIComplete", InitShowData);//加载面板时数据初始化
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);

        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", InitShowData);
    }

    private object OnEventShowUIToScreen(params object[] objs)
    {
        int index = EventDispatcher.GetParamValue<int>(0, objs);
        if (index == CUIIDDefine.UI_DROPINFO_PANEL)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_DROPINFO_PANEL);
        }
        return null;
    }

    private object InitShowData(params object[] objs)
    {
        ShowData();
        return null;
    }

    /// <summary>
    /// Walks the whole list and applies every entry whose RoomType matches the shared value; if
    /// none matches, the widgets keep their previous contents.
    /// </summary>
    private void ShowData()
    {
        tipLabel.text = CConfigUtilities.LocalizeConfigStr("/#cfile_dropinfo");
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].RoomType == CGlobalData.n_PhoneCardRoomType)
            {
                // Arrow visibility follows the entry's position: index 0 hides the left arrow,
                // index 4 hides the right arrow, and any other index shows both.
                switch (i)
                {
                    case 0:
                        btnRight.gameObject.SetActive(true);
                        btnLeft.gameObject.SetActive(false);
                    break;

                    case 4:
                        btnLeft.gameObject.SetActive(true);
                        btnRight.gameObject.SetActive(false);
                    break;

                    default:
                        btnLeft.gameObject.SetActive(true);
                        btnRight.gameObject.SetActive(true);
                    break;
                }

                roomType = listData[i].RoomType;
                // Entry is blocked when the player may not enter this room or is already in a
                // fight of this room type; the button is then tinted and its collider disabled so
                // clicks are ignored.
                if (!CData.playerInfo.CheckCanEnterRoom(roomType) || (int)CData.fight.GetRoomType() == roomType)
                {
                    btnGoInto.gameObject.transform.GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
                    btnGoInto.transform.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    btnGoInto.gameObject.transform.GetComponent<UISprite>().color = new Color(255, 255, 255, 255);
                    btnGoInto.transform.GetComponent<BoxCollider>().enabled = true;
                }
                CResManager.singleton.LoadItemUIRes(propIcon, listData[i].ItemID);
                CResManager.singleton.LoadFishUIRes(fishIcon, listData[i].FishID);
                CResManager.singleton.LoadItemUIRes(chipIcon, listData[i].Require_itemID);
                txtProp.text = listData[i].Itemmsg;
                txtFish.text = listData[i].Fishmsg;
                // Drops the last three characters of Value's decimal text, e.g. 20000 becomes
                // "20", so Value needs at least three digits for Remove to succeed.
                chipName.text = CConfig.CString.FormatStr("dropinfo_chip_name",
                    listData[i].Value.ToString().Remove(listData[i].Value.ToString().Length - 3));
                // Float division gives the fill fraction, e.g. 3 chips in the bag against
                // Require_itemNum 10 gives 0.3 and the label "3/10".
                progressBar.value = (float)CData.item.GetBagItemNum(listData[i].Require_itemID) / (float)listData[i].Require_itemNum;
                chipNum.text = CData.item.GetBagItemNum(listData[i].Require_itemID) + "/" + listData[i].Require_itemNum;
            }
        }
    }

    /// <summary>
    /// 确认进入房间
    /// </summary>
    private void OnBtnGoIntoClick()
    {
        CData.playerInfo.QueryLoginRoomServer((CommonDefine.ROOM_TYPE)roomType);
    }

    private void OnBtnCloseClick()
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_DROPINFO_PANEL);
    }

    /// <summary>
    /// 跳转到上个界面
    /// </summary>
    private void OnBtnLeftClick()
    {
        // The loop keeps running after the shared value changes, but it can't step twice: the new
        // value belongs to entry i - 1, which this forward loop has already passed, provided room
        // types are unique. At index 0 the value stays the same.
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].RoomType == CGlobalData.n_PhoneCardRoomType)
            {
                if (i == 0)
                {
                    CGlobalData.n_PhoneCardRoomType = listData[0].RoomType;
                }
                else
                {
                    CGlobalData.n_PhoneCardRoomType = listData[i - 1].RoomType; 
                }
            }
        }

        // Redraws from the updated shared room type, which also recomputes roomType and the
        // arrows.
        ShowData();

    }

    /// <summary>
    /// 跳转到下个界面
    /// </summary>
    private void OnBtnRightClick()
    {
        // Runs backwards for the mirror reason: the newly chosen entry i + 1 is already behind the
        // loop, so one click moves exactly one entry, whereas a forward loop would keep matching
        // and jump to the end. At the last index the value is unchanged.
        for (int i = listData.Count - 1; i >= 0; i--)
        {
            if (listData[i].RoomType == CGlobalData.n_PhoneCardRoomType)
            {
                if (i == listData.Count - 1)
                {
                    CGlobalData.n_PhoneCardRoomType = listData[listData.Count - 1].RoomType;
                }
                else
                {
                    CGlobalData.n_PhoneCardRoomType = listData[i + 1].RoomType;
                }
            }
        }

        ShowData();
    }
}
