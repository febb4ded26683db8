using System;
using System.IO;
using System.Text;

namespace BraleTix.Net
{
	/// <summary>
	/// The wire format shared by both directions: a 4-byte little-endian length of what follows,
	/// one code byte (a MessageTag going to the server, a MessageType coming back), then the
	/// message as UTF-8 JSON.
	/// </summary>
	public static class MessageFrame
	{
		private const int MAX_LENGTH = 1 << 20;

		public static byte[] Build(byte code, string json)
		{
			byte[] body = Encoding.UTF8.GetBytes(json ?? string.Empty);
			byte[] frame = new byte[5 + body.Length];
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), body.Length + 1);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(frame, 0, 4);
			}
			frame[4] = code;
			Buffer.BlockCopy(body, 0, frame, 5, body.Length);
			return frame;
		}

		/// <summary>
		/// Reads one whole frame; returns false when the stream ends before a frame starts.
		/// </summary>
		public static bool Read(Stream stream, out byte code, out string json)
		{
			code = 0;
			json = null;
			byte[] head = new byte[4];
			if (!ReadAll(stream, head, true)) {
				return false;
			}
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(head);
			}
			int length = BitConverter.ToInt32(head, 0);
			if (length < 1 || length > MAX_LENGTH) {
				throw new IOException("Bad frame length " + length);
			}
			byte[] body = new byte[length];
			ReadAll(stream, body, false);
			code = body[0];
			json = Encoding.UTF8.GetString(body, 1, length - 1);
			return true;
		}

		private static bool ReadAll(Stream stream, byte[] buffer, bool endAllowed)
		{
			int done = 0;
			while (done < buffer.Length) {
				int n = stream.Read(buffer, done, buffer.Length - done);
				if (n <= 0) {
					if (endAllowed && done == 0) {
						return false;
					}
					throw new EndOfStreamException("Connection closed inside a frame");
				}
				done += n;
			}
			return true;
		}
	}
}
