/*
 * Immutable value that records what a strip printer supports: its control languages, whether it
 * can print graphics, and optional dot metrics for the line and for Latin and Asian characters.
 * Equality compares all five fields, and the hash code and the == and != operators follow from it.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using PRIRONOR.Spectra.Printing.StripPrinter.Label;

	public struct StripPrinterCapabilities
	{
		/// <summary>
		/// Calling this() zeroes the struct first, which lets the auto-property setters run here;
		/// dot metrics that are not given stay null.
		/// </summary>
		public StripPrinterCapabilities(PrinterControlLanguages supportedControlLanguages,
		                                bool isGraphicPrintingSupported,
		                                int? dotsPerLine = null,
		                                int? dotsPerLatinCharacter = null,
		                                int? dotsPerAsianCharacter = null)
			: this()
		{
			SupportedControlLanguages = supportedControlLanguages;
			IsGraphicPrintingSupported = isGraphicPrintingSupported;
			DotsPerLine = dotsPerLine;
			DotsPerLatinCharacter = dotsPerLatinCharacter;
			DotsPerAsianCharacter = dotsPerAsianCharacter;
		}

		public PrinterControlLanguages SupportedControlLanguages { get; private set; }

		public bool IsGraphicPrintingSupported { get; private set; }

		public int? DotsPerLine { get; private set; }

		public int? DotsPerLatinCharacter { get; private set; }

		public int? DotsPerAsianCharacter { get; private set; }

		public bool Equals(StripPrinterCapabilities other)
		{
			// Nullable fields compare as lifted values: two nulls are equal, and null against a
			// number is not.
			return SupportedControlLanguages == other.SupportedControlLanguages &&
			       IsGraphicPrintingSupported.Equals(other.IsGraphicPrintingSupported) &&
			       DotsPerLine == other.DotsPerLine &&
			       DotsPerLatinCharacter == other.DotsPerLatinCharacter &&
			       DotsPerAsianCharacter == other.DotsPerAsianCharacter;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			return obj is StripPrinterCapabilities && Equals((StripPrinterCapabilities)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Each field is folded in by multiplying by 397 and XOR-ing; null metrics and
				// false both hash to 0, so with only languages set the result is the language
				// value times 397 to the fourth, wrapping unchecked.
				int hashCode = (int)SupportedControlLanguages;
				hashCode = (hashCode * 397) ^ IsGraphicPrintingSupported.GetHashCode();
				hashCode = (hashCode * 397) ^ DotsPerLine.GetHashCode();
				hashCode = (hashCode * 397) ^ DotsPerLatinCharacter.GetHashCode();
				hashCode = (hashCode * 397) ^ DotsPerAsianCharacter.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// Both operators delegate to Equals, so two separately built values with the same fields
		/// are equal.
		/// </summary>
		public static bool operator ==(StripPrinterCapabilities left, StripPrinterCapabilities right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StripPrinterCapabilities left, StripPrinterCapabilities right)
		{
			return !left.Equals(right);
		}
	}
}
