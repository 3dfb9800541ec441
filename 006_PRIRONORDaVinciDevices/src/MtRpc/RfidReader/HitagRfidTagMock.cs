namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// The hitag rfid mock.
    /// </summary>
    internal class HitagRfidTagMock : RfidTagMock
    {
        #region Fields

        /// <summary>
        /// The tag file.
        /// </summary>
        private readonly string _tagFile;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HitagRfidTagMock"/> class.
        /// </summary>
        /// <param name="driver">
        /// The driver.
        /// </param>
        /// <param name="tagFile">
        /// The tag file.
        /// </param>
        public HitagRfidTagMock(int driver, string tagFile)
        {
            // The file is read once here to fill Info; later reads and writes go back to the file,
            // so Size and UID keep the values they had at construction.
            _tagFile = tagFile.ThrowIfNull("tagFile");

            var content = ReadAllBytes(_tagFile);

            Info = new TagInfo
                {
                    Driver = (byte)driver,
                    TagConnState = TagConnState.Connected,
                    Size = (ushort)content.Length,
                    TypeName = "HITAG S",
                    UID = content.Take(4).Reverse().ToArray()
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

            // An address equal to the length passes and returns an empty array; a size past the
            // end is cut short by Take with no error.
            if (address > content.Length)
            {
                data = null;
                return CommandState.TagParamError;
            }

            data = content.Skip(address).Take(size).ToArray();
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
            var currentContent = ReadAllBytes(_tagFile);

            // Address zero is refused, so the UID bytes at the start of the file cannot be
            // overwritten.
            if (address == 0 || address > currentContent.Length)
            {
                return CommandState.TagParamError;
            }

            var newContent = currentContent.Take(address).ToList();

            newContent.AddRange(content);

            // Skipping by the new count keeps the file length when the write fits, and makes the
            // file longer when it runs past the end.
            newContent.AddRange(currentContent.Skip(newContent.Count).ToList());

            while (newContent.Count % 4 != 0)
            {
                newContent.Add(0);
            }

            using (var bin = FileSystem.File.Create(_tagFile))
            using (var writer = new StreamWriter(bin, Encoding.ASCII))
            {
                // Writes four bytes per line, so the content length has to be a multiple of four
                // or the index runs past the end of the list.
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
