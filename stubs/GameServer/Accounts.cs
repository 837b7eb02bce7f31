// Stand-in for the game server: the accounts and their players, kept in memory and, when a file
// is given, saved to it so a restarted server still knows them (and their reconnect tokens).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class Player
    {
        // What a new account starts with.
        public const uint START_MONEY = 1000;
        public const uint START_RED_GEM = 10;
        public const uint START_LEVEL = 1;
        public const uint START_GUN_BET = 1;
        public const uint START_RELIEF_TIMES = 3;

        // Relief gold: for a role of at least this level whose money is at most the limit, this
        // much, the day's times apart by the wait.
        public const uint RELIEF_MIN_LEVEL = 1;
        public const uint RELIEF_MONEY_LIMIT = 0;
        public const uint RELIEF_MONEY = 1000;
        public const int RELIEF_WAIT_SECONDS = 60;

        // roleUp.xml's top level; its rows need exp = 100 * lv * lv each.
        public const uint MAX_LEVEL = 10;
        const uint LEVEL_EXP_FACTOR = 100;

        public string strAccount = string.Empty;
        public int nUserID;
        public string strToken = string.Empty;
        public bool bRoleCreated;
        public string strName = string.Empty;
        public uint unSex;
        public uint unMoney = START_MONEY;
        public uint unRedGem = START_RED_GEM;
        public uint unLevel = START_LEVEL;
        public uint unExperience;
        public uint unGunBetValue = START_GUN_BET;
        public uint unTotalInfullNum;
        public uint unRemainReceiveTimes = START_RELIEF_TIMES;
        public long nReliefNextTime;
        public uint unEquipGunSeatId;
        public uint unContinousLoginDays;
        public bool bTodayFirstLogin;
        public DateTime dateLastLogin = DateTime.MinValue;
        public uint unLastEnterRoomType;
        public string strNewbieInfo = string.Empty;

        // fight room: extras (the golden fish party: golden fish caught, the pool, the catch the
        // next draw needs; -1 before the first draw, which needs freedraw.xml's fristnum)
        public uint unPhoneAwardPool;
        public uint unPhoneAwardCatched;
        public int nPhoneAwardNeedCatch = -1;

        // shop, bag, recharge, forge
        public Dictionary<int, uint> dictItem = new Dictionary<int, uint>();   // bag: item id -> count
        public List<Equip> lstEquip = new List<Equip>();    // cannons
        public uint unNextEquipUUID = 1;
        public DateTime dateMonthCardEnd = DateTime.MinValue;
        public DateTime dateMonthCardReward = DateTime.MinValue;    // the day the month card's reward was last taken
        public DateTime dateVipDailyGift = DateTime.MinValue;       // the day the VIP gift was last taken
        public Dictionary<int, uint> dictChargeRecord = new Dictionary<int, uint>();   // recharge pack -> times bought

        // tasks, mail, rank, exchange, message board
        public int[] arrNoviceTask;                         // current task of novice types 1-3; 0 once done
        public int[] arrNoviceNum = new int[3];             // progress of that task
        public DateTime dateDaily = DateTime.MinValue;      // the day lstDailyTask was dealt
        public List<DailyTask> lstDailyTask = new List<DailyTask>();
        public List<Mail> lstMail = new List<Mail>();
        public uint unNextMailID = 1;
        public bool bWelcomeMail;
        public List<Telcard> lstTelcard = new List<Telcard>();
        public DateTime dateTelcard = DateTime.MinValue;    // the day unTelcardToday counts
        public uint unTelcardToday;

        // matches
        public MatchRecord matchGrandPrix = new MatchRecord();
        public MatchRecord matchAllPeople = new MatchRecord();
        public int nGrandPrixRewardWeek;                    // the week whose grand prix rank reward was mailed

        /// <summary>
        /// The experience at which a level goes up: roleUp.xml's rows up to the next level summed,
        /// as the client's bag bar counts them.
        /// </summary>
        public static uint LevelUpExperience(uint unLevel)
        {
            uint unExp = 0;
            for (uint i = 1; i <= unLevel + 1; i++)
            {
                unExp += LEVEL_EXP_FACTOR * i * i;
            }
            return unExp;
        }

        /// <summary>
        /// Adds the experience; true when the level went up.
        /// </summary>
        public bool AddExperience(uint unExp)
        {
            uint unOldLevel = unLevel;
            unExperience += unExp;
            while (unLevel < MAX_LEVEL && unExperience >= LevelUpExperience(unLevel))
            {
                unLevel++;
            }
            return unLevel != unOldLevel;
        }

        /// <summary>
        /// Counts the login into the run of consecutive days: a login on the day after the last
        /// one extends the run, a later one starts it again.
        /// </summary>
        public void OnLogin(DateTime now)
        {
            DateTime today = now.Date;
            bTodayFirstLogin = dateLastLogin.Date != today;
            if (bTodayFirstLogin)
            {
                unRemainReceiveTimes = START_RELIEF_TIMES;
            }
            if (dateLastLogin.Date == today.AddDays(-1))
            {
                unContinousLoginDays++;
            }
            else if (bTodayFirstLogin)
            {
                unContinousLoginDays = 1;
            }
            dateLastLogin = now;
        }

        // sign-in, daily rewards, VIP, settings, guide
        public int nSignMonth;                                          // year * 100 + month unSignNum counts in
        public uint unSignNum;                                          // days signed that month
        public DateTime dateSignIn = DateTime.MinValue;
        public uint unRetroactiveNum;                                   // make-up sign-ins that month
        public DateTime dateRetroactive = DateTime.MinValue;
        public DateTime dateContinuousLoginReward = DateTime.MinValue;
        public DateTime dateDailyLottery = DateTime.MinValue;
        public DateTime dateVipLottery = DateTime.MinValue;             // the day unVipLotteryNum counts
        public uint unVipLotteryNum;
        public List<string> lstActivationCode = new List<string>();     // codes used
        public uint unNewbieGuideFlag;                                  // bit n - 1: newbie guide award n taken
    }

    public class Accounts
    {
        const int FIRST_USER_ID = 10001;

        private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private readonly Dictionary<string, Player> m_mapPlayer = new Dictionary<string, Player>();
        private readonly string m_strFile;
        private int m_nNextUserID = FIRST_USER_ID;

        public Accounts(string strFile = null)
        {
            m_strFile = strFile;
            if (string.IsNullOrEmpty(m_strFile) || !File.Exists(m_strFile))
            {
                return;
            }
            foreach (Player player in JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(m_strFile), s_jsonOptions))
            {
                m_mapPlayer[player.strAccount] = player;
                m_nNextUserID = Math.Max(m_nNextUserID, player.nUserID + 1);
            }
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(m_strFile))
            {
                return;
            }
            lock (m_mapPlayer)
            {
                File.WriteAllText(m_strFile, JsonSerializer.Serialize(new List<Player>(m_mapPlayer.Values), s_jsonOptions));
            }
        }

        /// <summary>
        /// The player of the account, made on its first login.
        /// </summary>
        public Player GetOrCreate(string strAccount)
        {
            lock (m_mapPlayer)
            {
                Player player;
                if (!m_mapPlayer.TryGetValue(strAccount, out player))
                {
                    player = new Player();
                    player.strAccount = strAccount;
                    player.nUserID = m_nNextUserID++;
                    m_mapPlayer.Add(strAccount, player);
                }
                return player;
            }
        }

        public Player Find(string strAccount)
        {
            lock (m_mapPlayer)
            {
                Player player;
                m_mapPlayer.TryGetValue(strAccount, out player);
                return player;
            }
        }

        public Player FindByUserID(int nUserID)
        {
            lock (m_mapPlayer)
            {
                foreach (Player player in m_mapPlayer.Values)
                {
                    if (player.nUserID == nUserID)
                    {
                        return player;
                    }
                }
                return null;
            }
        }

        // tasks, mail, rank, exchange, message board
        /// <summary>
        /// Every player, for the rank lists.
        /// </summary>
        public List<Player> GetAll()
        {
            lock (m_mapPlayer)
            {
                return new List<Player>(m_mapPlayer.Values);
            }
        }

        /// <summary>
        /// True when another account's role already has this name.
        /// </summary>
        public bool IsNameTaken(string strName, Player self)
        {
            lock (m_mapPlayer)
            {
                foreach (Player player in m_mapPlayer.Values)
                {
                    if (player != self && player.bRoleCreated && player.strName == strName)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
