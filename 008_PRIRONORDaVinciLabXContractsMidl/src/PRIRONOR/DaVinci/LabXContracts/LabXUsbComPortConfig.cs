/*
 * Supplies the serial settings for a LabX USB COM link.
 */
using PRIRONOR.Spectra.Communication.Serial;
using System.IO.Ports;

namespace PRIRONOR.DaVinci.LabXContracts
{
    public static class LabXUsbComPortConfig
    {
        public static SerialPortConfig ConnectionParameters
        {
            // Each read builds a new SerialPortConfig, with 115200 baud, XON/XOFF software flow
            // control and CRLF line endings, so a caller changing its copy leaves other callers'
            // copies unchanged.
            get
            {
                return new SerialPortConfig()
                {
                    Baudrate = 115200,
                    Handshake = Handshake.XOnXOff,
                    NewLine = "\r\n"
                };
            }
        }
    }
}
