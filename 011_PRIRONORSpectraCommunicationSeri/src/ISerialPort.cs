using System;
using System.IO.Ports;
using System.Text;

namespace PRIRONOR.Spectra.Communication.Serial
{
	/// <summary>
	/// A serial port, local or reached over the network; the settings and calls are those of <see cref="SerialPort"/>.
	/// </summary>
	public interface ISerialPort : IDisposable
	{
		string PortName { get; set; }

		int Baudrate { get; set; }

		Parity Parity { get; set; }

		int DataBits { get; set; }

		StopBits StopBits { get; set; }

		Handshake Handshake { get; set; }

		int ReceivedBytesThreshold { get; set; }

		int WriteBufferSize { get; set; }

		int WriteTimeout { get; set; }

		int ReadTimeout { get; set; }

		Encoding Encoding { get; set; }

		bool DtrEnable { get; set; }

		bool RtsEnable { get; set; }

		string NewLine { get; set; }

		bool IsOpen { get; }

		int BytesToRead { get; }

		event SerialDataReceivedEventHandler DataReceived;

		void Open();

		void Close();

		string ReadExisting();

		int Read(byte[] buffer, int offset, int count);

		void Write(string text);

		void Write(char[] buffer, int offset, int count);

		void Write(byte[] buffer, int offset, int count);

		void WriteLine(string text);
	}
}
