using System.IO;
using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    /// <summary>
    /// Simulated HITAG S tag.
    /// </summary>
    internal class HitagRfidTag : RfidTagMock
    {
        private readonly string _tagFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="HitagRfidTag" /> class.
        /// </summary>
        /// <param name="driver">The driver of the tag.</param>
        /// <param name="tagFile">Content file of the tag.</param>
        public HitagRfidTag(int driver, string tagFile)
        {
            _tagFile = ParameterHelper.ThrowIfNull(tagFile, "tagFile");
            var content = ReadAllBytes(_tagFile);
            // Size is the total byte count of the file; a file above 65535 bytes or a driver above
            // 255 throws OverflowException.
            Info = new TagInfo
            {
                Driver = checked((byte)driver),
                TagConnState = TagConnState.Connected,
                Size = checked((ushort)content.Length),
                TypeName = "HITAG S",
                UID = content.Take(4).Reverse().ToArray()
            };
        }

        public override CommandState ReadTagContent(int address, int size, out byte[] data)
        {
            var content = ReadAllBytes(_tagFile);
            // An address equal to the length is allowed and returns an empty array; a read past
            // the end is cut short with no error.
            if (address > content.Length)
            {
                data = null;
                return CommandState.InvalidAddress;
            }
            data = content.Skip(address).Take(size).ToArray();
            return CommandState.Success;
        }

        public override CommandState WriteTagContent(int address, byte[] content)
        {
            var oldContent = ReadAllBytes(_tagFile);
            // Address 0 is rejected, so the UID bytes at the start of the file cannot be
            // overwritten.
            if (address == 0 || address > oldContent.Length)
                return CommandState.InvalidAddress;

            var newContent = oldContent.Take(address).ToList();
            newContent.AddRange(content);
            // Keeps the old bytes after the written range, so a write inside the content leaves
            // its length unchanged and a write past the end makes it longer.
            newContent.AddRange(oldContent.Skip(newContent.Count).ToList());
            // Pads with zero bytes to whole four-byte lines before the file is rewritten.
            while (newContent.Count % 4 != 0)
                newContent.Add(0);

            using (var stream = FileSystem.File.Create(_tagFile))
            using (var writer = new StreamWriter(stream))
            {
                // Writes four bytes per line in the format ReadAllBytes reads back; the count is
                // always a multiple of four here.
                for (int index = 0; index < newContent.Count; index += 4)
                {
                    writer.WriteLine("0x{0:X2}, 0x{1:X2}, 0x{2:X2}, 0x{3:X2},",
                                     newContent[index], newContent[index + 1], newContent[index + 2], newContent[index + 3]);
                }
                writer.Flush();
            }
            return CommandState.Success;
        }
    }
}
