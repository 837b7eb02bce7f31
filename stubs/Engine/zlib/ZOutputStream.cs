// Stand-in for ComponentAce zlib's ZOutputStream in its inflating form (built without a compression
// level): zlib-compressed bytes written to it come out decompressed in the wrapped stream. The
// bytes are gathered as they are written and handed on to System.IO.Compression.ZLibStream when
// finish() is called.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public class ZOutputStream : Stream
	{
		private readonly Stream m_out;
		private MemoryStream m_compressed = new MemoryStream();

		public ZOutputStream(Stream output)
		{
			m_out = output;
		}

		public void finish()
		{
			if (m_compressed == null)
			{
				return;
			}
			m_compressed.Position = 0;
			using (ZLibStream inflater = new ZLibStream(m_compressed, CompressionMode.Decompress))
			{
				inflater.CopyTo(m_out);
			}
			m_compressed = null;
			m_out.Flush();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (m_compressed == null)
			{
				throw new ObjectDisposedException(nameof(ZOutputStream), "finish() was already called");
			}
			m_compressed.Write(buffer, offset, count);
		}

		public override void Flush()
		{
			m_out.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				finish();
				m_out.Dispose();
			}
			base.Dispose(disposing);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return m_compressed != null; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
