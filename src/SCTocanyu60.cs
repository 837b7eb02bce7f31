using UnityEngine;

public class CMatchTaskStartData
{
    public byte ucPos = 0;//key 0x11

    public ushort usTimeLimit = 0;//key 0x12
    /// <summary>
    /// Paired by index with arrKillNum: slot 0 of each covers keys 0x13 and 0x17.
    /// </summary>
    public ushort[] arrKillType = new ushort[4];//key 0x13~0x16//jellyfish: 1, crab: 2, pelican: 3, giant octopus: 4
    /// <summary>
    /// Each count is a byte, so at most 255.
    /// </summary>
    public byte[] arrKillNum = new byte[4];//key 0x17~0x1A//max 3 on the UI//for example: 1 x jellyfish; 2 x crab...

    public uint unRewardPointNum = 0;//key 0x21

    public uint unStartTaskTollFrameIndex = 0;//key 0x22
};

public class CMatchTaskFinishData
{
    public byte ucPos = 0;//key 0x11
    public byte ucResultFlag = 0;//1: one task out of two is completed; 2: two tasks are completed//key 0x12
    public uint unAddMatchPointNum = 0;//key 0x13
}
