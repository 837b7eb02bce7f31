/*
 * Stores one script frame: a big-fish flag, a frame index, a track ID, a fish type and a signed
 * 16-bit position, and Clone duplicates it.
 */
using System;

	public class ScriptFrame
	{
		
        public bool m_bBigFish;       //是否为大鱼，大鱼时为true


		public UInt16 m_usActFrameIndex;
        public UInt16 m_usTrackID;
        public Byte m_ucFishType;
        /// <summary>
        /// These are signed 16-bit values, so each coordinate stays within -32768 to 32767.
        /// </summary>
        public Int16 m_sX;
        public Int16 m_sY;

        public ScriptFrame Clone()
        {
            ScriptFrame _ScriptFrame = new ScriptFrame();
            _ScriptFrame.m_bBigFish = this.m_bBigFish;
            _ScriptFrame.m_usActFrameIndex = this.m_usActFrameIndex;
            _ScriptFrame.m_usTrackID = this.m_usTrackID;
            _ScriptFrame.m_ucFishType = this.m_ucFishType;
            _ScriptFrame.m_sX = this.m_sX;
            _ScriptFrame.m_sY = this.m_sY;

            return _ScriptFrame;
        }
    }
