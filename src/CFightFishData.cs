using UnityEngine;

/// <summary>
/// Both ID lists keep one order: main IDs 0x1B to 0x1E match 0x49 to 0x4C, jellyfish first.
/// </summary>
public class CFightFishData
{
    //fantastic jelly fish, fantastic crab, fantastic pelican, fantastic giant octopus
    //main ID 0x1B 0x1c, 0x1d, 0x1e
    //4small fish ID id7

    //cuu high mega small jelly fish: 0x49
    //cuu high mega small crab: 0x4A
    //cuu high mega small pelican: 0x4B
    //cuu high mega small giant octopus: 0x4C
    public uint m_unMainIDAndFishType = 0;

    //Multi Flag 1 jelly fish
    //MultiFlag2 crab
    //MultiFlag3 pelican
    //MultiFlag4 giant octopus
    public uint m_unMultiFishFlag = 0;

    public uint m_unTrackAndExtra = 0;
    public uint m_unScriptAndExtra = 0;
}
