namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// The icode rfid mock.
    /// </summary>
    internal class IcodeRfidTagMock : RfidTagMock
    {
        #region Fields

        /// <summary>
        /// The tag file.
        /// </summary>
        private readonly string _tagFile;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IcodeRfidTagMock"/> class.
        /// </summary>
        /// <param name="driver">
        /// The driver.
        /// </param>
        /// <param name="tagFile">
        /// The tag file.
        /// </param>
        public IcodeRfidTagMock(int driver, string tagFile)
        {
            _tagFile = tagFile.ThrowIfNull("tagFile");

            var content = ReadAllBytes(_tagFile);

            // The file layout is a 16-byte header, whose first eight bytes (reversed) give the
            // UID, followed by the user data.
            Info = new TagInfo
                {
                    Driver = (byte)driver,
                    TagConnState = TagConnState.Connected,
                    Size = 112, // we have a fixed size for the tests
                    TypeName = "ICODE SLIX",
                    UID = content.Take(8).Reverse().ToArray()
                };
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Reads the tag content.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="size">The size.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// Command state.
        /// </returns>
        public override CommandState ReadTagContent(int address, int size, out byte[] data)
        {
            var content = ReadAllBytes(_tagFile);

            // Address 27 is the highest accepted; the address counts from the end of the 16-byte
            // header, so address 0 reads file byte 16.
            if (address > 27)
            {
                data = null;
                return CommandState.TagParamError;
            }

            data = content.Skip(16 + address).Take(size).ToArray();
            return CommandState.Ok;
        }

        /// <summary>
        /// Writes the tag content.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="content">The content.</param>
        /// <returns>
        /// Command state
        /// </returns>
        public override CommandState WriteTagContent(int address, byte[] content)
        {
            if (address > 27)
            {
                return CommandState.TagParamError;
            }

            var currentContent = ReadAllBytes(_tagFile);

            var newContent = currentContent.Take(16).ToList();

            // Rebuilds the file as header, then the user bytes before the address, then the new
            // content; for address 2, file bytes 16 and 17 are kept and the new content starts at
            // byte 18.
            newContent.AddRange(currentContent.Skip(16).Take(address));

            newContent.AddRange(content);

            // Bytes already replaced are skipped, so the file keeps its length unless the write
            // runs past the end.
            newContent.AddRange(currentContent.Skip(newContent.Count).ToList());

            using (var bin = FileSystem.File.Create(_tagFile))
            using (var writer = new System.IO.StreamWriter(bin))
            {
                // Four bytes per line, the same layout the Hitag tag writes; the length has to
                // stay a multiple of four.
                for (int i = 0; i < newContent.Count; i += 4)
                {
                    writer.WriteLine(
                        "0x{0:X2}, 0x{1:X2}, 0x{2:X2}, 0x{3:X2},",
                        newContent[i],
                        newContent[i + 1],
                        newContent[i + 2],
                        newContent[i + 3]);
                }

                writer.Flush();
            }

            return CommandState.Ok;
        }

        #endregion Public Methods and Operators
    }
}
