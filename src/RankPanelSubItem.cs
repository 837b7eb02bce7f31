/*
 * Renders one leaderboard row for RankPanel: rank, VIP badge, name, head icon and two numbers
 * drawn as digit sprites. ShowData stores the row in RamkData and picks a layout by tab index. On
 * the first three tabs, ranks 1 to 3 get a medal sprite instead of text; the champion tab instead
 * always puts strInfo in the rank slot as text. Rows are recycled by RankPanel's scroll wrap, so
 * each layout rewrites every field it shows. Digit sprites are pooled per row in listSprLevel and
 * listSprExp and grow only when a longer number appears.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Network;

public class RankPanelSubItem : MonoBehaviour
{
    //排行
    UISprite sprRank;
    /// <summary>
    /// Used for ranks that get no medal and for the champion tab's strInfo.
    /// </summary>
    UILabel labelRank;
    //VIP等级
    UISprite sprVipLevel;
    //角色名
    UILabel labelName;
    //头像
    UITexture textureHeadIcon;
    //等级框父节点
    GameObject levelParent;

    //等级预设
    UISprite sprLevel;
    //等级集合
    List<UISprite> listSprLevel = new List<UISprite>();
    //捕鱼经验父节点
    GameObject expParent;
    //捕鱼经验Name
    UILabel expName;
    //捕鱼经验预设
    UISprite sprExp;
    //捕鱼经验集合
    List<UISprite> listSprExp = new List<UISprite>();


    void Awake()
    {
        sprRank = transform.FindChild("Sprite_ranking/Sprite").GetComponent<UISprite>();
        labelRank = transform.FindChild("Sprite_ranking/Label").GetComponent<UILabel>();
        sprVipLevel = transform.FindChild("vipLevel").GetComponent<UISprite>();
        labelName = transform.FindChild("Sprite_Name/Label").GetComponent<UILabel>();
        Utils.AttachComponentByPath<UITexture>(ref textureHeadIcon, transform, "Sprite_icon/HeadIcon", false, true);
        // Parent for the cloned player-level digit sprites.
        levelParent = transform.FindChild("playerLevel").gameObject;
        sprLevel = transform.FindChild("playerLevel/Sprite").gameObject.GetComponent<UISprite>();
        // The digit templates are hidden. Clones made from them start hidden too, and CreateNumSpr
        // activates only the ones it uses.
        sprLevel.gameObject.SetActive(false);
        // Parent for the second number's digit sprites; which value it shows depends on the tab.
        expParent = transform.FindChild("Fishing_Exp/Label_exp").gameObject;
        expName = transform.FindChild("Fishing_Exp/Label").GetComponent<UILabel>();
        sprExp = transform.FindChild("Fishing_Exp/Label_exp/Sprite").gameObject.GetComponent<UISprite>();
        sprExp.gameObject.SetActive(false);
    }

    /// <summary>
    /// The last row shown here. RankPanel reads its rank to decide when to request the next ranks,
    /// so ShowData sets it before drawing anything.
    /// </summary>
    public RankItemData RamkData
    {
        get;
        set;
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    public void ShowData(RankItemData data, int showType)
    {
        RamkData = data;
        // showType is RankPanel's btnType. A value outside the four cases skips the layout but
        // still updates RamkData and the head icon.
        if (showType == EIndex.INT_Zero)
        {
            ShowLevelRank(data);
        }
        else if (showType == EIndex.INT_One)
        {
            ShowGoldRank(data);
        }
        else if (showType == EIndex.INT_Two)
        {
            ShowDaJiangSaiRank(data);
        }
        else if (showType == EIndex.INT_Three)
        {
            ShowChampionRank(data);
        }
        // The head icon is chosen by the player's sex on every tab.
        CResManager.singleton.LoadRoleIconUIRes(textureHeadIcon, data.sex);
    }
    /// <summary>
    /// 加载等级排行榜
    /// </summary>
    private void ShowLevelRank(RankItemData data)
    { 
        //排名大于0小于4
        if (data.rank > EIndex.INT_Zero && data.rank < EIndex.INT_Four)
        {
            // Ranks 1 to 3 hide the text and show the medal picked by the switch. Rank 0, negative
            // ranks and ranks of 4 or more print the number instead.
            labelRank.gameObject.SetActive(false);
            sprRank.gameObject.SetActive(true);
            switch (data.rank)
            {
                case EIndex.INT_One:
                    sprRank.spriteName = "phb2";
                    break;
                case EIndex.INT_Two:
                    sprRank.spriteName = "phb15";
                    break;
                case EIndex.INT_Three:
                    sprRank.spriteName = "phb16";
                    break;
            }
        }
        else
        {
            labelRank.gameObject.SetActive(true); 
            sprRank.gameObject.SetActive(false);
            labelRank.text = data.rank.ToString();     
        }
        labelName.text = data.name;
        ShowVip(data.vipLevel);
        // Caption for the second number. The two CreateNumSpr calls then draw the player level and
        // the fishing experience as digits.
        expName.text = CConfig.CString.FormatStr("levelRank");
        CreateNumSpr(data.playerLevel, sprLevel.gameObject, levelParent, listSprLevel);
        CreateNumSpr(data.fishingExp, sprExp.gameObject, expParent, listSprExp);
    }

    /// <summary>
    /// 加载金币排行榜
    /// </summary>
    private void ShowGoldRank(RankItemData data)
    {
        // Same medal rule as the level board.
        if (data.rank > EIndex.INT_Zero && data.rank < EIndex.INT_Four)
        {
            labelRank.gameObject.SetActive(false);
            sprRank.gameObject.SetActive(true);
            switch (data.rank)
            {
                case EIndex.INT_One:
                    sprRank.spriteName = "phb2";
                    break;
                case EIndex.INT_Two:
                    sprRank.spriteName = "phb15";
                    break;
                case EIndex.INT_Three:
                    sprRank.spriteName = "phb16";
                    break;
            }
        }
        else
        {
            labelRank.gameObject.SetActive(true);
            sprRank.gameObject.SetActive(false);
            labelRank.text = data.rank.ToString();
        }

        labelName.text = data.name;
        ShowVip(data.vipLevel);
        expName.text = CConfig.CString.FormatStr("goldRank");
        CreateNumSpr(data.playerLevel, sprLevel.gameObject, levelParent, listSprLevel);
        // On this board the second number is the player's money.
        CreateNumSpr(data.money, sprExp.gameObject, expParent, listSprExp);
    }
    /// <summary>
    /// 加载大奖赛排行榜
    /// </summary>
    private void ShowDaJiangSaiRank(RankItemData data)
    {
        if (data.rank > EIndex.INT_Zero && data.rank < EIndex.INT_Four)
        {
            labelRank.gameObject.SetActive(false);
            sprRank.gameObject.SetActive(true);
            switch (data.rank)
            {
                case EIndex.INT_One:
                    sprRank.spriteName = "phb2";
                    break;
                case EIndex.INT_Two:
                    sprRank.spriteName = "phb15";
                    break;
                case EIndex.INT_Three:
                    sprRank.spriteName = "phb16";
                    break;
            }
        }
        else
        {
            labelRank.gameObject.SetActive(true);
            sprRank.gameObject.SetActive(false);
            labelRank.text = data.rank.ToString();
        }
        labelName.text = data.name;
        ShowVip(data.vipLevel);
        // Shows points under the same caption key that the champion board uses.
        expName.text = CConfig.CString.FormatStr("championRank");
        CreateNumSpr(data.playerLevel, sprLevel.gameObject, levelParent, listSprLevel);
        CreateNumSpr(data.point, sprExp.gameObject, expParent, listSprExp);
    }

    /// <summary>
    /// 冠军榜
    /// </summary>
    private void ShowChampionRank(RankItemData data)
    {
        // Champion rows never get a medal; the rank slot always shows text.
        labelRank.gameObject.SetActive(true);
        sprRank.gameObject.SetActive(false);
        labelRank.text = data.strInfo.ToString();//显示时间

        labelName.text = data.name;
        ShowVip(data.vipLevel);
        expName.text = CConfig.CString.FormatStr("championRank");
        CreateNumSpr(data.playerLevel, sprLevel.gameObject, levelParent, listSprLevel);
        CreateNumSpr(data.point, sprExp.gameObject, expParent, listSprExp);
    }
    /// <summary>
    /// 创建数字精灵
    /// </summary>
    /// <param name="num">数字</param>
    /// <param name="goPrefab">预设</param>
    /// <param name="goParent">父节点</param>
    /// <param name="listItem">数字容器</param>
    private void CreateNumSpr(int num, GameObject goPrefab, GameObject goParent, List<UISprite> listItem)
    {
        //排行数
        string strNum = num.ToString();
        // Hides every pooled digit first, so a number shorter than the last one leaves no
        // leftovers. For example, 120 after 4500 shows only three digits.
        for(int index = EIndex.INT_Zero;index<listItem.Count;index++)
        {
            listItem[index].gameObject.SetActive(false);
        }
        //当前生成的数比集合还要多
        if (strNum.Length > listItem.Count)
        {  
            // Clones only the missing count: a four-digit number with two pooled sprites clones
            // two more. The pool is never shrunk.
            int ret = strNum.Length - listItem.Count;
            for (int index1 = EIndex.INT_Zero; index1 < ret; index1++)
            {
                //克隆
                GameObject go = GameObject.Instantiate(goPrefab) as GameObject;
                // Assigning transform.parent keeps the world transform, so the local scale is
                // reset to one afterwards.
                go.transform.parent = goParent.transform;
                go.transform.localScale =Vector3.one ;
                go.name = strNum[index1].ToString();
                UISprite spr = go.GetComponent<UISprite>(); 
                listItem.Add(spr);
            }
        }
        // After the growth step, listItem is at least as long as strNum, so every character gets a
        // sprite.
        for(int idx = EIndex.INT_Zero;idx<strNum.Length && idx<listItem.Count;idx++)
        {
            string retStrSprName = GetSrpName(strNum[idx].ToString());
            listItem[idx].spriteName = retStrSprName;
            listItem[idx].gameObject.SetActive(true);
            // Digits sit 20 units apart starting at x = 20. For example, 1234 places 1, 2, 3 and 4
            // at 20, 40, 60 and 80.
            listItem[idx].transform.localPosition = new Vector3(20 * idx + 20, EIndex.INT_Zero, EIndex.INT_Zero);
        }
    }
        /// <summary>
        /// 获取数字sprite
        /// </summary>
    private string GetSrpName(string value, string name = null)
    {
        // name defaults to null, and concatenating null adds nothing, so each digit maps to a
        // sprite name equal to the digit itself ("7" gives "7"). Any other character, such as a
        // minus sign, gives an empty name.
        string result = string.Empty;
        switch (value)
        {
            case "0":
                result = name + 0;
                break;
            case "1":
                result = name + 1;
                break;
            case "2":
                result = name + 2;
                break;
            case "3":
                result = name + 3;
                break;
            case "4":
                result = name + 4;
                break;
            case "5":
                result = name + 5;
                break;
            case "6":
                result = name + 6;
                break;
            case "7":
                result = name + 7;
                break;
            case "8":
                result = name + 8;
                break;
            case "9":
                result = name + 9;
                break;
        }
        return result;
    }
    /// <summary>
    /// 显示vip
    /// </summary>
    private void ShowVip(int vipLevel)
    {
        //vip等级为0隐藏否则显示
        if (vipLevel == EIndex.INT_Zero)
        {
            sprVipLevel.gameObject.SetActive(false);
        }
        else
        {
            sprVipLevel.gameObject.SetActive(true);
            // The cases EIndex.INDEX_ONE through INDEX_TEN each select a badge sprite. Any other
            // nonzero value keeps the badge shown with its current sprite name.
            switch (vipLevel)
            {
                case EIndex.INDEX_ONE:
                    sprVipLevel.spriteName = "phb1111_03";
                    break;
                case EIndex.INDEX_TWO:
                    sprVipLevel.spriteName = "phb1111_05";
                    break;
                case EIndex.INDEX_THREE:
                    sprVipLevel.spriteName = "phb1111_07";
                    break;
                case EIndex.INDEX_FOUR:
                    sprVipLevel.spriteName = "phb1111_09";
                    break;
                case EIndex.INDEX_FIVE:
                    sprVipLevel.spriteName = "phb1111_11";
                    break;
                case EIndex.INDEX_SIX:
                    sprVipLevel.spriteName = "phb1111_13";
                    break;
                case EIndex.INDEX_SEVEN:
                    sprVipLevel.spriteName = "phb1111_15";
                    break;
                case EIndex.INDEX_EIGHT:
                    sprVipLevel.spriteName = "phb1111_17";
                    break;
                case EIndex.INDEX_NINE:
                    sprVipLevel.spriteName = "phb1111_19";
                    break;
                case EIndex.INDEX_TEN:
                    sprVipLevel.spriteName = "phb1111_20";
                    break;
            }
        }
  
    }
}
