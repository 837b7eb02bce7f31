// Stand-in for the GCloud Apollo SDK's ApolloBufferWriter / ApolloBufferReader, the byte buffers that
// the game's ApolloBufferBase (src/GCloud) encodes into and decodes from. Only what the game calls:
// a writer that collects bytes, a reader over given bytes.
using System.IO;

namespace GCloud
{
	public class ApolloBufferWriter
	{
		private readonly MemoryStream m_stream = new MemoryStream();

		public byte[] GetBufferData()
		{
			return m_stream.ToArray();
		}
	}

	public class ApolloBufferReader
	{
		private readonly byte[] m_buffer;

		public ApolloBufferReader(byte[] buffer)
		{
			m_buffer = buffer;
		}
	}
}
