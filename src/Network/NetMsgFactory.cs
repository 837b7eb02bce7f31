/*
 * Maps each incoming message id to a constructor for the class that decodes it, then builds and
 * reads the message in one call. CreateNewNetMsg rejects a null packet, an id missing from the
 * table and an oversized body before anything is constructed, so no decoder ever sees those. Read
 * runs here, straight after construction, while Process is left to the caller. Several ids share
 * one class, such as CRecvLogin, CRecvForgeGunInfo, CRecvTaskReward and CRecvExchangeTelCard; a
 * class that must act differently per id tells them apart through GetMsgType.
 */
using System;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// Turns a received packet into the message that decodes its body. A reply carries the id of
    /// its request, a push one of the MSGFILTER *_NOTICE ids; each incoming id has one row below.
    /// </summary>
    public class NetMsgFactory
    {
        /// <summary>
        /// Filled once by a collection initializer when the type is first used. Each row calls
        /// Dictionary.Add, so an id listed twice throws, and NetMsgFactory then fails with a
        /// TypeInitializationException on every use. Literal and MSGFILTER keys share one key
        /// space, so a literal equal to an enum value counts as a duplicate. Every delegate builds
        /// a new object, so one message never reuses another's struct or list.
        /// </summary>
        static Dictionary<ushort, Func<NetPacket, NetMsgBase>> s_mapNetMsg = new Dictionary<ushort, Func<NetPacket, NetMsgBase>>()
        {
            { (ushort)MSGFILTER.KEEP_LIVE,                  p => new CRecvKeepLive(p) },
            { (ushort)MSGFILTER.LOBBY_LOGIN_REQ,            p => new CRecvLogin(p) },
            { (ushort)MSGFILTER.LOBBY_RECONNECT_REQ,        p => new CRecvLogin(p) },
            { (ushort)MSGFILTER.BASE_RECONNECT_REQ,         p => new CRecvLogin(p) },
            { (ushort)MSGFILTER.LOBBY_USER_AUTHEN_NOTICE,   p => new CRecvUserAuthen(p) },
            { (ushort)MSGFILTER.LOBBY_CREATE_CHARACTER_REQ, p => new CRecvCreateRole(p) },
            { (ushort)MSGFILTER.LOBBY_DAILY_PAYMENT_REQ,    p => new CRecvDailyPayment(p) },
            { (ushort)MSGFILTER.PLAYCARD_DAILY_PAYMENT_REQ, p => new CRecvDailyPaymentRoom(p) },
            { 990,                                          p => new CRecvEnterRoom(p) },
            { (ushort)MSGFILTER.PLAYCARD_ENTER_ROOM_SUCCESS_NOTICE, p => new CRecvEnterRoomSuccess(p) },
            { (ushort)MSGFILTER.PLAYCARD_PLAYER_EXTRA_INFO_NOTICE,  p => new CRecvPlayerExtraInfo(p) },
            { (ushort)MSGFILTER.PLAYCARD_PLAYER_LEVEL_NOTICE,       p => new CRecvPlayerLevel(p) },
            // fight room
            { 1005,                                                  p => new CRecvShot(p) },
            { (ushort)MSGFILTER.PLAYCARD_SHOT_FAIL_NOTICE,           p => new CRecvShotFail(p) },
            { 1006,                                                  p => new CRecvShotNet(p) },
            { (ushort)MSGFILTER.PLAYCARD_CHANGEBET,                  p => new CRecvChangeBet(p) },
            { (ushort)MSGFILTER.PLAYCARD_HEART_BEAT_NOTICE,          p => new CRecvHeartBeat(p) },
            { (ushort)MSGFILTER.PLAYCARD_TOLLGATE_NOTICE,            p => new CRecvTollGate(p) },
            { (ushort)MSGFILTER.PLAYCARD_SPE_FISH_CREATE_NOTICE,     p => new CRecvSpeFishCreate(p) },
            { (ushort)MSGFILTER.PLAYCARD_USE_EQUIPMENT_NOTICE,       p => new CRecvUseEquipment(p) },
            { (ushort)MSGFILTER.PLAYCARD_PLAYER_MONEY_ADD_NOTICE,    p => new CRecvPlayerMoneyAdd(p) },
            { 1024,                                                  p => new CRecvUseProp(p) },
            { (ushort)MSGFILTER.PLAYCARD_GUN_STATUS_APPEAR_NOTICE,   p => new CRecvGunStatusAppear(p) },
            { (ushort)MSGFILTER.PLAYCARD_GUN_STATUS_DISAPPEAR_NOTICE, p => new CRecvGunStatusDisappear(p) },
            { (ushort)MSGFILTER.PLAYCARD_ESCAPE_NOTICE,              p => new CRecvEscape(p) },
            { (ushort)MSGFILTER.PLAYCARD_KICK_OUT_NOTICE,            p => new CRecvKickOut(p) },
            { (ushort)MSGFILTER.RETURN_TO_LOBBY_REQ,                 p => new CRecvReturnLobby(p) },
            // fight room: extras (chat, cannon, gun unlock, props, skills, free draw)
            { (ushort)MSGFILTER.PLAYCARD_CHAT_REQ,                   p => new CRecvPlayerChat(p) },
            { (ushort)MSGFILTER.PLAYCARD_CHAT_FACE_REQ,              p => new CRecvPlayerChatFace(p) },
            { (ushort)MSGFILTER.PLAYCARD_UPDATE_EQUIPMENT,           p => new CRecvUpdateEquipment(p) },
            { 1044,                                                  p => new CRecvNextUnlockBet(p) },
            { (ushort)MSGFILTER.PLAYCARD_BUY_PROP,                   p => new CRecvBuyProp(p) },
            { (ushort)MSGFILTER.PLAYCARD_FISH_STATUS_APPEAR_NOTICE,  p => new CRecvFishStatusAppear(p) },
            { (ushort)MSGFILTER.PLAYCARD_KILL_FISH,                  p => new CRecvReleaseFish(p) },
            { 1039,                                                  p => new CRecvBombNet(p) },
            { 1041,                                                  p => new CRecvElectricNet(p) },
            { (ushort)MSGFILTER.PLAYCARD_USE_SKILL,                  p => new CRecvUseSkill(p) },
            { 1048,                                                  p => new CRecvGetFreeLotteryInfo(p) },
            { 1051,                                                  p => new CRecvFreeLotteryDraw(p) },
            { (ushort)MSGFILTER.BULL_NOTICE,                         p => new CRecvBullNotice(p) },
            // shop, bag, recharge, forge
            { (ushort)MSGFILTER.LOBBY_GET_PROP_AND_EQUIP_REQ, p => new CRecvPropAndEquip(p) },
            { (ushort)MSGFILTER.LOBBY_BUY_ITEM_REQ,           p => new CRecvBuyItem(p) },
            { (ushort)MSGFILTER.LOBBY_EQUIP_GUN_REQ,          p => new CRecvEquipGun(p) },
            { 332,                                            p => new CRecvSendPresent(p) },
            { 335,                                            p => new CRecvGetNickName(p) },
            { 353,                                            p => new CRecvForgeGunInfo(p) },
            { 354,                                            p => new CRecvForgeGunInfo(p) },
            { 355,                                            p => new CRecvDecomposeMaterial(p) },
            { (ushort)MSGFILTER.CHARGE_CHECK_IN_FULL_NOTICE,  p => new CRecvCheckInFull(p) },
            { (ushort)MSGFILTER.CHARGE_SYN_RECORD_NOTICE,     p => new CRecvSynChargeRecord(p) },
            // tasks, mail, rank, exchange, message board
            { 360,                                                  p => new CRecvTaskNewerWhether(p) },
            { 361,                                                  p => new CRecvTaskNewer(p) },
            { 362,                                                  p => new CRecvTaskEveryday(p) },
            { 363,                                                  p => new CRecvTaskReward(p) },
            { 364,                                                  p => new CRecvTaskReward(p) },
            { 370,                                                  p => new CRecvRequestMailsNum(p) },
            { 371,                                                  p => new CRecvRequestMails(p) },
            { 372,                                                  p => new CRecvPickUpMail(p) },
            { (ushort)MSGFILTER.LOBBY_NEW_MAIL_NOTICE,              p => new CRecvNewMail(p) },
            { 470,                                                  p => new CRecvRankingListNum(p) },
            { 471,                                                  p => new CRecvRankingListInfo(p) },
            { (ushort)MSGFILTER.LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ, p => new CRecvInitExchangeFishTicket(p) },
            { 78,                                                   p => new CRecvExchangeFishTicket(p) },
            { (ushort)MSGFILTER.CHARGE_CARD_STORAGE_REQ,            p => new CRecvTelcardStorage(p) },
            { (ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_REQ,           p => new CRecvExchangeTelCard(p) },
            { (ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_QUERY_REQ,     p => new CRecvExchangeTelCard(p) },
            { (ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_LIST_REQ,      p => new CRecvMessageBoard(p) },
            { (ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_REQ,           p => new CRecvPlayerMessage(p) },
            { (ushort)MSGFILTER.LOBBY_SYNC_PLAYER_MESSAGE_NOTICE,   p => new CRecvSyncPlayerMessage(p) },
            // sign-in, daily rewards, VIP, settings, guide
            { (ushort)MSGFILTER.LOBBY_MONTH_DAILY_SIGN_REQ,            p => new CRecvMonthDailySign(p) },
            { (ushort)MSGFILTER.LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ, p => new CRecvGainMonthDailySignAward(p) },
            { 79,                                                      p => new CRecvRetroactive(p) },
            { 410,                                                     p => new CRecvContinueLoginReward(p) },
            { 81,                                                      p => new CRecvDailyLottery(p) },
            { 80,                                                      p => new CRecvVipLottery(p) },
            { (ushort)MSGFILTER.LOBBY_ACTIVATION_CODE_REQ,             p => new CRecvActivationCode(p) },
            { (ushort)MSGFILTER.LOBBY_CHANGE_NAME_REQ,                 p => new CRecvChangeName(p) },
            { (ushort)MSGFILTER.LOBBY_NEW_GUIDE_REWARD_OPTION,         p => new CRecvNewbieGuideReward(p) },
            // matches
            { (ushort)MSGFILTER.PLAYCARD_MYSELF_EXTRA_NOTICE,        p => new CRecvMyselfExtra(p) },
            { 1056,                                                  p => new CRecvMatchRankInfo(p) },
            { 1061,                                                  p => new CRecvAllPeopleMatchRankInfo(p) },
            { (ushort)MSGFILTER.PLAYCARD_MATCH_SIGN_UP_REQ,          p => new CRecvMatchSignUp(p) },
            { (ushort)MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_SIGN_UP_REQ, p => new CRecvAllPeopleMatchSignUp(p) },
            { (ushort)MSGFILTER.PLAYCARD_MATCH_USER_END_NOTICE,      p => new CRecvMatchUserEnd(p) },
            { (ushort)MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_USER_END_NOTICE, p => new CRecvAllPeopleMatchUserEnd(p) },
            { (ushort)MSGFILTER.PLAYCARD_MATCH_TASK_START_NOTICE,    p => new CRecvMatchTaskStart(p) },
            { (ushort)MSGFILTER.PLAYCARD_MATCH_TASK_FINISH_NOTICE,   p => new CRecvMatchTaskFinish(p) },
            { (ushort)MSGFILTER.PLAYCARD_FAST_MATCH_STATUS_NOTICE,   p => new CRecvFastMatchStatus(p) },
            { (ushort)MSGFILTER.PLAYCARD_FAST_MATCH_RANK_NOTICE,     p => new CRecvFastMatchRankNotice(p) },
            { (ushort)MSGFILTER.PLAYCARD_FAST_MATCH_RANK_INFO_NOTICE, p => new CRecvFastMatchRankInfo(p) },
        };

        /// <summary>
        /// Null for an id nobody handles and for a message too large for NetMsgBase's buffer;
        /// NetReader drops both.
        /// </summary>
        public static NetMsgBase CreateNewNetMsg(NetPacket packet)
        {
            Func<NetPacket, NetMsgBase> create;
            // The id is cast to ushort to match the keys; if msgId is a wider type, only its low
            // 16 bits are looked up, so 65896 (65536 + 360) would find the row for 360. A null
            // packet and an unknown id both return null before anything is allocated.
            if (packet == null || !s_mapNetMsg.TryGetValue((ushort)packet.msgId, out create))
            {
                return null;
            }

            // A null body passes this check and the message is still built. The limit is
            // exclusive, so a body exactly MAX_MSG_SIZE long is accepted.
            if (packet.data != null && packet.data.Length > NetDefine.MAX_MSG_SIZE)
            {
                return null;
            }

            // create cannot give null here, since every row constructs an object.
            NetMsgBase msg = create(packet);
            // The bool Read returns is not looked at, so the message is returned whatever Read
            // reports; every Read in CRecvSocial returns true anyway.
            msg.Read();
            // The caller gets a decoded message whose Process has not yet run.
            return msg;
        }
    }
}
