/*
 * Produces a hex dump of a message's frame for diagnostics, whole for short frames and otherwise
 * the first ten bytes plus a window near the argument read position.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc
{
	public static class IRpcMessageExtensions
	{
		internal const string MessageNotBasedOnFrame = "message is not an RpcFrame";

		internal static String GetMessageHexDump(this IRpcMessage message, bool dumpFullFrame)
		{
			var frame = message as RpcFrame;
			if(frame == null)
			{
				return MessageNotBasedOnFrame;
			}

			var buffer = frame.GetInternalBuffer();
			var bufferLength = frame.Length;

			if(dumpFullFrame || bufferLength < 50)
			{
				return BitConverter.ToString(buffer, 0, bufferLength);
			}

			// The window starts 20 bytes before the read position but not before 10. For example,
			// position 95 in a 100-byte frame gives offset 75, and the count is trimmed from 40 to
			// 25.
			var offset = checked((int)message.Arguments.Position - 20);
			var count = 40;

			if(offset < 10)
			{
				offset = 10;
			}

			if(offset + count > bufferLength)
			{
				count = bufferLength - offset;
			}

			return String.Format("{0} ... {1}: {2}", BitConverter.ToString(buffer, 0, 10), offset, BitConverter.ToString(buffer, offset, count));
		}

	}
}
