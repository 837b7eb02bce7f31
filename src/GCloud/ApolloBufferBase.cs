/*
 * Base for message types that encode into an ApolloBufferWriter and decode from an
 * ApolloBufferReader. Subclasses supply WriteTo and ReadFrom. The public Encode and Decode
 * overloads run the BeforeEncode or BeforeDecode hook first, then the subclass method, and turn
 * any exception into a false result. The byte-array forms create their own writer or reader, while
 * the stream forms use the caller's.
 */
using System;

namespace GCloud
{
    /// <summary>
    /// 编解码基类
    /// </summary>
    public abstract class ApolloBufferBase
    {
        ///<summary>
        /// 编码输出协议内容
        ///</summary>
        public abstract void WriteTo(ApolloBufferWriter writer);

        ///<summary>
        /// 解码输入协议内容
        ///</summary>
        public abstract void ReadFrom(ApolloBufferReader reader);

        protected ApolloBufferBase()
        {
        }

        /// <summary>
        /// 编码数据
        /// </summary>
        /// <param name="buffer"> 编码后的数据 </param>
        public bool Encode(out byte[] buffer)
        {
            ApolloBufferWriter writer;
            try
            {
                writer = new ApolloBufferWriter();
                BeforeEncode(writer);
                this.WriteTo(writer);
                // Reached only when WriteTo returns normally; on any exception buffer is set to
                // null, so the out parameter is assigned on both paths.
                buffer = writer.GetBufferData();
                return true;
            }
            catch (Exception)
            {
                buffer = null;
                return false;
            }
        }

        /// <summary>
        /// 编码数据
        /// </summary>
        /// <param name="writer"> 待编码的数据流 </param>
        public bool Encode(ApolloBufferWriter writer)
        {
            // A null writer returns false without calling the hook or WriteTo.
            if (writer == null)
                return false;
            try
            {
                BeforeEncode(writer);
                this.WriteTo(writer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 解码数据
        /// </summary>
        /// <param name="data"> 待解码数据 </param>
        public bool Decode(byte[] data)
        {
            // Null data skips decoding and returns false, the same result as a failed read.
            if (data != null)
            {
                try
                {
                    ApolloBufferReader reader = new ApolloBufferReader(data);
                    // The hook runs on the same reader before ReadFrom, so anything it reads is
                    // consumed first; an exception in either ends in false, and fields set before
                    // the throw may stay partly filled.
                    BeforeDecode(reader);
                    this.ReadFrom(reader);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 解码数据
        /// </summary>
        /// <param name="reader"> 待解码数据流 </param>
        public bool Decode(ApolloBufferReader reader)
        {
            if (reader != null)
            {
                try
                {
                    BeforeDecode(reader);
                    this.ReadFrom(reader);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Empty by default; an override runs inside Encode's try, so its failures also produce
        /// false.
        /// </summary>
        protected virtual void BeforeEncode(ApolloBufferWriter writer)
        {
        }

        protected virtual void BeforeDecode(ApolloBufferReader reader)
        {
        }
    }
}
