using System.IO.Ports;

namespace PRIRONOR.Spectra.Communication.Serial
{
	/// <summary>
	/// Serial line settings; what a caller leaves unset is 9600 baud, 8 data bits, no parity, one stop bit,
	/// no handshake and a line feed, as on <see cref="SerialPort"/>.
	/// </summary>
	public class SerialPortConfig : ISerialPortConfig
	{
		public SerialPortConfig()
		{
			Baudrate = 9600;
			DataBits = 8;
			StopBits = StopBits.One;
			Parity = Parity.None;
			Handshake = Handshake.None;
			NewLine = "\n";
		}

		public int Baudrate { get; set; }

		public int DataBits { get; set; }

		public StopBits StopBits { get; set; }

		public Parity Parity { get; set; }

		public Handshake Handshake { get; set; }

		public string NewLine { get; set; }

		public void ApplyTo(ISerialPort port)
		{
			port.Baudrate = Baudrate;
			port.DataBits = DataBits;
			port.StopBits = StopBits;
			port.Parity = Parity;
			port.Handshake = Handshake;
			port.NewLine = NewLine;
		}
	}
}
