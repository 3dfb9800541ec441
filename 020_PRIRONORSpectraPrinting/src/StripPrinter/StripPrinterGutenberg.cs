/*
 * Configures the Gutenberg strip printer family. The constructor fills SpecialCharacters with
 * escape sequences for subscript and superscript digits and a few symbols, and registers SICS
 * commands in IncomingSicsCommands. It also lists, in OutgoingCommands, regular expressions for
 * the command strings that may be sent, and sets Utf8 as the code page. The factory methods build
 * Gutenberg text-line and label tasks that carry the current code page and the
 * ReplaceSpecialCharacters delegate. A static constructor builds the Unicode block list that every
 * instance shares.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.Spectra.MtSics.Server;

	public abstract class StripPrinterGutenberg : StripPrinter
	{
		private static readonly IEnumerable<UnicodeBlock> UnicodeBlocks;

		public abstract override StripPrinterCapabilities Capabilities { get; }

		protected StripPrinterGutenberg(IPrintQueue printQueue, IWorker worker)
			: base(printQueue, worker != null, worker)
		{
			// Subscript digits become ESC SN followed by the digit itself; for example, '₇'
			// becomes ESC S N 7, which the ESC SN[0-9] pattern below matches.
			this.SpecialCharacters.Add('₀', "\x1bSN0");
			this.SpecialCharacters.Add('₁', "\x1bSN1");
			this.SpecialCharacters.Add('₂', "\x1bSN2");
			this.SpecialCharacters.Add('₃', "\x1bSN3");
			this.SpecialCharacters.Add('₄', "\x1bSN4");
			this.SpecialCharacters.Add('₅', "\x1bSN5");
			this.SpecialCharacters.Add('₆', "\x1bSN6");
			this.SpecialCharacters.Add('₇', "\x1bSN7");
			this.SpecialCharacters.Add('₈', "\x1bSN8");
			this.SpecialCharacters.Add('₉', "\x1bSN9");
			// Superscript digits become ESC ^ followed by one control character, running from 0x13
			// for '⁰' up to 0x1C for '⁹'.
			this.SpecialCharacters.Add('⁰', "\x1b^\x13"); // DC3
			this.SpecialCharacters.Add('¹', "\x1b^\x14"); // DC4
			this.SpecialCharacters.Add('²', "\x1b^\x15"); // NAK
			this.SpecialCharacters.Add('³', "\x1b^\x16"); // SYN
			this.SpecialCharacters.Add('⁴', "\x1b^\x17"); // ETB
			this.SpecialCharacters.Add('⁵', "\x1b^\x18"); // CAN
			this.SpecialCharacters.Add('⁶', "\x1b^\x19"); // EM
			this.SpecialCharacters.Add('⁷', "\x1b^\x1a"); // SUB
			this.SpecialCharacters.Add('⁸', "\x1b^\x1b"); // ESC
			this.SpecialCharacters.Add('⁹', "\x1b^\x1c"); // FS
			this.SpecialCharacters.Add('̄', "\x1b^\x0f"); // SI (shift in)
			this.SpecialCharacters.Add('μ', "\x1b^\x1e"); // RS
			this.SpecialCharacters.Add('Δ', "\x1b^\x1f"); // US
			// The degree sign is sent unchanged, while the Celsius and Fahrenheit signs are
			// replaced by single characters.
			this.SpecialCharacters.Add('°', "°");
			this.SpecialCharacters.Add('℃', "ଌ"); // 0xb0c
			this.SpecialCharacters.Add('℉', "ଏ"); // 0xb0f

			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("I2", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("I3", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("I4", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("Z", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("I11", 2));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("DAT", 2));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("TIM", 2));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("XD4", "XD", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("XD10", "XD", 0));
			this.IncomingSicsCommands.Add(new SicsCommandDescriptor("ID", "ID", 0));

			// Each OutgoingCommands entry is a regular expression anchored with ^ and $, so a
			// command must match it as a whole.
			this.OutgoingCommands.Add(@"^I2$");
			this.OutgoingCommands.Add(@"^I3$");
			this.OutgoingCommands.Add(@"^I4$");
			this.OutgoingCommands.Add(@"^DAT$");
			this.OutgoingCommands.Add(@"^TIM$");
			this.OutgoingCommands.Add(@"^ES$");
			this.OutgoingCommands.Add(@"^EL$");

			this.OutgoingCommands.Add(@"^I2 A "".*""$");
			this.OutgoingCommands.Add(@"^I2 I$");

			this.OutgoingCommands.Add(@"^I3 A "".*""$");
			this.OutgoingCommands.Add(@"^I3 I$");

			this.OutgoingCommands.Add(@"^I4 A "".*""$");
			this.OutgoingCommands.Add(@"^I4 I$");

			this.OutgoingCommands.Add(@"^I11 A "".*""$");
			this.OutgoingCommands.Add(@"^I11 I$");

			// Day, month and year are checked only by digit ranges: [0-3][0-9] accepts 00 to 39,
			// and the year must be 20 followed by two digits.
			this.OutgoingCommands.Add(@"^DAT A [0-3][0-9] [01][0-9] 20[0-9][0-9]$");
			this.OutgoingCommands.Add(@"^DAT I$");
			this.OutgoingCommands.Add(@"^DAT L$");

			// Only digit ranges apply here too: TIM A 23 59 59 matches, while TIM A 30 00 00 fails
			// because the first hour digit is at most 2.
			this.OutgoingCommands.Add(@"^TIM A [0-2][0-9] [0-5][0-9] [0-5][0-9]$");
			this.OutgoingCommands.Add(@"^TIM I$");
			this.OutgoingCommands.Add(@"^TIM L$");

			this.OutgoingCommands.Add(@"^Z A$");
			this.OutgoingCommands.Add(@"^Z I$");
			this.OutgoingCommands.Add(@"^Z +$");
			this.OutgoingCommands.Add(@"^Z -$");

			// Expects S, a decimal number, free text, two unsigned integers, a field of digits and
			// hyphens, and a final digit from 0 to 5, separated by single spaces.
			this.OutgoingCommands.Add(@"^XD4 S [0-9.]+ .+ [0-9]+ [0-9]+ [0-9-]+ [0-5]$");
			this.OutgoingCommands.Add(@"^XD4 I$");
			this.OutgoingCommands.Add(@"^XD4 +$");
			this.OutgoingCommands.Add(@"^XD4 -$");
			this.OutgoingCommands.Add(@"^XD10 A "".*""$");
			this.OutgoingCommands.Add(@"^XD10 I$");
			this.OutgoingCommands.Add(@"^ID A "".*""$");
			this.OutgoingCommands.Add(@"^ID I$");

			// Matches the code-page command that TextLinesPrintTaskGutenberg sends, for enum
			// values 0 to 6.
			this.OutgoingCommands.Add(@"^" + "\x1b" + "CS[0-6]$");
			this.OutgoingCommands.Add(@"^" + "\x1b" + "R0$");
			this.OutgoingCommands.Add(@"^" + "\x1b" + "R8$");
			// Accepts text framed by two ESC g sequences with CR LF before the closing one; the
			// next pattern accepts ESC g with G or B followed by CR LF.
			this.OutgoingCommands.Add(@"^" + "\x1b" + "g.*\r\n" + "\x1b" + "g$");
			this.OutgoingCommands.Add(@"^" + "\x1b" + "g[GB]\r\n" + "$");
			this.OutgoingCommands.Add(@"^" + "\x1b" + "SN[0-9]$");
			// The caret after ESC is escaped, so it matches a literal caret rather than acting as
			// an anchor.
			this.OutgoingCommands.Add(@"^" + "\x1b" + @"\^[12][0-9]$");
			// These three patterns match the sequences mapped above for the macron, 'μ' and 'Δ'.
			this.OutgoingCommands.Add(@"^" + "\x1b" + "\\^\x0f$"); // SI (shift in)
			this.OutgoingCommands.Add(@"^" + "\x1b" + "\\^\x1e$"); // RS
			this.OutgoingCommands.Add(@"^" + "\x1b" + "\\^\x1f$"); // US
			this.OutgoingCommands.Add(@"^" + "\x1b" + @"\^ø$");

			// Utf8 is the code page handed to new tasks unless CodePage is changed later.
			this.CodePage = StripPrinterCodePage.Utf8;
		}

		/// <summary>
		/// Read when a text-lines task is created, so a task keeps the value it was built with.
		/// </summary>
		public bool UseAsianFont { get; set; }

		protected override IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines)
		{
			return new TextLinesPrintTaskGutenberg(this, lines, this.CodePage, this.UseAsianFont, this.ReplaceSpecialCharacters);
		}

		protected override IPrintTask<IStripPrinter> CreateLabelPrintTask(string code)
		{
			return new LabelPrintTaskGutenberg(this, code, this.CodePage, this.ReplaceSpecialCharacters);
		}

		public override StripPrinterFamily Family
		{
			get
			{
				return StripPrinterFamily.Gutenberg;
			}
		}

		public override bool IsCodePageSupported(
			StripPrinterCodePage codePage)
		{
			switch (codePage)
			{
				case StripPrinterCodePage.IbmDos:
				case StripPrinterCodePage.AnsiWinLatin:
				case StripPrinterCodePage.AnsiWinCyrillic:
				case StripPrinterCodePage.Utf8:
					return true;

				default:
					return false;
			}
		}

		internal override IEnumerable<UnicodeBlock> SupportedUnicodeBlocks
		{
			get
			{
				// Returns the single static collection shared by all instances, built once by the
				// static constructor.
				return StripPrinterGutenberg.UnicodeBlocks;
			}
		}

		static StripPrinterGutenberg()
		{
			var unicodeBlocks = new Collection<UnicodeBlock>();
			unicodeBlocks.Add(UnicodeBlock.BasicLatin);
			unicodeBlocks.Add(UnicodeBlock.Latin_1Supplement);
			unicodeBlocks.Add(UnicodeBlock.Cyrillic);
			unicodeBlocks.Add(UnicodeBlock.Arabic);
			unicodeBlocks.Add(UnicodeBlock.Katakana);
			unicodeBlocks.Add(UnicodeBlock.CJKUnifiedIdeographs);
			StripPrinterGutenberg.UnicodeBlocks = unicodeBlocks;
		}
	}
}
