using System;
using System.ComponentModel;

namespace PRIRONOR.Spectra.Communication.Serial
{
    /// <summary>
    /// A serial port that a USB or Bluetooth device provides; it can disappear while in use, which
    /// PortUnavailable reports.
    /// </summary>
    public interface IVirtualSerialPort : ISerialPort, INotifyPropertyChanged
    {
        event EventHandler PortUnavailable;
    }
}
