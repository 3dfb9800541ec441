using System.IO.Ports;

namespace PRIRONOR.Spectra.Communication.Serial
{
	/// <summary>
	/// 	A local COM port of the terminal, driven through <see cref="SerialPort"/>.
	/// </summary>
	public class SystemSerialPort : SerialPortBase
	{
		public SystemSerialPort(SerialPort serialPort)
			: base(serialPort)
		{
		}
	}
}
