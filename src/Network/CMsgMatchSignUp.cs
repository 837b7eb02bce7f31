/*
 * Builds the match sign-up request with the same body as the all-people variant, a position byte
 * followed by zero filler, type and time, differing only in its message id.
 */
using UnityEngine;
using Network;

namespace Network
{
    public class CMsgMatchSignUp : NetMsgBase
    {
        public CMsgMatchSignUp()
        {

        }

        public CMsgMatchSignUp(NetPacket m)
            : base(m)
        {

        }

        public bool Create(byte nPos)
        {
            if (!Init((ushort)MSGFILTER.PLAYCARD_MATCH_SIGN_UP_REQ)) return false;

            WriteByte(nPos);
            WriteByte(0);   // 对齐操作
            WriteByte(0);   // 报名类型
            WriteUInt(0);   // 时间
            return true;
        }
    }
}
