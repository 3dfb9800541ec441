using System;
using System.IO;
using System.IO.Compression;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding
{
    /// <summary>
    /// Reverses <see cref="Base64Encoder"/>: reads the 4-byte uncompressed length, unzips the gzip data that
    /// follows, reads the result as the UTF-16 characters of a Base64 text and decodes that text.
    /// </summary>
    internal class Base64Decoder : IDecoder
    {
        public byte[] Decode(byte[] inputBytes)
        {
            int length = BitConverter.ToInt32(inputBytes, 0);
            var base64StringAsBytes = new byte[length];
            using (var memoryStream = new MemoryStream(inputBytes, 4, inputBytes.Length - 4))
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            {
                int offset = 0;
                int read;
                while (offset < length && (read = gZipStream.Read(base64StringAsBytes, offset, length - offset)) > 0)
                {
                    offset += read;
                }
            }

            var chars = new char[length / sizeof(char)];
            Buffer.BlockCopy(base64StringAsBytes, 0, chars, 0, chars.Length * sizeof(char));
            return Convert.FromBase64CharArray(chars, 0, chars.Length);
        }
    }
}
