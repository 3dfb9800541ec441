using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;

namespace PRIRONOR.Spectra.Communication.Serial
{
    /// <summary>
    /// Serial port of a USB or Bluetooth device (a virtual COM port). An IOException on reading or
    /// writing means the device is gone: IsOpen changes and PortUnavailable is raised before the
    /// exception is passed on.
    /// </summary>
    public class VirtualSerialPort : SerialPortBase, IVirtualSerialPort
    {
        public VirtualSerialPort(SerialPort serialPort)
            : base(serialPort)
        {
        }

        public event EventHandler PortUnavailable;

        public event PropertyChangedEventHandler PropertyChanged;

        public override void Open()
        {
            base.Open();
            OnPropertyChanged("IsOpen");
        }

        public override void Close()
        {
            base.Close();
            OnPropertyChanged("IsOpen");
        }

        public override string ReadExisting()
        {
            try
            {
                return base.ReadExisting();
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                return base.Read(buffer, offset, count);
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        public override void Write(string text)
        {
            try
            {
                base.Write(text);
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        public override void Write(char[] buffer, int offset, int count)
        {
            try
            {
                base.Write(buffer, offset, count);
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                base.Write(buffer, offset, count);
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        public override void WriteLine(string text)
        {
            try
            {
                base.WriteLine(text);
            }
            catch (IOException)
            {
                OnPortUnavailable();
                throw;
            }
        }

        private void OnPortUnavailable()
        {
            OnPropertyChanged("IsOpen");
            EventHandler handler = PortUnavailable;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
