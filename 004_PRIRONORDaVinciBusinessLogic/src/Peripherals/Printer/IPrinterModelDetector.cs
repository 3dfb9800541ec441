/*
 * Detects the strip printer model on a serial port within the given timeout.
 */
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    public interface IPrinterModelDetector
    {
        StripPrinterModel DetectModel(ISerialPort port, int timeout);
    }
}
