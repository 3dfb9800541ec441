/*
 * Wraps a single label command string in a print task for the Gutenberg family. Prepare runs the
 * base preparation and then sends the ESC G mode sequence; Print then passes the stored code
 * through the special-character replacer and sends it as one line. Each step returns the first
 * non-Ok result, so nothing more is sent after a failure.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using System;

	using log4net;

	internal class LabelPrintTaskGutenberg : StripPrintTask
	{
		private const string SetGutenbergToEpl2ControlledMode = "\x1b" + "G";
		private static readonly ILog Logger = LogManager.GetLogger(typeof(LabelPrintTaskGutenberg));
		private readonly string _code;
		private readonly Func<string, string> _replaceSpecialCharacters;

		public LabelPrintTaskGutenberg(
			IStripPrinter printer,
			string code,
			StripPrinterCodePage codePage,
			Func<string, string> replaceSpecialCharacters)
			: base(printer, codePage)
		{
			this._code = code.ThrowIfNull("code");
			this._replaceSpecialCharacters = replaceSpecialCharacters.ThrowIfNull("replaceSpecialCharacters");
		}

		/// <summary>
		/// Uses an identity replacer, so the code is sent exactly as given.
		/// </summary>
		public LabelPrintTaskGutenberg(
			IStripPrinter printer,
			string code,
			StripPrinterCodePage codePage)
			: this(printer, code, codePage, x => x)
		{
		}

		protected override PrintTaskResult Prepare(IPrintTaskControl printTaskControl, IPrinterPort port)
		{
			PrintTaskResult result = base.Prepare(printTaskControl, port);
			if (result != PrintTaskResult.Ok)
			{
				return result;
			}

			return this.PrintLine(printTaskControl, port, SetGutenbergToEpl2ControlledMode);
		}

		protected override PrintTaskResult Print(IPrintTaskControl printTaskControl, IPrinterPort port)
		{
			string command = this._replaceSpecialCharacters(this._code);
			PrintTaskResult result = this.PrintLine(printTaskControl, port, command);

			if (result == PrintTaskResult.Ok)
			{
				// Logs the code as it was passed in, not the replaced command that went to the
				// port.
				Logger.DebugFormat("Label printed: {0}", this._code);
			}

			return result;
		}
	}
}
