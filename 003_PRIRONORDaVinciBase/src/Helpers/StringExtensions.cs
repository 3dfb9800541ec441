using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// <see cref="string"/> extensions class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Truncates string to given <paramref name="length"/>. 
        /// If <paramref name="source"/> is <c>null</c>, <c>null</c> is returned, if it's shorter than <paramref name="length"/>, full string is returned.
        /// </summary>
        /// <param name="source">Source string.</param>
        /// <param name="length">Desired string length.</param>
        /// <returns>Truncated string.</returns>
        public static string Truncate(this string source, int length)
        {
            // The length check comes before the null check, so a negative length throws even for a
            // null source. A length of zero returns an empty string.
            if (length < 0) throw new ArgumentOutOfRangeException("length");
            if (source == null) return null;
            var len = Math.Min(source.Length, length);
            return source.Substring(0, len);
        }

        /// <summary>
        /// Compresses the string.
        /// </summary>
        /// <param name="value">The string to compress.</param>
        /// <returns></returns>
        public static string Compress(this string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            var ms = new MemoryStream();
            // leaveOpen is true so that ms can still be read after the gzip stream is disposed.
            // Disposing it flushes the final compressed block, so reading must come after this
            // using.
            using (var gzipStream = new GZipStream(ms, CompressionMode.Compress, true))
                gzipStream.Write(bytes, 0, bytes.Length);
            ms.Position = 0;
            var compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);
            var zipBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, zipBuffer, 4, compressed.Length);
            // The layout is [4-byte uncompressed byte count][gzip data], then Base64. The count is
            // in BitConverter's machine byte order. For example, "abc" gives 3 UTF-8 bytes, so the
            // prefix is 3.
            Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, zipBuffer, 0, 4);
            return Convert.ToBase64String(zipBuffer);
        }

        /// <summary>
        /// Decompresses the string.
        /// </summary>
        /// <param name="value">The string to decompress.</param>
        /// <returns></returns>
        public static string Decompress(this string value)
        {
            var zipBuffer = Convert.FromBase64String(value);
            using (var ms = new MemoryStream())
            {
                // The prefix sizes the output buffer. Input shorter than 4 bytes, or not from
                // Compress, throws here or while inflating.
                var total = BitConverter.ToInt32(zipBuffer, 0);
                ms.Write(zipBuffer, 4, zipBuffer.Length - 4);
                var buffer = new byte[total];
                ms.Position = 0;
                using (var gzipStream = new GZipStream(ms, CompressionMode.Decompress))
                {
                    var offset = 0;
                    int read;
                    // Read may return fewer bytes than requested. Looping stops when the buffer is
                    // full or the stream ends.
                    while (offset < buffer.Length && (read = gzipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                        offset += read;
                }
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Culture independent string formatting.
        /// </summary>
        /// <param name="format">A <see cref="T:System.String"/> containing format items.</param>
        /// <param name="args">An <see cref="T:System.Object"/> array containing zero or more objects to format.</param>
        /// <returns>string</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="format" />, or <paramref name="args" /> is null.</exception>
        /// <exception cref="T:System.FormatException">The format of <paramref name="format" /> is invalid.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">The index of a format item is less than zero, or greater than or equal to the length of the <paramref name="args" /> array.</exception>
        public static string FormatInvariant(this string format, params object[] args)
        {
            // The invariant culture makes numbers and dates format identically whatever the
            // current thread culture is.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
