/*
 * Keeps monthly daily sign-in state and sends the sign-in and make-up sign-in requests.
 * QuerySignin is answered through SaveSignin, which overwrites the whole state. SigninRequest and
 * BuSignRequest pair with ParserSignin and ParserBuSignin, which apply the award. In both parsers,
 * award id 0 is money, 1 is gems and any other id is passed to the item store as an item id.
 */
using UnityEngine;
using Network;

public enum SIGNIN_REWARD_TYPE {
    SIGNIN_REWARD_REFRESH = 0,		//刷新奖励
    SIGNIN_REWARD_BASIC = 1,		//基本奖励
    SIGNIN_REWARD_VIP = 2,			//VIP奖励
    SIGNIN_REWARD_FIXATION = 3,		//固定奖励
};

public class CSigninData : Singleton<CSigninData>  {
    int m_unSignNum;			//0 基本签到次数 
    bool m_unIsTodaySign;		//1 玩家是否已签到：0-未签到；1-已签到 

    int m_unCurrentMonth;		//3 当前处于那个月(数值格式：1126 意思11月26日) 

    int m_unRetroactiveDayNum;	//4 玩家当月补签次数
    bool m_unIsTodayTroactive;	//5 玩家今天是否补签过 

    int m_CostDiamond;			//消耗的钻石

    public int SignNum { get { return m_unSignNum; } }
    public bool IsTodaySign { get { return m_unIsTodaySign; } set { m_unIsTodaySign = value; } }
    public int RetroactiveDayNum { get { return m_unRetroactiveDayNum; } }
    public bool IsTodayTroactive { get { return m_unIsTodayTroactive; } set { m_unIsTodayTroactive = value; } }
    public int CostDiamond { get { return m_CostDiamond; } }


    public void QuerySignin() {
        CMsgMonthDailySign msg = new CMsgMonthDailySign();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void SaveSignin(stMonthDailySign st) {
        m_unSignNum = (int)st.unSignNum;
        // Any nonzero value counts as signed.
        m_unIsTodaySign = st.unIsTodaySign == 0 ? false : true;
        m_unCurrentMonth = (int)st.unCurrentMonth;
        m_unRetroactiveDayNum = (int)st.unRetroactiveDayNum;
        m_unIsTodayTroactive = st.unIsTodayTroactive == 0 ? false : true;
    }

    public int GetCurrentMonth() {
        return m_unCurrentMonth;
    }

    /// <summary>
    /// 请求签到
    /// </summary>
    public void SigninRequest() {
        CMsgGainMonthDailySignAward msg = new CMsgGainMonthDailySignAward();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Besides marking today as signed, this also sets the make-up flag, so after a normal sign-in
    /// IsTodayTroactive reads true as well.
    /// </summary>
    public void ParserSignin(stGainMonthDailySignAward st) {
        int id = (int)st.unAwardID;
        int itemNum = (int)st.unAwardNum;
        // For example, id 0 with 500 adds 500 money, while id 1005 with 2 passes item 1005 and
        // count 2 to UpdateItemNum.
        if (id == 0) {
            CData.playerInfo.ChangeMoney(itemNum);
        } else if (id == 1) {
            CData.playerInfo.ChangeEMoney(itemNum);
        } else {
            CData.item.UpdateItemNum(id, itemNum);
        }
        m_unSignNum = (int)st.unSignNum;
        IsTodayTroactive = true;
        IsTodaySign = true;
    }

    /// <summary>
    /// 请求补签
    /// </summary>
    public void BuSignRequest() {
        CMsgRetroactive msg = new CMsgRetroactive();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Unlike ParserSignin, this does not touch IsTodaySign or IsTodayTroactive; it updates counts
    /// and charges the make-up cost.
    /// </summary>
    public void ParserBuSignin(stRetroactive st) {
        int id = (int)st.unAwardID;
        int itemNum = (int)st.unAwardNum;
        if (id == 0) {
            CData.playerInfo.ChangeMoney(itemNum);
        } else if (id == 1) {
            CData.playerInfo.ChangeEMoney(itemNum);
        } else {
            CData.item.UpdateItemNum(id, itemNum);
        }
        m_unSignNum = (int)st.unSignNum;
        m_unRetroactiveDayNum = (int)st.unRetroactiveDayNum;
        m_CostDiamond = (int)st.unCostGem;
        // The cost is deducted after the award is applied, so a gem award of 20 with a cost of 50
        // changes gems by -30 overall. m_CostDiamond keeps only the latest cost.
        CData.playerInfo.ChangeEMoney(-m_CostDiamond);
    }

}
