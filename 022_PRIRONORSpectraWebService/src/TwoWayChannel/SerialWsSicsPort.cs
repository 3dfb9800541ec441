using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Instrument port over a serial line. Ports are created once with Create and found by the
    /// channel factories and listeners through their port name (the host part of a com:// URI).
    /// </summary>
    public class SerialWsSicsPort : StreamedWsPort
    {
        private static readonly Dictionary<string, SerialWsSicsPort> Ports =
            new Dictionary<string, SerialWsSicsPort>(StringComparer.OrdinalIgnoreCase);

        private readonly SerialPort _serialPort;
        private readonly byte[] _receiveBuffer = new byte[MaxBufferSize];

        private SerialWsSicsPort(SerialPort serialPort, MessageEncoder messageEncoder) : base(messageEncoder)
        {
            _serialPort = serialPort;
        }

        public static SerialWsSicsPort Create(SerialPort serialPort, MessageEncoder messageEncoder)
        {
            lock (Ports)
            {
                var port = new SerialWsSicsPort(serialPort, messageEncoder);
                Ports.Add(serialPort.PortName.TrimEnd(':'), port);
                return port;
            }
        }

        /// <returns>The port created for <paramref name="portName"/>, or null.</returns>
        public static SerialWsSicsPort Get(string portName)
        {
            lock (Ports)
            {
                SerialWsSicsPort port;
                Ports.TryGetValue(portName.TrimEnd(':'), out port);
                return port;
            }
        }

        protected override void OnOpen()
        {
            if (!_serialPort.IsOpen)
            {
                _serialPort.Open();
            }
            _serialPort.DataReceived += OnDataReceived;
        }

        protected override void OnClose()
        {
            _serialPort.DataReceived -= OnDataReceived;
            _serialPort.Close();
        }

        protected override void OnSendMessage(ArraySegment<byte> messageBuffer)
        {
            _serialPort.Write(messageBuffer.Array, messageBuffer.Offset, messageBuffer.Count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                lock (Ports)
                {
                    Ports.Remove(_serialPort.PortName.TrimEnd(':'));
                }
            }
        }

        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int count = _serialPort.Read(_receiveBuffer, 0, Math.Min(_serialPort.BytesToRead, _receiveBuffer.Length));
            if (count > 0)
            {
                ReceiveData(_receiveBuffer, count);
            }
        }
    }
}
