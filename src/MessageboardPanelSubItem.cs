/*
 * One recycled row of the message board list. The WrapList calls RefreshData with a notice and its
 * index. The row shows the sender's head icon by sex, the name, the VIP badge and the message
 * text. It also passes the index to QueryMsgPrePage. CacheTransform is set in Awake so the list
 * can position the row without repeated transform lookups.
 */
using UnityEngine;
using Network;
using MyExtensionMethod;


public class MessageboardPanelSubItem : MonoBehaviour, IItem<PlayerNoticeInfo>
{
    UITexture textureHeadIcon;
    UILabel labelName;
    UILabel msgLabel;
    UISprite sprVipLevel;
    int m_index;


    public Transform CacheTransform
    {
        get;
        private set;
    } 
    private void Awake()
    {
        CacheTransform = transform;

        sprVipLevel = transform.FindChild("vipLevel").GetComponent<UISprite>();
        labelName = transform.FindChild("Sprite_Name/Label").GetComponent<UILabel>();
        Utils.AttachComponentByPath<UITexture>(ref textureHeadIcon, transform, "Sprite_icon/HeadIcon");
        msgLabel = transform.FindChild("MsgLabel").GetComponent<UILabel>();
    }

    public void RefreshData(PlayerNoticeInfo data, int index)
    {
        // m_index is stored but not read in the shown code.
        m_index = index;
        ShowSubItemData(data);
        // Called for every row shown, including rows refreshed while scrolling.
        CData.msgboard.QueryMsgPrePage(index);
    }

    public void ShowSubItemData(PlayerNoticeInfo data)
    {
        // A null notice leaves the row showing whatever it displayed before.
        if (data == null)
        {
            return;
        }
        CResManager.singleton.LoadRoleIconUIRes(textureHeadIcon, data.m_unSex);
        labelName.text = data.name.ToString();
        ShowVip(data.vipLevel);
        msgLabel.text = data.content.ToString();

    }

    void ShowVip(int vipLevel)
    {
        // Level 0 hides the badge. Levels 1 to 10 pick a badge sprite. Any other level shows the
        // badge with its previous sprite name.
        if (vipLevel == 0)
        { sprVipLevel.gameObject.SetActive(false); return; }
        sprVipLevel.gameObject.SetActive(true);
        int Vip = vipLevel;
        switch (Vip)
        {
           case 1:
                sprVipLevel.spriteName = "phb1111_03";
                break;
            case 2:
                sprVipLevel.spriteName = "phb1111_05";
                break;
            case 3:
                sprVipLevel.spriteName = "phb1111_07";
                break;
            case 4:
                sprVipLevel.spriteName = "phb1111_09";
                break;
            case 5:
                sprVipLevel.spriteName = "phb1111_11";
                break;
            case 6:
                sprVipLevel.spriteName = "phb1111_13";
                break;
            case 7:
                sprVipLevel.spriteName = "phb1111_15";
                break;
            case 8:
                sprVipLevel.spriteName = "phb1111_17";
                break;
            case 9:
                sprVipLevel.spriteName = "phb1111_19";
                break;
            case 10:
                sprVipLevel.spriteName = "phb1111_20";
                break;
        }
    }
}
