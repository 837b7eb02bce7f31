/*
 * Handles the daily payment button. A click checks the cached daily payment status: a blocking
 * status shows its message, and only Normal sends the receive request. The server reply arrives
 * later as "dailyPaymentReceiveBack". This component listens for it from Awake until OnDestroy and
 * shows the awarded coins.
 */
using UnityEngine;

public class MainHUDMainPanelSubDailyPayment : MonoBehaviour
{
	void Awake()
	{
        EventDispatcher.GameWorld.Regist("dailyPaymentReceiveBack", OnDailyPaymentReceiveBack);
	}

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("dailyPaymentReceiveBack", OnDailyPaymentReceiveBack);
    }

    object OnDailyPaymentReceiveBack(object[] objs)
    {
        // The first event parameter is read as a uint coin amount for the message.
        uint coins = EventDispatcher.GetParamValue<uint>(0, objs);
        string txt = CConfig.CString.FormatStr("daily_payment_award_gold", coins);
        VoidDelegateEventHandler vdeh = CData.playerInfo.QuickEnterRoom;
        // QuickEnterRoom is passed in both callback slots, so closing the message either way leads
        // to the same room entry.
        CUIPanelContral.ShowCommonConfirmPanel(1, txt, vdeh, vdeh, null, true);

        return null;
    }


    public void OnBtnClick()
    {
        // Any status that none of the branches below matches is ignored.
        CPlayerInfoData.DailyPaymentData data = CData.playerInfo.dailyPaymentData;
        if (data.status == CPlayerInfoData.DailyPaymentStatus.GoldTooMuch)
        {
            string txt = CConfig.CString.GetStr("daily_payment_gold_too_much");
            CUIPanelContral.ShowCommonConfirmPanel(1, txt, null, null, null, true);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.InsufficientLevel)
        {
            string txt = CConfig.CString.GetStr("daily_payment_insufficient_level");
            CUIPanelContral.ShowCommonConfirmPanel(1, txt, null, null, null, true);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.NotTimes)
        {
            string txt = CConfig.CString.GetStr("daily_payment_not_times");
            CUIPanelContral.ShowCommonConfirmPanel(1, txt, null, null, null, true);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.Normal)
        {
            // The award is not shown here; it appears when the reply event reaches
            // OnDailyPaymentReceiveBack.
            CData.playerInfo.ReceiveDailyPayment();
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.TooEarly)
        {
            string txt = CConfig.CString.GetStr("daily_payment_too_early");
            CUIPanelContral.ShowCommonConfirmPanel(1, txt, null, null, null, true);
        }
    }
}
