/*
 * Configures the compact strip printer family. Its constructor fills the base printer's tables of
 * special-character replacements, incoming SICS event descriptors and outgoing command patterns,
 * then selects the ANSI Latin code page. Text jobs run through TextLinesPrintTaskCompact, which
 * sends a code-page command before the lines. Label jobs are refused with NotSupportedException.
 * Only the Latin and Cyrillic ANSI code pages are accepted.
 */
using System.Collections.Concurrent;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Communication;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public abstract class StripPrinterCompact : Printing.StripPrinter.StripPrinter
    {
        /// <summary>
        /// Event names shared by the incoming descriptors and the outgoing patterns below, so
        /// renaming one here updates both tables.
        /// </summary>
        private const string EventNameItemCompleted    = "I2";
        private const string EventNameItemCompleted80  = "I3";
        private const string EventNameItemCompleted93  = "I4";
        private const string EventNameBarCodeScanned   = "I11";
        private const string EventNameDataTransmitted  = "DAT";
        private const string EventNameTimeTransmitted  = "TIM";
        private const string EventNameAttributeChanged = "XD10";
        private const string EventNameRfidScanned      = "ID";

        /// <summary>
        /// Whether a worker was supplied is passed to the base constructor as a separate flag
        /// alongside the worker itself; with the default null the flag is false.
        /// </summary>
        protected StripPrinterCompact(IPrintQueue printQueue, IWorker worker = null)
            : base(printQueue, worker != null, worker)
        {
            // Subscript digits map to an escape sequence ending in the same digit; for example,
            // '₃' maps to the escape character followed by SN3.
            SpecialCharacters.Add('₀', "\u001BSN0");
            SpecialCharacters.Add('₁', "\u001BSN1");
            SpecialCharacters.Add('₂', "\u001BSN2");
            SpecialCharacters.Add('₃', "\u001BSN3");
            SpecialCharacters.Add('₄', "\u001BSN4");
            SpecialCharacters.Add('₅', "\u001BSN5");
            SpecialCharacters.Add('₆', "\u001BSN6");
            SpecialCharacters.Add('₇', "\u001BSN7");
            SpecialCharacters.Add('₈', "\u001BSN8");
            SpecialCharacters.Add('₉', "\u001BSN9");

            // Superscript digits map to escape sequences whose last character rises by one from
            // '⁰' to '⁹'.
            SpecialCharacters.Add('⁰', "\u001B^\u0013");
            SpecialCharacters.Add('¹', "\u001B^\u0014");
            SpecialCharacters.Add('²', "\u001B^\u0015");
            SpecialCharacters.Add('³', "\u001B^\u0016");
            SpecialCharacters.Add('⁴', "\u001B^\u0017");
            SpecialCharacters.Add('⁵', "\u001B^\u0018");
            SpecialCharacters.Add('⁶', "\u001B^\u0019");
            SpecialCharacters.Add('⁷', "\u001B^\u001A");
            SpecialCharacters.Add('⁸', "\u001B^\u001B");
            SpecialCharacters.Add('⁹', "\u001B^\u001C");

            // The first key is a combining mark rather than a letter of its own. The Greek letter
            // mu becomes the micro sign, and the degree sign maps to itself.
            SpecialCharacters.Add('̄', "\u001B^\u000F");
            SpecialCharacters.Add('μ', "µ");
            SpecialCharacters.Add('Δ', "\u001B^\u001F");
            SpecialCharacters.Add('°', "°");
            SpecialCharacters.Add('℃', "ଌ");
            SpecialCharacters.Add('℉', "ଏ");

            // Each incoming descriptor pairs an event name with the structure type expected with
            // it; the attribute and RFID events also carry a second name.
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameItemCompleted,    StructureType.DT_NONE));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameItemCompleted80,  StructureType.DT_NONE));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameItemCompleted93,  StructureType.DT_NONE));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameBarCodeScanned,   StructureType.DT_STRING));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameDataTransmitted,  StructureType.DT_STRING));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameTimeTransmitted,  StructureType.DT_STRING));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameAttributeChanged, "XD", StructureType.DT_NONE));
            IncomingSicsCommands.Add(new SicsCommandDescriptor(EventNameRfidScanned,      "ID", StructureType.DT_NONE));

            // Outgoing entries are anchored patterns: ^ and $ pin the whole command, so the bare
            // event names here must match with nothing added.
            OutgoingCommands.Add("^" + EventNameItemCompleted + "$");
            OutgoingCommands.Add("^" + EventNameItemCompleted80 + "$");
            // Fixed XP commands must match exactly, with nothing before or after them.
            OutgoingCommands.Add("^XP0000 4712$");
            OutgoingCommands.Add("^XP0301$");
            OutgoingCommands.Add("^XP0302$");
            OutgoingCommands.Add("^XP0304$");
            OutgoingCommands.Add("^XP0305$");
            OutgoingCommands.Add("^XP0306$");
            OutgoingCommands.Add("^XP0313$");
            OutgoingCommands.Add("^XP0318$");
            OutgoingCommands.Add("^XP0322$");
            OutgoingCommands.Add("^XP0340$");
            OutgoingCommands.Add("^XP0342$");
            OutgoingCommands.Add("^XP0400$");
            OutgoingCommands.Add("^XP0700$");
            OutgoingCommands.Add("^XP0702$");
            OutgoingCommands.Add("^XP3100$");
            OutgoingCommands.Add("^ES$");
            OutgoingCommands.Add("^EL$");
            // The .* inside the quotes allows any text, so a command such as I2 A "any text"
            // matches.
            OutgoingCommands.Add("^" + EventNameItemCompleted + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameItemCompleted + " I$");
            OutgoingCommands.Add("^" + EventNameItemCompleted80 + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameItemCompleted80 + " I$");
            OutgoingCommands.Add("^" + EventNameItemCompleted93 + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameItemCompleted93 + " I$");
            OutgoingCommands.Add("^" + EventNameBarCodeScanned + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameBarCodeScanned + " I$");
            // Date-shaped data consists of two digits starting 0 to 3, two digits starting 0 or 1,
            // then a four-digit number starting with 20, each separated by a single space.
            OutgoingCommands.Add("^" + EventNameDataTransmitted + @" A [0-3][0-9] [01][0-9] 20[0-9][0-9]$");
            OutgoingCommands.Add("^" + EventNameDataTransmitted + " I$");
            OutgoingCommands.Add("^" + EventNameDataTransmitted + " L$");
            // Time-shaped data consists of a first field starting 0 to 2, followed by two fields
            // from 00 to 59.
            OutgoingCommands.Add("^" + EventNameTimeTransmitted + @" A [0-2][0-9] [0-5][0-9] [0-5][0-9]$");
            OutgoingCommands.Add("^" + EventNameTimeTransmitted + " I$");
            OutgoingCommands.Add("^" + EventNameTimeTransmitted + " L$");
            OutgoingCommands.Add("^" + EventNameAttributeChanged + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameAttributeChanged + " I$");
            OutgoingCommands.Add("^" + EventNameRfidScanned + @" A "".*""$");
            OutgoingCommands.Add("^" + EventNameRfidScanned + " I$");
            // Without a trailing $, this pattern accepts any command beginning with the escape
            // character, including the special-character sequences registered above.
            OutgoingCommands.Add("^\x1b");

            // Set after the tables are filled; it is one of the two code pages IsCodePageSupported
            // accepts, and text tasks created later take it from here.
            CodePage = StripPrinterCodePage.AnsiWinLatin;
        }

        protected override IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines)
        {
            return new TextLinesPrintTaskCompact(this, lines, CodePage, ReplaceSpecialCharacters);
        }

        protected override IPrintTask<IStripPrinter> CreateLabelPrintTask(string code)
        {
            // Label printing is not offered for this family, so callers get NotSupportedException
            // instead of a task.
            throw new System.NotSupportedException("Printer does not support label printing");
        }

        public override StripPrinterFamily Family
        {
            get { return StripPrinterFamily.Compact; }
        }

        public override StripPrinterCapabilities Capabilities
        {
            get { return new StripPrinterCapabilities(PrinterControlLanguages.None, true, 144, 6); }
        }

        public override bool IsCodePageSupported(StripPrinterCodePage codePage)
        {
            switch (codePage)
            {
                case StripPrinterCodePage.AnsiWinLatin:
                case StripPrinterCodePage.AnsiWinCyrillic:
                    return true;
                default:
                    return false;
            }
        }
    }
}
