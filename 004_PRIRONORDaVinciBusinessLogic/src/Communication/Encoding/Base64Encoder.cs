/*
 * Encodes bytes by turning them into Base64 text, copying that text's in-memory UTF-16 bytes, and
 * gzip-compressing them. The result is prefixed with the uncompressed byte count as a 4-byte
 * integer.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding
{
    internal class Base64Encoder : IEncoder
    {
        public byte[] Encode(byte[] inputBytes)
        {
            string base64string = Convert.ToBase64String(inputBytes);
            byte[] base64stringAsBytes = GetBytes(base64string);
            return CompressBytes(base64stringAsBytes);
        }

        private static byte[] GetBytes(string base64String)
        {
            // Two bytes per character, copied raw from the char array in platform byte order. For
            // example, 8 Base64 characters become 16 bytes.
            var base64StringAsBytes = new byte[base64String.Length * sizeof(char)];
            Buffer.BlockCopy(base64String.ToCharArray(), 0, base64StringAsBytes, 0, base64StringAsBytes.Length);
            return base64StringAsBytes;
        }

        private static byte[] CompressBytes(byte[] bytes)
        {
            var memoryStream = new MemoryStream();
            // leaveOpen is true so the memory stream stays readable after disposing the gzip
            // stream, which flushes the compressed data.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(bytes, 0, bytes.Length);
            }

            memoryStream.Position = 0;
            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            // The output layout is a 4-byte length in BitConverter's platform byte order, followed
            // by the gzip data. For example, 16 uncompressed bytes give a prefix holding 16.
            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, gZipBuffer, 0, 4);
            return gZipBuffer;
        }
    }
}
