/*
 * Simulates an ICODE SLIX tag whose bytes live in a text file of hex values that
 * RfidTagMock.ReadAllBytes parses. The UID comes from the first eight file bytes in reverse order.
 * Reads and writes use a data area that starts at file byte 16, so tag address 0 is file offset
 * 16. Every call re-reads the file, so outside edits show up at once.
 */
using System.IO;
using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    /// <summary>
    /// Simulated ICODE SLIX tag.
    /// </summary>
    internal class IcodeRfidTag : RfidTagMock
    {
        private readonly string _tagFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="IcodeRfidTag" /> class.
        /// </summary>
        /// <param name="driver">The driver of the tag.</param>
        /// <param name="tagFile">Content file of the tag.</param>
        public IcodeRfidTag(int driver, string tagFile)
        {
            _tagFile = ParameterHelper.ThrowIfNull(tagFile, "tagFile");
            var content = ReadAllBytes(_tagFile);
            // Size is fixed at 112 and not taken from the file length; the checked cast throws
            // OverflowException for a driver outside 0 to 255.
            Info = new TagInfo
            {
                Driver = checked((byte)driver),
                TagConnState = TagConnState.Connected,
                Size = 112,
                TypeName = "ICODE SLIX",
                UID = content.Take(8).Reverse().ToArray()
            };
        }

        public override CommandState ReadTagContent(int address, int size, out byte[] data)
        {
            var content = ReadAllBytes(_tagFile);
            // Addresses above 27 are rejected before any offset is taken. A size that runs past
            // the end of the file just returns fewer bytes; for example, address 4 and size 8
            // return file bytes 20 to 27.
            if (address > 27)
            {
                data = null;
                return CommandState.InvalidAddress;
            }
            data = content.Skip(checked(16 + address)).Take(size).ToArray();
            return CommandState.Success;
        }

        public override CommandState WriteTagContent(int address, byte[] content)
        {
            if (address > 27)
                return CommandState.InvalidAddress;

            var oldContent = ReadAllBytes(_tagFile);
            var newContent = oldContent.Take(16).ToList();
            newContent.AddRange(oldContent.Skip(16).Take(address));
            newContent.AddRange(content);
            // Old bytes after the written span are kept, so a write only replaces its own span and
            // makes the file longer when it runs past the end.
            newContent.AddRange(oldContent.Skip(newContent.Count).ToList());

            using (var stream = FileSystem.File.Create(_tagFile))
            using (var writer = new StreamWriter(stream))
            {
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
