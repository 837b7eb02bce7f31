/*
 * Describes one fish in a swatch by its ID, type, appearance frame and track or script data, and
 * Clone copies each field into a new object.
 */
using System;

	public class FishInSwatch
	{
        public UInt32 m_unMainID;       // Fish在鱼景中的唯一ID
        public Byte m_ucFishType;     // 鱼类型
        public UInt32 m_unActFrame;     // Fish在鱼塘中出现的帧
        public UInt16 m_usTrackOrScriptID;        // Fish在TrackInSwatch中的位置
        public UInt16 m_usExistFramesOrTrack;  // 直线或圆形时为持续帧数，路径时为路径ID

        /// <summary>
        /// All five fields are value types, so the copy shares no state with the source.
        /// </summary>
        public FishInSwatch Clone()
        {
            FishInSwatch _FishInSwatch = new FishInSwatch();
            _FishInSwatch.m_unMainID = this.m_unMainID;
            _FishInSwatch.m_ucFishType = this.m_ucFishType;
            _FishInSwatch.m_unActFrame = this.m_unActFrame;
            _FishInSwatch.m_usTrackOrScriptID = this.m_usTrackOrScriptID;
            _FishInSwatch.m_usExistFramesOrTrack = this.m_usExistFramesOrTrack;

            return _FishInSwatch;
        }
    }
