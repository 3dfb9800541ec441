using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.Communication.Serial;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Implementation of <see cref="StreamSicsPort"/> to work over a <see cref="SerialPort"/>
    /// and additionally allow writing of messages and raw data to the underlying stream.
    /// </summary>
    public class WritableSerialSicsPort : SerialSicsPort, IWritableSicsPort
    {
        private readonly ISerialPort _serialPort;

        /// <summary>
        /// Initializes a new instance of the <see cref="WritableSerialSicsPort"/> class.
        /// </summary>
        /// <param name="serialPort">The serial port to use by the port.</param>
        public WritableSerialSicsPort(ISerialPort serialPort)
            : base(serialPort)
        {
            // Kept separately because baud rate and raw writes go straight to the serial port,
            // bypassing the base class's reading.
            this._serialPort = serialPort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WritableSerialSicsPort"/> class.
        /// </summary>
        /// <param name="serialPort">The serial port to use by the port.</param>
        /// <param name="maxAllowedCommandLength">The maximum allowed length of a command (in characters) that can be processed.</param>
        public WritableSerialSicsPort(ISerialPort serialPort, int maxAllowedCommandLength)
            : base(serialPort, maxAllowedCommandLength)
        {
            this._serialPort = serialPort;
        }
        #region IWritableSicsPort Members

        /// <summary>
        /// Gets or sets the speed of the serial port.
        /// </summary>
        /// <value>The speed of the serial port.</value>
        public int BaudRate
        {
            // Changing the rate acts directly on the open port.
            get { return this._serialPort.Baudrate;  }
            set { this._serialPort.Baudrate = value;  }
        }

        /// <summary>
        /// Writes the specified text to the stream.
        /// </summary>
        /// <param name="text">The text to write to the end point.</param>
        public void Write(String text)
        {
            // Text goes to the port unframed; any line terminator must be in the string.
            this._serialPort.Write(text);
        }

        /// <summary>
        /// Writes the specified array of bytes to the serial connected device.
        /// </summary>
        /// <param name="buffer">The array of bytes to write to the stream.</param>
        /// <param name="offset">The position of the first byte to write in any.</param>
        /// <param name="count">The number of bytes to write.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            // Raw bytes are written as given, with no framing or checksum added.
            this._serialPort.Write(buffer, offset, count);
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> if method is called from <see cref="IDisposable.Dispose"/>, false if method is
        /// called from the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
