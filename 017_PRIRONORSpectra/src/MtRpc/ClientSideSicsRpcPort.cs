/*
 * Lets an RPC channel drive a serial line. The given SerialPort is wrapped once, and that same
 * wrapper serves both the Open/Close checks and the SICS port the base class sends through. Open
 * and Close update State only when the port's open flag actually changes. Send failures come out
 * as PortNotAvailableAnymoreException.
 */
using System;
using System.IO;
using System.IO.Ports;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.MtRpc
{
	public class ClientSideSicsRpcPort : SicsRpcPort, IReconnectableRpcPort
	{
	    private readonly SystemSerialPort _serialPort;
        private bool _disposed;

        public ClientSideSicsRpcPort(SerialPort serialPort)
		{
		    // One wrapper instance is shared, so IsOpen here reflects the port the base class
		    // writes to.
		    _serialPort = new SystemSerialPort(serialPort.ThrowIfNull("serialPort"));
		    SetSicsPort(new SerialSicsPort(_serialPort));
		}

		public void Close()
		{
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
                // Closing a port that is already closed leaves State untouched.
                State = RpcPortState.Closed;
            }
		}

		public void Open()
		{
            if (!_serialPort.IsOpen)
            {
                _serialPort.Open();
                State = RpcPortState.Open;
            }
		}

		public override void SendFrame(byte[] frame, int length)
		{
			try
			{
				base.SendFrame(frame, length);
			}
			catch (InvalidOperationException e)
			{
				// Each of the three catch blocks maps to this one exception type and keeps the
				// original as the inner exception.
				throw new PortNotAvailableAnymoreException("Port is already closed.", e);
			}
			catch (TimeoutException e)
			{
				throw new PortNotAvailableAnymoreException("Port is already closed.", e);
			}
			catch (IOException e)
			{
				throw new PortNotAvailableAnymoreException("Port is already closed.", e);
			}
		}

		protected override void Dispose(bool disposing)
	    {
	        if (_disposed)
	        {
	            return;
	        }

	        // The flag is set before Close runs, so a nested or repeated Dispose returns at once.
	        _disposed = true;
	        if (disposing)
	        {
	            Close();
	        }
	        base.Dispose(disposing);
	    }
	}
}
