// Stand-in for the game server: one client connection. Speaks the client's wire format: a 6-byte
// header (0x03, 0x00, big-endian total size, little-endian id), little-endian bodies, and each
// direction XORed with its own running position of the TEncryptServer key table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Network;

namespace GameServer
{
    public partial class Session
    {
        const int HEAD_SIZE = 6;

        /// <summary>
        /// Request id → handler. Each feature adds its rows here; an id without a row is logged
        /// and left unanswered.
        /// </summary>
        static readonly Dictionary<ushort, Action<Session, NetMsgBase>> s_mapHandler = new Dictionary<ushort, Action<Session, NetMsgBase>>()
        {
            { (ushort)MSGFILTER.KEEP_LIVE,                  (s, m) => s.Send(NewMsg(MSGFILTER.KEEP_LIVE)) },
            { (ushort)MSGFILTER.LOBBY_LOGIN_REQ,            Lobby.OnLogin },
            { (ushort)MSGFILTER.LOBBY_RECONNECT_REQ,        Lobby.OnLobbyReconnect },
            { (ushort)MSGFILTER.BASE_RECONNECT_REQ,         Lobby.OnRoomReconnect },
            { (ushort)MSGFILTER.LOBBY_CREATE_CHARACTER_REQ, Lobby.OnCreateRole },
            { (ushort)MSGFILTER.LOBBY_DAILY_PAYMENT_REQ,    Lobby.OnDailyPayment },
            { (ushort)MSGFILTER.PLAYCARD_DAILY_PAYMENT_REQ, Lobby.OnDailyPayment },
            { Lobby.ENTER_ROOM_REQ,                         Lobby.OnEnterRoom },
            // fight room
            { 1005,                                         Room.OnShot },
            { 1006,                                         Room.OnShotNet },
            { (ushort)MSGFILTER.PLAYCARD_CHANGEBET,         Room.OnChangeBet },
            { (ushort)MSGFILTER.RETURN_TO_LOBBY_REQ,        Room.OnReturnLobby },
            { 1024,                                         Room.OnUseProp },
            // fight room: extras (chat, cannon, gun unlock, props, skills, free draw)
            { (ushort)MSGFILTER.PLAYCARD_CHAT_REQ,          Room.OnChat },
            { (ushort)MSGFILTER.PLAYCARD_CHAT_FACE_REQ,     Room.OnChatFace },
            { (ushort)MSGFILTER.PLAYCARD_UPDATE_EQUIPMENT,  Room.OnUpdateEquipment },
            { 1044,                                         Room.OnNextUnlockBet },
            { (ushort)MSGFILTER.PLAYCARD_BUY_PROP,          Room.OnBuyProp },
            { 1084,                                         Room.OnFreeze },
            { 1085,                                         Room.OnFreezeNet },
            { (ushort)MSGFILTER.PLAYCARD_KILL_FISH,         Room.OnReleaseFish },
            { 1039,                                         Room.OnBombFish },
            { 1041,                                         Room.OnElectricFish },
            { (ushort)MSGFILTER.PLAYCARD_USE_SKILL,         Room.OnUseSkill },
            { 1048,                                         Room.OnGetFreeLotteryInfo },
            { 1051,                                         Room.OnFreeLotteryDraw },
            // shop, bag, recharge, forge
            { (ushort)MSGFILTER.LOBBY_GET_PROP_AND_EQUIP_REQ, Shop.OnBagQuery },
            { (ushort)MSGFILTER.LOBBY_BUY_ITEM_REQ,           Shop.OnBuyItem },
            { (ushort)MSGFILTER.LOBBY_EQUIP_GUN_REQ,          Shop.OnEquipGun },
            { 332,                                            Shop.OnSendPresent },
            { 335,                                            Shop.OnGetNickName },
            { 353,                                            Shop.OnForgeGunInfo },
            { 354,                                            Shop.OnForgeGun },
            { 355,                                            Shop.OnDecompose },
            { 380,                                            Shop.OnVipDailyGift },
            { 383,                                            Shop.OnMonthCardReward },
            // tasks, mail, rank, exchange, message board
            { 360,                                                  Social.OnTaskNewerWhether },
            { 361,                                                  Social.OnTaskNewer },
            { 362,                                                  Social.OnTaskEveryday },
            { 363,                                                  Social.OnTaskNewerReward },
            { 364,                                                  Social.OnTaskEverydayReward },
            { 370,                                                  Social.OnRequestMailsNum },
            { 371,                                                  Social.OnRequestMails },
            { 372,                                                  Social.OnPickUpMail },
            { 470,                                                  Social.OnRankingListNum },
            { 471,                                                  Social.OnRankingListInfo },
            { (ushort)MSGFILTER.LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ, Social.OnInitExchangeFishTicket },
            { 78,                                                   Social.OnExchangeFishTicket },
            { (ushort)MSGFILTER.CHARGE_CARD_STORAGE_REQ,            Social.OnTelcardStorage },
            { (ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_REQ,           Social.OnExchangeTelCard },
            { (ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_QUERY_REQ,     Social.OnExchangeTelCardRecord },
            { (ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_LIST_REQ,      Social.OnPlayerMessageList },
            { (ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_REQ,           Social.OnPlayerMessage },
            // sign-in, daily rewards, VIP, settings, guide
            { (ushort)MSGFILTER.LOBBY_MONTH_DAILY_SIGN_REQ,            Daily.OnMonthDailySign },
            { (ushort)MSGFILTER.LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ, Daily.OnGainMonthDailySignAward },
            { Daily.RETROACTIVE_REQ,                                   Daily.OnRetroactive },
            { Daily.CONTINUE_LOGIN_REWARD_REQ,                         Daily.OnContinueLoginReward },
            { Daily.DAILY_LOTTERY_REQ,                                 Daily.OnDailyLottery },
            { Daily.VIP_LOTTERY_REQ,                                   Daily.OnVipLottery },
            { (ushort)MSGFILTER.LOBBY_ACTIVATION_CODE_REQ,             Daily.OnActivationCode },
            { (ushort)MSGFILTER.LOBBY_CHANGE_NAME_REQ,                 Daily.OnChangeName },
            { (ushort)MSGFILTER.LOBBY_NEW_GUIDE_PROCESS_OPTION,        Daily.OnNewGuideProcess },
            { (ushort)MSGFILTER.LOBBY_NEW_GUIDE_REWARD_OPTION,         Daily.OnNewGuideReward },
            // matches
            { Match.MATCH_RANK_REQ,                         Match.OnMatchRankInfo },
            { Match.ALL_PEOPLE_RANK_REQ,                    Match.OnAllPeopleRankInfo },
            { (ushort)MSGFILTER.PLAYCARD_MATCH_SIGN_UP_REQ, Match.OnMatchSignUp },
            { (ushort)MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_SIGN_UP_REQ, Match.OnAllPeopleSignUp },
        };

        private readonly GameServer m_server;
        private readonly TcpClient m_client;
        private readonly NetworkStream m_stream;
        // Decrypt follows the client's sending position, Encrypt its receiving one; both start at
        // 0 on a new connection, as the client's StartService does.
        private readonly TEncryptServer m_cipher = new TEncryptServer();
        private readonly object m_sendLock = new object();

        public GameServer server { get { return m_server; } }
        public Player player;
        // The seat taken by the last enter-room request.
        public byte ucTablePos;

        public Session(GameServer server, TcpClient client)
        {
            m_server = server;
            m_client = client;
            m_client.NoDelay = true;
            m_stream = client.GetStream();
            m_cipher.StartService();
        }

        public void Start()
        {
            new Thread(ReadLoop) { IsBackground = true, Name = "GameServer.session" }.Start();
        }

        public void Close()
        {
            try { m_client.Close(); } catch (Exception) { }
        }

        public static NetMsgBase NewMsg(MSGFILTER eId)
        {
            return NewMsg((ushort)eId);
        }

        public static NetMsgBase NewMsg(ushort usId)
        {
            NetMsgBase msg = new NetMsgBase();
            msg.Init(usId);
            return msg;
        }

        public void Send(NetMsgBase msg)
        {
            int nSize = (ushort)msg.GetSize();
            byte[] data = new byte[nSize];
            data[0] = NetDefine.DEFAULT_MSGFLAG_HEAD;
            data[1] = NetDefine.DEFAULT_MSGFLAG_ENCRYPT;
            data[2] = (byte)(nSize >> 8);
            data[3] = (byte)nSize;
            data[4] = (byte)msg.GetMsgType();
            data[5] = (byte)((ushort)msg.GetMsgType() >> 8);
            Array.Copy(msg.m_szBuf, 0, data, HEAD_SIZE, nSize - HEAD_SIZE);
            lock (m_sendLock)
            {
                m_cipher.Encrypt(data, data.Length);
                try
                {
                    m_stream.Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        void ReadLoop()
        {
            byte[] buf = new byte[64 * 1024];
            byte[] tmp = new byte[NetDefine.MAX_MSG_SIZE];
            int nLen = 0;
            try
            {
                while (true)
                {
                    int nRead = m_stream.Read(tmp, 0, Math.Min(tmp.Length, buf.Length - nLen));
                    if (nRead <= 0)
                    {
                        break;
                    }
                    m_cipher.Decrypt(tmp, nRead);
                    Array.Copy(tmp, 0, buf, nLen, nRead);
                    nLen += nRead;

                    int nPos = 0;
                    while (nLen - nPos >= HEAD_SIZE)
                    {
                        int nSize = (buf[nPos + 2] << 8) | buf[nPos + 3];
                        ushort usId = (ushort)(buf[nPos + 4] | (buf[nPos + 5] << 8));
                        if (nSize < HEAD_SIZE)
                        {
                            nSize = HEAD_SIZE;
                        }
                        if (nLen - nPos < nSize)
                        {
                            break;
                        }
                        byte[] body = new byte[nSize - HEAD_SIZE];
                        Array.Copy(buf, nPos + HEAD_SIZE, body, 0, body.Length);
                        nPos += nSize;
                        Dispatch(usId, nSize, body);
                    }
                    Array.Copy(buf, nPos, buf, 0, nLen - nPos);
                    nLen -= nPos;
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
            }
            Close();
            m_server.OnSessionEnd(this);
            m_server.Log("session closed" + (player != null ? " (" + player.strAccount + ")" : string.Empty));
        }

        void Dispatch(ushort usId, int nSize, byte[] body)
        {
            Action<Session, NetMsgBase> handler;
            if (!s_mapHandler.TryGetValue(usId, out handler) || body.Length > NetDefine.MAX_MSG_SIZE)
            {
                m_server.Log(string.Format("unhandled request {0} ({1} bytes)", MsgName(usId), nSize));
                return;
            }
            if (usId != (ushort)MSGFILTER.KEEP_LIVE)
            {
                m_server.Log(string.Format("request {0}", MsgName(usId)));
            }
            handler(this, new NetMsgBase((short)nSize, (short)usId, body));
        }

        static string MsgName(ushort usId)
        {
            return Enum.IsDefined(typeof(MSGFILTER), usId) ? ((MSGFILTER)usId).ToString() : usId.ToString();
        }
    }
}
