// Stand-in for the game server: what the server's parts share about the client's own config tables
// (data/Config, read with System.Xml) and a player's goods: money, gems, bag props and cannons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    public static class GameData
    {
        public const int ITEM_MONEY = 0;
        public const int ITEM_GEM = 1;
        const int PROP_TYPE_CANNON = 1;             // item.xml prop_type of a cannon

        static readonly Dictionary<string, XElement> s_mapConfig = new Dictionary<string, XElement>();
        static string s_strConfigDir;

        /// <summary>
        /// The folder of the config tables: Config under the rooms' data folder, unless set.
        /// </summary>
        public static string ConfigDir
        {
            get { return s_strConfigDir ?? Path.Combine(Room.DataPath, "Config"); }
            set { s_strConfigDir = value; }
        }

        /// <summary>
        /// The root of a config table, read once; an empty root for a table not there.
        /// </summary>
        public static XElement Config(string strFile)
        {
            string strPath = Path.Combine(ConfigDir ?? string.Empty, strFile);
            lock (s_mapConfig)
            {
                XElement root;
                if (!s_mapConfig.TryGetValue(strPath, out root))
                {
                    root = File.Exists(strPath) ? XElement.Load(strPath) : new XElement("root");
                    s_mapConfig[strPath] = root;
                }
                return root;
            }
        }

        /// <summary>
        /// The rows of a config table named strTag, or all of them.
        /// </summary>
        public static List<XElement> Rows(string strFile, string strTag = null)
        {
            XElement root = Config(strFile);
            return (strTag == null ? root.Elements() : root.Elements(strTag)).ToList();
        }

        public static int Attr(XElement e, string strName)
        {
            int n;
            return e != null && int.TryParse((string)e.Attribute(strName), out n) ? n : 0;
        }

        /// <summary>
        /// The highest vip.xml level whose sum the player's recharge total reaches; 0 below all.
        /// </summary>
        public static int VipLevel(Player p)
        {
            return Rows("vip.xml", "vip").Where(v => p.unTotalInfullNum >= Attr(v, "sum")).Select(v => Attr(v, "lv")).DefaultIfEmpty(0).Max();
        }

        static bool IsCannon(int nItemID)
        {
            return Rows("item.xml", "item").Any(e => Attr(e, "prop_id") == nItemID && Attr(e, "prop_type") == PROP_TYPE_CANNON);
        }

        public static uint PropNum(Player p, int nItemID)
        {
            uint unNum;
            return p.dictItem.TryGetValue(nItemID, out unNum) ? unNum : 0;
        }

        public static void AddProp(Player p, int nItemID, long lNum)
        {
            long lNew = Math.Clamp(PropNum(p, nItemID) + lNum, 0, uint.MaxValue);
            if (lNew == 0)
            {
                p.dictItem.Remove(nItemID);
            }
            else
            {
                p.dictItem[nItemID] = (uint)lNew;
            }
        }

        /// <summary>
        /// How much money, how many gems, or how many of a bag prop the player has.
        /// </summary>
        public static uint ItemNum(Player p, int nItemID)
        {
            if (nItemID == ITEM_MONEY)
            {
                return p.unMoney;
            }
            if (nItemID == ITEM_GEM)
            {
                return p.unRedGem;
            }
            return PropNum(p, nItemID);
        }

        /// <summary>
        /// Money, gems, a prop or a cannon (for good); a negative lNum takes money, gems or props.
        /// </summary>
        public static void GiveItem(Player p, int nItemID, long lNum)
        {
            if (nItemID == ITEM_MONEY)
            {
                p.unMoney = (uint)Math.Clamp(p.unMoney + lNum, 0, uint.MaxValue);
            }
            else if (nItemID == ITEM_GEM)
            {
                p.unRedGem = (uint)Math.Clamp(p.unRedGem + lNum, 0, uint.MaxValue);
            }
            else if (lNum >= 0 && IsCannon(nItemID))
            {
                Shop.GiveCannon(p, (uint)nItemID, 0);
            }
            else
            {
                AddProp(p, nItemID, lNum);
            }
        }
    }
}
