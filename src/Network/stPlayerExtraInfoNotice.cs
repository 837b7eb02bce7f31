/*
 * Plain data holder whose fields all start at zero, and strName at an empty string rather than
 * null, so a field never assigned reads as zero or empty.
 */
namespace Network
{
    /// <summary>
    /// One seat's occupant as the room server pushes it; CFightData.SyncRoomRoleInfo copies it
    /// into a CFightRoleData.
    /// </summary>
    public class stPlayerExtraInfoNotice
    {
        public byte ucPos = 0;
        public ushort usBlood = 0;
        public uint unGoldNum = 0;
        public uint unUserID = 0;
        public uint unCurExpValue = 0;
        public byte ucCurExpLevel = 0;
        public byte ucDisplayPos = 0;
        public byte ucOnlineGiftValue = 0;
        public byte ucVipType = 0;
        public ushort usGunSeatPropId = 0;
        public ushort usBloodUpperLimit = 0;
        public uint unBetValue = 0;
        public uint unActivityScore = 0;
        public byte ucBlueDiamondLevel = 0;
        public ushort usMatchPoint = 0;
        public ushort usAllPeoplePoint = 0;
        public ushort usAllPeopleGunNum = 0;
        public uint unSecondMoney = 0;
        public string strName = string.Empty;
    }
}
