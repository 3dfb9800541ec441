/*
 * Holds the RS232 connection values that the peripheral wizard's connection settings step edits.
 * The wizard fills it from the peripheral when the step is shown and copies it back onto the
 * peripheral when the user chooses Next.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Gui
{
    public class FtdiPeripheralConnectionSettings
    {
        /// <summary>
        /// This is null when the peripheral has no character set. EndOfLine is likewise null
        /// without end-of-line configuration, and a null value leaves the peripheral unchanged on
        /// Next.
        /// </summary>
        public CharacterSet? CharacterSet { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eol")]
        public EndOfLine? EndOfLine { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
        public Rs232Mode Rs232Mode { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate")]
        public int Baudrate { get; set; }

        public StopBits StopBits { get; set; }

        public Handshake Handshake { get; set; }
    }
}
