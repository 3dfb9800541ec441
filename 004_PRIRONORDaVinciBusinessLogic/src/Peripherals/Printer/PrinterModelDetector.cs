/*
 * Detects the strip printer model on a serial port by passing the port and timeout to
 * StripPrinterModelDetector.
 */
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    public class PrinterModelDetector : IPrinterModelDetector
    {
        public StripPrinterModel DetectModel(ISerialPort port, int timeout)
        {
            return StripPrinterModelDetector.DetectModel(port, timeout);
        }
    }
}
