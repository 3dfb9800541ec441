using System;
using System.IO.Ports;
using System.Text;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.PellaLix.Core;
using Xunit;

namespace PRIRONOR.Spectra.MtSics.Tests
{
    public class SerialSicsPortTests
    {
        [Fact]
        public void Constructor_OnAnOpenPortWithACommandWaiting_DoesNotThrow()
        {
            var port = new WaitingCommandPort();

            Assert.Null(Record.Exception(() => new SerialSicsPort(port).Dispose()));
        }

        /// <summary>
        /// An open port with a command line already waiting: DataReceived is raised as soon as a handler is attached.
        /// </summary>
        private sealed class WaitingCommandPort : ISerialPort
        {
            private readonly byte[] _data = Encoding.ASCII.GetBytes("S\r\n");
            public string PortName { get; set; }
            public int Baudrate { get; set; }
            public Parity Parity { get; set; }
            public int DataBits { get; set; }
            public StopBits StopBits { get; set; }
            public Handshake Handshake { get; set; }
            public int ReceivedBytesThreshold { get; set; }
            public int WriteBufferSize { get; set; }
            public int WriteTimeout { get; set; }
            public int ReadTimeout { get; set; }
            public Encoding Encoding { get; set; }
            public bool DtrEnable { get; set; }
            public bool RtsEnable { get; set; }
            public string NewLine { get; set; }
            public bool IsOpen => true;
            public int BytesToRead => _data.Length;
            public event SerialDataReceivedEventHandler DataReceived { add { value(this, null); } remove { } }
            public void Open() { }
            public void Close() { }
            public string ReadExisting() => null;
            public int Read(byte[] buffer, int offset, int count) { Array.Copy(_data, 0, buffer, offset, count); return count; }
            public void Write(string text) { }
            public void Write(char[] buffer, int offset, int count) { }
            public void Write(byte[] buffer, int offset, int count) { }
            public void WriteLine(string text) { }
            public void Dispose() { }
        }
    }
}
