using System.IO.Ports;

namespace PRIRONOR.Spectra.Communication.Serial
{
	/// <summary>
	/// The settings of a serial line, applied to a port before it is opened.
	/// </summary>
	public interface ISerialPortConfig
	{
		int Baudrate { get; }

		int DataBits { get; }

		StopBits StopBits { get; }

		Parity Parity { get; }

		Handshake Handshake { get; }

		string NewLine { get; }

		void ApplyTo(ISerialPort port);
	}
}
