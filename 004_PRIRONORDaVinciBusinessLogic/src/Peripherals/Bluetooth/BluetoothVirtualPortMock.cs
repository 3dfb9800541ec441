/*
 * Stands in for a virtual serial port: Open, Close and Dispose do nothing, reads return nothing,
 * and every Write and WriteLine overload appends its text to TransferredString, whose setter
 * raises PropertyChanged when the value changes. The two Fire methods let a caller raise
 * DataReceived or PortUnavailable on demand. Code that uses the port can then be driven by
 * simulated port events while its output is read back from TransferredString.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using PRIRONOR.Spectra.Communication.Serial;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public sealed class BluetoothVirtualPortMock : IVirtualSerialPort
    {
        /// <summary>
        /// Holds all written text and starts null; string concatenation treats null as empty, so
        /// the first write yields just the written text.
        /// </summary>
        private string _transferredString;

        public event SerialDataReceivedEventHandler DataReceived;

        public event EventHandler PortUnavailable;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Open()
        {
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }

        public string PortName { get; set; }

        public int Baudrate { get; set; }

        public Parity Parity { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public Handshake Handshake { get; set; }

        public int ReceivedBytesThreshold { get; set; }

        public int WriteBufferSize { get; set; }

        public int WriteTimeout { get; set; }

        public Encoding Encoding { get; set; }

        public bool DtrEnable { get; set; }

        public bool RtsEnable { get; set; }

        public string NewLine { get; set; }

        public bool IsOpen { get; set; }

        /// <summary>
        /// Settable so a caller can report pending bytes, though ReadExisting and Read do not use
        /// it.
        /// </summary>
        public int BytesToRead { get; set; }

        public int ReadTimeout { get; set; }

        public string TransferredString
        {
            get
            {
                return _transferredString;
            }

            set
            {
                // Skipping equal values means appending an empty string raises no PropertyChanged.
                if (_transferredString == value)
                {
                    return;
                }

                _transferredString = value; 
                OnPropertyChanged("TransferredString");
            }
        }

        public string ReadExisting()
        {
            return string.Empty;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public void Write(string text)
        {
            TransferredString += text;
        }

        public void Write(char[] buffer, int offset, int count)
        {
            // The whole char array is appended; offset and count are not applied.
            TransferredString += new string(buffer);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            // Decodes only count bytes starting at offset, with ASCII when Encoding is unset; for
            // example, offset 2 and count 3 append bytes 2 to 4.
            TransferredString += (Encoding ?? Encoding.ASCII).GetString(buffer, offset, count);
        }

        public void WriteLine(string text)
        {
            // Appends Environment.NewLine, not the NewLine property, so setting NewLine does not
            // change what is written here.
            TransferredString += text + Environment.NewLine;
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void FirePortUnavailable()
        {
            var handler = PortUnavailable;
            // With no subscribers the handler is null and nothing is invoked.
            handler?.Invoke(this, new EventArgs());
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void FireDataReceived(SerialDataReceivedEventArgs args)
        {
            var handler = DataReceived;
            handler?.Invoke(this, args);
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
