/*
 * Shows the four match-type cards of the athletics center and routes a press on each card to its
 * match flow. Awake finds the cards, their position tweens and effect anchors, then listens for
 * ShowUIToScreen. When that event names this panel, Init fills each card from its room config,
 * sets its start callback and runs PlayEffect. PlayEffect slides all cards in together and then
 * adds one effect clone per card, 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//竞技中心主界面

public class AthleticsCenterPanel : MonoBehaviour
{
    /// <summary>
    /// ITEM_MAX sizes arrTp, one tween per card; the four constants below are room type IDs passed
    /// to CConfig.XMLRoom.GetRoomByType in Init.
    /// </summary>
    const int ITEM_MAX = 4;
    private const int ALLPEOPLEMATCH = 11;
    private const int BAGREWARDMANCH = 9;
    private const int FORTYMATCH = 24;
    private const int EIGHMATCH = 20;

    /// <summary>
    /// The four cards are UI_Windon/Item1 to Item4 in this order, and goEffect1 to goEffect4 and
    /// arrTp use the same order.
    /// </summary>
    AthleticsCenterPanelSubGameType eightMatch;		      //8秒场
    AthleticsCenterPanelSubGameType fortyMatch;		      //40猴场
    AthleticsCenterPanelSubGameType bagRewardMatch;       //红包赛 
    AthleticsCenterPanelSubGameType allPeopleMatch;       //全民赛

    /// <summary>
    /// Effect template found under UI_Windon/Effect; it is hidden in CreateUI and only cloned, once
    /// per card, by CreateEffict.
    /// </summary>
    GameObject goEffectPfb;

    GameObject goEffect1;
    GameObject goEffect2;
    GameObject goEffect3;
    GameObject goEffect4;

    /// <summary>
    /// Position tweens of the four cards, filled in CreateUI from Item1 to Item4 so index i belongs
    /// to Item(i+1).
    /// </summary>
    TweenPosition[] arrTp = new TweenPosition[ITEM_MAX];

    void Awake()
    {
        CreateUI();
        // Registered after CreateUI because Init uses the card references that CreateUI fills.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", Init);
    }

    void OnDestroy()
    {
        // Stops the sequence Init started by name and drops the ShowUIToScreen handler, so the
        // event no longer reaches this destroyed panel.
        StopCoroutine("PlayEffect");
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", Init);
    }

    void CreateUI()
    {
        eightMatch = transform.FindChild("UI_Windon/Item1").GetComponent<AthleticsCenterPanelSubGameType>();
        fortyMatch = transform.FindChild("UI_Windon/Item2").GetComponent<AthleticsCenterPanelSubGameType>();
        bagRewardMatch = transform.FindChild("UI_Windon/Item3").GetComponent<AthleticsCenterPanelSubGameType>();
        allPeopleMatch = transform.FindChild("UI_Windon/Item4").GetComponent<AthleticsCenterPanelSubGameType>();

        for (int i = 0; i < arrTp.Length; i++)
        {
            string path = string.Format("UI_Windon/Item{0}", i + 1);
            // Each tween is stopped right after it is attached so the card stays in place until
            // PlayEffect starts it.
            Utils.AttachComponentByPath(ref arrTp[i], transform, path, false, true);
            Utils.StopUITween<TweenPosition>(arrTp[i], null, true, true, false);
        }

        Utils.AttachGameObjectByPath(ref goEffectPfb, transform, "UI_Windon/Effect/UI_JingJiZhongXin", false, true);
        // The template stays inactive; the clones made from it are switched on one by one in
        // CreateEffict.
        goEffectPfb.SetActive(false);

        Utils.AttachGameObjectByPath(ref goEffect1, eightMatch.gameObject.transform, "EffictPanel", false, true);
        Utils.AttachGameObjectByPath(ref goEffect2, fortyMatch.gameObject.transform, "EffictPanel", false, true);
        Utils.AttachGameObjectByPath(ref goEffect3, bagRewardMatch.gameObject.transform, "EffictPanel", false, true);
        Utils.AttachGameObjectByPath(ref goEffect4, allPeopleMatch.gameObject.transform, "EffictPanel", false, true);

        // Both the background and the close button pop this panel through On_Close.
        Utils.UIOnClick(gameObject, "bg", On_Close);
        Utils.UIOnClick(gameObject, "UI_Windon/btn_Close", On_Close);
    }

    private object Init(params object[] objs)
    {
        // ShowUIToScreen is broadcast for every panel, so any other panel ID leaves this one
        // untouched.
        int nPanelId = EventDispatcher.GetParamValue<int>(0, objs);
        if (nPanelId != CUIIDDefine.UI_ATHLETICSCENTER_PANEL_ID)
        {
            return null;
        }

        // Each card gets its room config for display and its own start callback, which the card
        // calls with itself when pressed.
        CXMLRoomUnitConfig eightRoom = CConfig.XMLRoom.GetRoomByType(EIGHMATCH);
        eightMatch.ShowData(eightRoom);
        eightMatch.On_Start = Btn_EightMatch;

        CXMLRoomUnitConfig fortyRoom = CConfig.XMLRoom.GetRoomByType(FORTYMATCH);
        fortyMatch.ShowData(fortyRoom);
        fortyMatch.On_Start = Btn_FortyMatch;

        CXMLRoomUnitConfig bagRoom = CConfig.XMLRoom.GetRoomByType(BAGREWARDMANCH);
        bagRewardMatch.ShowData(bagRoom);
        bagRewardMatch.On_Start = Btn_BagRewardMatch;

        CXMLRoomUnitConfig AllRoom = CConfig.XMLRoom.GetRoomByType(ALLPEOPLEMATCH);
        allPeopleMatch.ShowData(AllRoom);
        allPeopleMatch.On_Start = Btn_AllPeopleMatch;

        // Started by name so that StopCoroutine("PlayEffect") in OnDestroy can stop it.
        StartCoroutine("PlayEffect");

        return null;
    }

    IEnumerator PlayEffect()
    {
        for (int i = 0; i < arrTp.Length; i++)
        {
            // All four tweens start in the same frame; the effects then follow at 0.2, 0.4, 0.6
            // and 0.8 seconds.
            Utils.StartUITween<TweenPosition>(arrTp[i], null, true, true, false);
        }
        yield return new WaitForSeconds(0.2f);
        CreateEffict(goEffectPfb, goEffect1);
        yield return new WaitForSeconds(0.2f);
        CreateEffict(goEffectPfb, goEffect2);
        yield return new WaitForSeconds(0.2f);
        CreateEffict(goEffectPfb, goEffect3);
        yield return new WaitForSeconds(0.2f);
        CreateEffict(goEffectPfb, goEffect4);
    }

    void Update()
    {
        // Pressing A runs the whole sequence again, and each run adds one more effect clone to
        // every card.
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartCoroutine(PlayEffect());
        }
    }

    //八秒场竞赛按钮事件
    void Btn_EightMatch(AthleticsCenterPanelSubGameType sender) 
    {
        // The quick-game panel is opened with the chosen quick type already stored in CData.fight.
        CData.fight.m_nQuickGameType = CXMLFastMatchConfig.QUICK_TYPE.QUICK_EIGHT;
        CUIPanelContral.ShowQuickGamePanel();
    }

    //四十猴竞赛按钮事件
    void Btn_FortyMatch(AthleticsCenterPanelSubGameType sender)
    {
        CData.fight.m_nQuickGameType = CXMLFastMatchConfig.QUICK_TYPE.QUICK_FORTY;
        CUIPanelContral.ShowQuickGamePanel();
    }

    //红包赛按钮事件
    void Btn_BagRewardMatch(AthleticsCenterPanelSubGameType sender)
    {
        // This card and the all-people card do not open a panel here; they ask for a room server
        // login with their room type.
        CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_MATCH);
    }

    //全民赛
    void Btn_AllPeopleMatch(AthleticsCenterPanelSubGameType sender)
    {
        CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH);
    }

    void On_Close(GameObject go)
    {
        // Removes this panel from the UI manager's stack, whichever control was pressed.
        CUIManager.singleton.PopUIPanel(gameObject);
    }

    public void CreateEffict(GameObject go, GameObject effictPanel)
    {
        if (go != null)
        {
            // The clone is parented under the card's EffictPanel, takes the template's local
            // position and is then activated; a null template adds nothing.
            GameObject gObject = NGUITools.AddChild(effictPanel, go);
            gObject.transform.localPosition = go.transform.localPosition;
            gObject.SetActive(true);
        }
    }
}
