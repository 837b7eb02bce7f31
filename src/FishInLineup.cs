/*
 * Records one script placed in a lineup: its script index, its starting frame and a main ID, and
 * Clone returns an independent copy.
 */
using System;

    public class FishInLineup
    {
        public UInt16 m_usScriptID;     // Script在ScriptInSwatch中的位置
        public UInt32 m_unActFrame;     // Script从鱼景的哪一帧起开始运行
        public UInt32 m_unMainID;

        public FishInLineup Clone ()
        {
            FishInLineup  _FishInLineup = new FishInLineup();
            _FishInLineup.m_usScriptID = this.m_usScriptID;
            _FishInLineup.m_unActFrame = this.m_unActFrame;
            _FishInLineup.m_unMainID = this.m_unMainID;

            return _FishInLineup;
        }
    }
