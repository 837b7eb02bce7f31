/*
 * Holds one match card: it forwards a press on the card or its start button to the On_Start
 * callback that the owning panel sets, and shows the opening times from a room config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//各个子游戏模块

public class AthleticsCenterPanelSubGameType : MonoBehaviour
{
    public Action<AthleticsCenterPanelSubGameType> On_Start;
    private UILabel startTime1;
    private UILabel startTime2;
    private ExButton btn_Start;

    void Awake()
    {
        btn_Start = transform.FindChild("btn_Start").GetComponent<ExButton>();
        // Both the start button and the card itself call On_BtnClick, so a press anywhere on the
        // card starts the match.
        UIEventListener.Get(btn_Start.gameObject).onClick = On_BtnClick;

        Utils.UIOnClick(gameObject, On_BtnClick);
    }

    public void ShowData(CXMLRoomUnitConfig data)
    {
        if (data == null)
        {
            return;
        }
        startTime1 = null;
        startTime2 = null;

        List<string> lstOpen = data.listOpenTime;
        List<string> lstEndTime = data.listEndTime;

        startTime1 = transform.FindChild("time1").GetComponent<UILabel>();
        startTime2 = transform.FindChild("time2").GetComponent<UILabel>();

        // One open/end pair fills time1 and hides time2; two pairs fill both, e.g. "09:30:00" and
        // "12:00:00" give "09:30-12:00". Any other count leaves the labels as they were.
        if (lstOpen.Count == 1 && lstEndTime.Count == 1)
        {
            startTime1.text = StrTime(lstOpen[0]) + "-"+ StrTime(lstEndTime[0]);
            startTime2.gameObject.SetActive(false);
        }
        else if (lstOpen.Count == 2 && lstEndTime.Count == 2)
        {
            startTime1.text = StrTime(lstOpen[0]) + "-" + StrTime(lstEndTime[0]);
            startTime2.text = StrTime(lstOpen[1]) + "-" + StrTime(lstEndTime[1]);
        }
    }

    void On_BtnClick(GameObject go)
    {
        if (On_Start != null)
        {
            On_Start(this);
        }
    }

    string StrTime(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        string[] arrTime = str.Split(':');
        if (arrTime != null && arrTime.Length == 3)
        {
            return arrTime[0] + ":" + arrTime[1];
        }
        return string.Empty;
    }
}
