/*
 * Packs a string into Base64 text and back. Compress UTF-8-encodes the text, gzips it in memory,
 * puts the 4-byte uncompressed length in front and Base64-encodes the result. Decompress reverses
 * those steps and reads that length first to size its output buffer, so it only accepts text that
 * Compress produced.
 */
using System;
using System.IO;
using System.Text;
using System.IO.Compression;


namespace GlobalStatic
{
	public class CompressStrings
	{
		public static string Compress(string text)
		{
			byte[] uncompressed = System.Text.Encoding.UTF8.GetBytes(text);
			MemoryStream ms = new MemoryStream();

			// leaveOpen is true so that disposing the gzip stream flushes its footer into ms while
			// ms stays readable for the copy below.
			using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
			{
				zip.Write(uncompressed, 0, uncompressed.Length);
			}

			ms.Position = 0;

			MemoryStream outStream = new MemoryStream();

			byte[] compressed = new byte[ms.Length];
			ms.Read(compressed, 0, compressed.Length);

			byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
			// The byte length of the UTF-8 text goes in front in machine byte order; for example
			// "abc" gives a prefix of 3 followed by the gzip bytes.
			System.Buffer.BlockCopy(BitConverter.GetBytes(uncompressed.Length), 0, gzBuffer, 0, 4);
			return Convert.ToBase64String(gzBuffer);
		}
		
		public static string Decompress(string compressedText)
		{
			byte[] gzBuffer = Convert.FromBase64String(compressedText);
			using (MemoryStream ms = new MemoryStream())
			{
				int msgLength = BitConverter.ToInt32(gzBuffer, 0);
				ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

				byte[] buffer = new byte[msgLength];

				ms.Position = 0;
				using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
				{
					int offset = 0;
					int read;
					// Read may return fewer bytes than asked, so the loop runs until msgLength
					// bytes are filled or the stream ends.
					while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
					{
						offset += read;
					}
				}

				return Encoding.UTF8.GetString(buffer);
			}
		}
	}
}
