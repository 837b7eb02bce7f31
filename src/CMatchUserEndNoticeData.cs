using UnityEngine;

/// <summary>
/// Field order follows keys 0x11 to 0x18. The coefficients and gem award are ushort, capped at
/// 65535.
/// </summary>
public class CMatchUserEndNoticeData
{
    public byte ucPos = 0;//key 0x11
    public ushort usVipAdditionCoeff = 0;//key 0x12
    public ushort usGunBetAdditionCoeff = 0;//key 0x13
    public ushort usGemAwardNum = 0;//key 0x14
    public uint unMatchPoint = 0;//key 0x15
    public uint unCurRank = 0;//key 0x16
    public uint unCurWeekMatchPoint = 0;//key 0x17
    public ushort usSignupAdditionCoeff = 0;//key 0x18
}
