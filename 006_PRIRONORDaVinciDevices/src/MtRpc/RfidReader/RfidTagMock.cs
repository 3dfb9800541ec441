namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    using System;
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
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// The rfid tag mock implementation
    /// </summary>
    public abstract class RfidTagMock
    {
        #region Properties

        /// <summary>
        /// Gets the tag information.
        /// </summary>
        public TagInfo Info { get; protected set; }

        /// <summary>
        /// Gets the file system.
        /// </summary>
        protected static IFileSystem FileSystem
        {
            // Resolved on every access, so each read or write goes through whichever file system
            // the service locator holds at that moment.
            get { return ((IInstanceProvider)ServiceLocator.Default).GetInstance<IFileSystem>(); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the tag content.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="size">The size.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// Command state
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public abstract CommandState ReadTagContent(int address, int size, out byte[] data);

        /// <summary>
        /// Writes the tag content.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="content">The content.</param>
        /// <returns>
        /// Command state
        /// </returns>
        public abstract CommandState WriteTagContent(int address, byte[] content);

        /// <summary>
        /// Reads all bytes from tag file.
        /// </summary>
        /// <param name="tagFile">The tag file.</param>
        /// <returns>
        /// Tag file content.
        /// </returns>
        protected static byte[] ReadAllBytes(string tagFile)
        {
            // The file is a list of comma-separated tokens such as "0x3A", any number per line;
            // each token holds one byte.
            using (var file = FileSystem.File.OpenRead(tagFile))
            using (var reader = new StreamReader(file, Encoding.ASCII))
            {
                var content = new List<byte>();
                var line = reader.ReadLine();

                while (line != null)
                {
                    var parts = line.Split(',');
                    // Blank fields and fragments shorter than four characters are dropped, so the
                    // trailing comma that every written line ends with adds no byte.
                    var hex = parts.Where(part => !string.IsNullOrEmpty(part) && part.Length >= 4).ToList();

                    foreach (var bytePart in hex)
                    {
                        // Takes the two characters after the "0x" prefix, so a token like "0x3A"
                        // yields 0x3A; a token that has no such prefix gives a wrong byte or fails
                        // to parse.
                        var part = bytePart.Trim().Substring(2, 2);
                        content.Add(byte.Parse(part, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    }

                    line = reader.ReadLine();
                }

                // An empty file gives an empty array, not null.
                return content.ToArray();
            }
        }

        /// <summary>
        /// Creates the byte string.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// Byte string.
        /// </returns>
        protected static string CreateByteString(IEnumerable<byte> data)
        {
            StringBuilder builder = new StringBuilder();

            // Writes every byte as "0xNN, ", for example { 0x01, 0xAB } becomes "0x01, 0xAB, ",
            // the same token form that ReadAllBytes parses.
            data.ToList().ForEach(b => builder.AppendFormat(CultureInfo.InvariantCulture, "0x{0:X2}, ", b));

            return builder.ToString();
        }

        #endregion Methods
    }
}
