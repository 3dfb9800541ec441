/*
 * Serial settings of a USB RS-232 peripheral: baud rate, mode, stop bits and handshake can be set,
 * while data bits and parity are read only.
 */
using System.IO.Ports;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IRs232Peripheral : IUsbPeripheral
    {
        int Baudrate { get; set; }

        int Bits { get; }

        Parity Parity { get; }

        Rs232Mode Mode { get; set; }

        StopBits StopBits { get; set; }

        Handshake Handshake { get; set; }
    }
}
