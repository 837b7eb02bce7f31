/*
 * Holds the framing constants shared by the network code: a 6-byte header made of a head flag, an
 * encryption flag, a size and a message ID; a 2048-byte message limit; and the text encoding used
 * for strings.
 */
namespace Network
{
    public class NetDefine
    {
        //网络消息定义
        public static int DEFAULT_MSGHEADFLAG_SIZE = 1;            //头部标志
        public static int DEFAULT_MSGENCRYPTFLAG_SIZE = 1;         //加密标志
        public static int DEFAULT_MSGSIZE_SIZE = 2;                //大小
        public static int DEFAULT_MSGID_SIZE = 2;                  //消息ID
        /// <summary>
        /// 1 + 1 + 2 + 2 = 6. It is computed once when the class initializes, so changing the
        /// component sizes later does not update it.
        /// </summary>
        public static int DEFAULT_HEAD_SIZE =
            DEFAULT_MSGHEADFLAG_SIZE + 
            DEFAULT_MSGENCRYPTFLAG_SIZE +
            DEFAULT_MSGSIZE_SIZE + 
            DEFAULT_MSGID_SIZE;                                    //头部大小总和

        public static int MAX_MSG_SIZE = 2048;
        /// <summary>
        /// 2048 * 1024 / 4 = 524288 bytes.
        /// </summary>
        public static int MAX_MSG_SIZE_BUFFER = MAX_MSG_SIZE * 1024 / 4;//缓冲大小

        // 消息加密Key
        public static byte NET_SOCKET_ENCRYPT_KEY = 0x0;

        public static byte DEFAULT_MSGFLAG_HEAD = 0x03;            //默认消息头部标识
        public static byte DEFAULT_MSGFLAG_ENCRYPT = 0x0;          //默认消息加密标记

        /// <summary>
        /// Name passed to Encoding.GetEncoding when NetMsgBase converts strings for writing.
        /// </summary>
        public static string PAGE_CODE = "utf-8";

        //---------------------------------------------------------------
        // 构造与析构
        //---------------------------------------------------------------
        public NetDefine()
        {
        }

    }
}
