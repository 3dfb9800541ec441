/*
 * Extends text-line printing for Gutenberg printers by adding device setup to Prepare. After the
 * base preparation it sends the code-page command and then the ESC B mode sequence. Only when the
 * Asian font flag is set and the code page is Utf8 does it also send a fixed three-byte UTF-8
 * sequence. Each step runs only if the previous one returned Ok, and the first other result is
 * returned at once.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using System;
	using System.Collections.Concurrent;
	using System.Text;

	using log4net;

	internal class TextLinesPrintTaskGutenberg : TextLinesPrintTask
	{
		private const string SetGutenbergToStringPrintingMode = "\x1b" + "B";
		private const string CodePageCommandSequence = "\x1b" + "CS";
		private static readonly ILog Logger = LogManager.GetLogger(typeof(TextLinesPrintTaskGutenberg));
		/// <summary>
		/// Built once by decoding a three-byte array as UTF-8, then sent as one line by Prepare.
		/// </summary>
		private static readonly string ActivateAsianFont = Encoding.UTF8.GetString(new byte[] { 0xef, 0xbb, 0xbf }, 0, 3);

		private readonly bool _useAsianFont;

		public TextLinesPrintTaskGutenberg(
			IStripPrinter printer,
			BlockingCollection<string> lines,
			StripPrinterCodePage codePage,
			bool useAsianFont,
			Func<string, string> replaceSpecialCharacters)
			: base(printer, lines, codePage, replaceSpecialCharacters)
		{
			this._useAsianFont = useAsianFont;
		}

		/// <summary>
		/// Leaves special-character replacement to the base constructor that takes no replacer.
		/// </summary>
		public TextLinesPrintTaskGutenberg(
			IStripPrinter printer,
			BlockingCollection<string> lines,
			StripPrinterCodePage codePage,
			bool useAsianFont)
			: base(printer, lines, codePage)
		{
			this._useAsianFont = useAsianFont;
		}

		protected override PrintTaskResult Prepare(IPrintTaskControl printTaskControl, IPrinterPort port)
		{
			PrintTaskResult result;
			if ((result = base.Prepare(printTaskControl, port)) != PrintTaskResult.Ok)
			{
				return result;
			}

			// The code page goes out as ESC CS followed by the enum's numeric value, for example
			// "\x1b" + "CS" + 3 when the value is 3.
			if ((result = this.PrintLine(printTaskControl, port, string.Concat(CodePageCommandSequence, (int)this.CodePage))) != PrintTaskResult.Ok)
			{
				return result;
			}

			Logger.DebugFormat("Printer code page configured executing text print job: {0}", CodePageCommandSequence + (int)this.CodePage);

			if ((result = this.PrintLine(printTaskControl, port, SetGutenbergToStringPrintingMode)) != PrintTaskResult.Ok)
			{
				return result;
			}

			// If this branch is skipped, result still holds Ok from the mode step.
			if (this._useAsianFont && this.CodePage == StripPrinterCodePage.Utf8)
			{
				result = this.PrintLine(printTaskControl, port, ActivateAsianFont);
			}

			return result;
		}
	}
}
