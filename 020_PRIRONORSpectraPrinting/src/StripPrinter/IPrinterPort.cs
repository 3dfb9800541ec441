namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    using System.Text;
    using PRIRONOR.Spectra.MtSics.Core;

    /// <summary>
    /// The connection to a printer: text lines go out in the port's encoding, followed by its
    /// line ending; SICS commands and events travel over the same connection.
    /// </summary>
    public interface IPrinterPort : ISicsPort
    {
        Encoding Encoding { get; set; }

        NewLine NewLine { get; set; }

        bool IsWriteTimeoutSupported { get; }

        /// <summary>
        /// Milliseconds; setting it throws when IsWriteTimeoutSupported is false.
        /// </summary>
        int WriteTimeout { get; set; }

        void PrintLine(string line);
    }
}
