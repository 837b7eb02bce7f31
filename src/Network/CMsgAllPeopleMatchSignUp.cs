/*
 * Builds the all-people match sign-up request; Create writes the seat position, then fixed zeros
 * for the filler, sign-up type and time, so every request carries those zeros.
 */
using UnityEngine;
using Network;

namespace Network
{
    public class CMsgAllPeopleMatchSignUp : NetMsgBase
    {
        public CMsgAllPeopleMatchSignUp()
        {

        }

        public CMsgAllPeopleMatchSignUp(NetPacket m)
            : base(m)
        {

        }

        // 报名
        public bool Create(byte nPos)
        {
            if (!Init((ushort)MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_SIGN_UP_REQ)) return false;

            WriteByte(nPos);
            WriteByte(0);   // 对齐操作
            WriteByte(0);   // 报名类型
            WriteUInt(0);   // 时间
            return true;
        }
    }
}
