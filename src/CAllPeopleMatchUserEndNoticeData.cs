using UnityEngine;

/// <summary>
/// Keeps the key numbers of CMatchUserEndNoticeData, so keys 0x12, 0x13 and 0x17 are absent.
/// </summary>
public class CAllPeopleMatchUserEndNoticeData
{
    public byte ucPos = 0;//key 0x11
    public ushort usGemAwardNum = 0;//key 0x14
    public uint unMatchPoint = 0;//key 0x15
    public uint unCurRank = 0;//key 0x16
    public ushort usSignupAdditionCoeff = 0;//key 0x18
}
