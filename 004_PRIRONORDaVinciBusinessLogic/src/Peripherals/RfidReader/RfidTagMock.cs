using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    /// <summary>
    /// Base class of a simulated RFID tag whose content is kept in a file.
    /// </summary>
    public abstract class RfidTagMock
    {
        /// <summary>
        /// Reads the content of the tag.
        /// </summary>
        /// <param name="address">The start address.</param>
        /// <param name="size">The number of bytes to read.</param>
        /// <param name="data">The data read.</param>
        /// <returns>The state of the command.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public abstract CommandState ReadTagContent(int address, int size, out byte[] data);

        /// <summary>
        /// Writes content to the tag.
        /// </summary>
        /// <param name="address">The start address.</param>
        /// <param name="content">The content to write.</param>
        /// <returns>The state of the command.</returns>
        public abstract CommandState WriteTagContent(int address, byte[] content);

        /// <summary>
        /// Gets the tag information.
        /// </summary>
        public TagInfo Info { get; protected set; }

        /// <summary>
        /// Gets the file system.
        /// </summary>
        protected static IFileSystem FileSystem
        {
            // Resolved on every access, so a file system registered after this class loads is
            // still the one used.
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        /// <summary>
        /// Reads the bytes of a tag content given as comma separated hex values.
        /// </summary>
        /// <param name="stream">The stream to read.</param>
        /// <returns>The bytes read.</returns>
        public static byte[] ReadAllBytes(Stream stream)
        {
            ParameterHelper.ThrowIfNull(stream, "stream");
            using (var reader = new StreamReader(stream))
            {
                var bytes = new List<byte>();
                var line = reader.ReadLine();
                while (line != null)
                {
                    // Parts shorter than four characters are dropped, so an empty part after a
                    // trailing comma or a fragment too short for "0xHH" is skipped rather than
                    // failing the parse.
                    var parts = line.Split(',')
                        .Where(part => !string.IsNullOrEmpty(part) && part.Length >= 4)
                        .ToList();
                    foreach (var part in parts)
                    {
                        // Takes the two characters after the two-character prefix: "0x1F" gives
                        // "1F", which becomes byte 31. A part with a third digit, such as "0x1FF",
                        // loses that digit.
                        var hexValue = part.Trim().Substring(2, 2);
                        bytes.Add(byte.Parse(hexValue, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                    }
                    line = reader.ReadLine();
                }
                return bytes.ToArray();
            }
        }

        /// <summary>
        /// Reads the bytes of a tag file.
        /// </summary>
        /// <param name="tagFile">The tag file.</param>
        /// <returns>The bytes read.</returns>
        public static byte[] ReadAllBytes(string tagFile)
        {
            // The stream is closed here and also by the StreamReader in the overload; disposing a
            // stream twice is allowed.
            using (var stream = FileSystem.File.OpenRead(tagFile))
            {
                return ReadAllBytes(stream);
            }
        }

        /// <summary>
        /// Creates a string of comma separated hex values, four on a line.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The formatted string.</returns>
        public static string CreateByteString(IEnumerable<byte> data)
        {
            var builder = new StringBuilder();
            var bytes = data.ToArray();
            // Four bytes per line: { 1, 2, 3, 4, 5 } gives "0x01, 0x02, 0x03, 0x04, " then a line
            // break and "0x05". The separator comes before the break, so lines end with ", ".
            for (int index = 0; index < bytes.Length; index++)
            {
                var value = bytes[index];
                if (index > 0)
                {
                    builder.Append(", ");
                    if (index % 4 == 0)
                        builder.AppendLine();
                }
                builder.AppendFormat(CultureInfo.InvariantCulture, "0x{0:X2}", value);
            }
            return builder.ToString();
        }
    }
}
