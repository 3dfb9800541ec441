/*
 * Configures the Excellence strip printer family. Its constructor fills SpecialCharacters so that
 * subscript and superscript digits and a few symbols become single control characters. Its factory
 * methods hand out text-line tasks bound to ReplaceSpecialCharacters and refuse label tasks. Only
 * the IbmDos code page is reported as supported.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using System.Collections.Concurrent;

	using PRIRONOR.Spectra.BaseFramework.Threading;

	public abstract class StripPrinterExcellence : StripPrinter
	{
		/// <summary>
		/// Passes worker != null as the second base argument, so a null worker yields false there.
		/// </summary>
		protected StripPrinterExcellence(IPrintQueue printQueue, IWorker worker)
			: base(printQueue, worker != null, worker)
		{
			// '₀' maps to 0x13 and each following digit to the next code, so '₉' lands on 0x1C.
			this.SpecialCharacters.Add('₀', "\u0013"); // DC3
			this.SpecialCharacters.Add('₁', "\u0014"); // DC4
			this.SpecialCharacters.Add('₂', "\u0015"); // NAK
			this.SpecialCharacters.Add('₃', "\u0016"); // SYN
			this.SpecialCharacters.Add('₄', "\u0017"); // ETB
			this.SpecialCharacters.Add('₅', "\u0018"); // CAN
			this.SpecialCharacters.Add('₆', "\u0019"); // EM
			this.SpecialCharacters.Add('₇', "\u001A"); // SUB
			this.SpecialCharacters.Add('₈', "\u001B"); // ESC
			this.SpecialCharacters.Add('₉', "\u001C"); // FS

			// Superscript digits map to the same characters as subscript digits, so the two cannot
			// be told apart in the output.
			this.SpecialCharacters.Add('⁰', "\u0013"); // DC3
			this.SpecialCharacters.Add('¹', "\u0014"); // DC4
			this.SpecialCharacters.Add('²', "\u0015"); // NAK
			this.SpecialCharacters.Add('³', "\u0016"); // SYN
			this.SpecialCharacters.Add('⁴', "\u0017"); // ETB
			this.SpecialCharacters.Add('⁵', "\u0018"); // CAN
			this.SpecialCharacters.Add('⁶', "\u0019"); // EM
			this.SpecialCharacters.Add('⁷', "\u001A"); // SUB
			this.SpecialCharacters.Add('⁸', "\u001B"); // ESC
			this.SpecialCharacters.Add('⁹', "\u001C"); // FS

			this.SpecialCharacters.Add('̄', "x");
			this.SpecialCharacters.Add('μ', "\u001E"); // RS
			this.SpecialCharacters.Add('Δ', "\u001F"); // US
			this.SpecialCharacters.Add('°', "\u001D"); // GS
		}

		protected override IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines)
		{
			// ReplaceSpecialCharacters is handed over as a delegate, so the task applies this
			// family's table to the lines it sends.
			return new TextLinesPrintTask(this, lines, this.CodePage, this.ReplaceSpecialCharacters);
		}

		protected override IPrintTask<IStripPrinter> CreateLabelPrintTask(string code)
		{
			// Every label request for this family ends in NotSupportedException.
			throw new System.NotSupportedException("Printer does not support label printing");
		}

		public override StripPrinterFamily Family
		{
			get
			{
				return StripPrinterFamily.Excellence;
			}
		}

		public override StripPrinterCapabilities Capabilities
		{
			get
			{
				return new StripPrinterCapabilities(
					Label.PrinterControlLanguages.None, false, 144, 6);
			}
		}

		public override bool IsCodePageSupported(
			StripPrinterCodePage codePage)
		{
			switch (codePage)
			{
				case StripPrinterCodePage.IbmDos:
					return true;

				default:
					return false;
			}
		}
	}
}
