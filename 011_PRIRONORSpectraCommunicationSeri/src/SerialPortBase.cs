/*
 * Wraps a System.IO.Ports.SerialPort supplied by a subclass and forwards settings, reads and
 * writes to it. The constructor hooks the port's DataReceived to OnDataReceived, which relays each
 * event to handlers added through this class's own DataReceived event. Open opens the port, drops
 * pending input, starts a polling thread under Mono, and for XOn/XOff handshakes writes one byte
 * under a temporary two-second write timeout. Dispose closes an open port, unhooks the handler and
 * disposes the port; the _disposed flag makes later calls do nothing and also stops the polling
 * thread.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using log4net;

namespace PRIRONOR.Spectra.Communication.Serial
{
	/// <summary>
	/// 	Basis für "lokale" und Netzwerk-COM-Ports
	/// </summary>
	public abstract class SerialPortBase : ISerialPort
	{
		/// <summary>
		/// One-byte array written by Open for XOn/XOff handshakes; being public, static and
		/// mutable, its content is shared by every instance.
		/// </summary>
		public static readonly byte[] XOn = new[] {byte.Parse("17")};

		private static readonly ILog Logger = LogManager.GetLogger(typeof (SerialPortBase));

		/// <summary>
		/// Owned by this object: Dispose(true) unhooks and disposes it.
		/// </summary>
		private readonly SerialPort _internalPort;

		private SerialDataReceivedEventHandler _dataReceived;
		private bool _disposed;
		/// <summary>
		/// Polling thread of the latest Open under Mono; a loop keeps running only while it is the
		/// thread stored here, so storing a newer one makes the older loop exit.
		/// </summary>
		private volatile Thread _dataReceivedWatch;

		protected SerialPortBase(SerialPort internPort)
		{
			if (internPort == null)
			{
				throw new ArgumentNullException("internPort");
			}
			_internalPort = internPort;
			_internalPort.DataReceived += OnDataReceived;
		}

		#region ISerialPort Members

		public string PortName
		{
			get { return InternalPort.PortName; }
			set { InternalPort.PortName = value; }
		}

		public int Baudrate
		{
			get { return InternalPort.BaudRate; }
			set { InternalPort.BaudRate = value; }
		}

		public Parity Parity
		{
			get { return InternalPort.Parity; }
			set { InternalPort.Parity = value; }
		}

		public int DataBits
		{
			get { return InternalPort.DataBits; }
			set { InternalPort.DataBits = value; }
		}

		public StopBits StopBits
		{
			get { return InternalPort.StopBits; }
			set { InternalPort.StopBits = value; }
		}

		public Handshake Handshake
		{
			get { return InternalPort.Handshake; }
			set { InternalPort.Handshake = value; }
		}

		public int ReceivedBytesThreshold
		{
			get { return InternalPort.ReceivedBytesThreshold; }
			set { InternalPort.ReceivedBytesThreshold = value; }
		}

		public int WriteBufferSize
		{
			get { return InternalPort.WriteBufferSize; }
			set { InternalPort.WriteBufferSize = value; }
		}

		public int WriteTimeout
		{
			get { return InternalPort.WriteTimeout; }
			set { InternalPort.WriteTimeout = value; }
		}

		public int ReadTimeout
		{
			get { return InternalPort.ReadTimeout; }
			set { InternalPort.ReadTimeout = value; }
		}

		public Encoding Encoding
		{
			get { return InternalPort.Encoding; }
			set { InternalPort.Encoding = value; }
		}

		public bool DtrEnable
		{
			get { return InternalPort.DtrEnable; }
			set { InternalPort.DtrEnable = value; }
		}

		public bool RtsEnable
		{
			get { return InternalPort.RtsEnable; }
			set { InternalPort.RtsEnable = value; }
		}

		public string NewLine
		{
			get { return InternalPort.NewLine; }
			set { InternalPort.NewLine = value; }
		}

		public bool IsOpen
		{
			get { return InternalPort.IsOpen; }
		}

		/// <summary>
		/// Adding and removing under lock(this) keeps concurrent subscribers from overwriting each
		/// other's combined delegate.
		/// </summary>
		public event SerialDataReceivedEventHandler DataReceived
		{
			add
			{
				lock (this)
				{
					_dataReceived += value;
				}
			}
			remove
			{
				lock (this)
				{
					_dataReceived -= value;
				}
			}
		}

		public virtual void Open()
		{
			InternalPort.Open();
			// Bytes buffered before this opening are dropped, so handlers and readers start from
			// fresh data.
			InternalPort.DiscardInBuffer();
			WatchDataReceivedUnderMono();
			// Necessary to flush serial-buffer of SPECTRA-device before sending local command
			// Hack for Spectra devices with buggy firmware which never sends XOn if xon/xoff-handshake is used
			if (InternalPort.Handshake == Handshake.XOnXOff || InternalPort.Handshake == Handshake.RequestToSendXOnXOff)
			{
				// The caller's timeout is saved and restored in the finally block, even when the
				// write throws.
				var timeout = WriteTimeout;
				WriteTimeout = 2000; // Last chance to send something
				try
				{
					// Only InvalidOperationException and TimeoutException are logged and
					// swallowed; any other exception leaves Open after the timeout is restored.
					try
					{
						InternalPort.Write(XOn, 0, 1);
					}
					catch (InvalidOperationException exception)
					{
						Logger.Warn("Unable to send XOn opening port " + PortName, exception);
					}
					catch (TimeoutException exception)
					{
						Logger.Warn("Unable to send XOn opening port " + PortName, exception);
					}
				}
				finally
				{
					WriteTimeout = timeout;
				}
			}
			Logger.DebugFormat("Opened serial port {0}", PortName);
		}

		public virtual void Close()
		{
			InternalPort.Close();
			Logger.DebugFormat("Closed serial port {0}", PortName);
		}

		public virtual string ReadExisting()
		{
			return InternalPort.ReadExisting();
		}

		public int BytesToRead
		{
			get { return InternalPort.BytesToRead; }
		}

		public virtual int Read(byte[] buffer, int offset, int count)
		{
			return InternalPort.Read(buffer, offset, count);
		}

		public virtual void Write(string text)
		{
			InternalPort.Write(text);
		}

		public virtual void Write(char[] buffer, int offset, int count)
		{
			InternalPort.Write(buffer, offset, count);
		}

		public virtual void Write(byte[] buffer, int offset, int count)
		{
			InternalPort.Write(buffer, offset, count);
		}

		public virtual void WriteLine(string text)
		{
			InternalPort.WriteLine(text);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		protected SerialPort InternalPort
		{
			get { return _internalPort; }
		}

		/// <summary>
		/// Called both by the port's own event and by the Mono polling thread; with no subscribers
		/// the event is dropped.
		/// </summary>
		private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if (_dataReceived != null)
			{
				_dataReceived(sender, e);
			}
		}

		/// <summary>
		/// Mono's SerialPort never raises DataReceived on Linux. There a background thread raises it
		/// while the port is open, each time more bytes wait to be read than after the last event;
		/// the thread of an earlier opening ends when the port is opened again.
		/// </summary>
		private void WatchDataReceivedUnderMono()
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return;
			}
			// SerialDataReceivedEventArgs has no public constructor, so it is built by reflection
			// with SerialData.Chars; the one instance is reused for every raised event.
			var args = (SerialDataReceivedEventArgs) Activator.CreateInstance(typeof (SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] {SerialData.Chars}, null);
			Thread watch = null;
			watch = new Thread(() =>
			{
				try
				{
					// Polls every 10 ms and raises only on growth: with 0 waiting and 5 arriving
					// it raises and stores 5; still 5 raises nothing; after a read drains to 0 and
					// 3 arrive, 3 > 0 raises again.
					for (var waiting = 0; _internalPort.IsOpen && !_disposed && _dataReceivedWatch == watch; Thread.Sleep(10))
					{
						if (_internalPort.BytesToRead > waiting)
						{
							OnDataReceived(_internalPort, args);
						}
						waiting = _internalPort.BytesToRead;
					}
				}
				catch (InvalidOperationException)
				{
					// Closed meanwhile.
				}
				catch (IOException)
				{
					// The device is gone.
				}
			}) {IsBackground = true, Name = "DataReceived " + PortName};
			// Stored before Start so the new loop's first check finds itself current.
			_dataReceivedWatch = watch;
			watch.Start();
		}

		/// <summary>
		/// From the finalizer disposing is false, so only the flag is set and the managed port is
		/// left alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			try
			{
				// Close is virtual, so a subclass override also runs during disposal.
				if (disposing && _internalPort.IsOpen)
				{
					Close();
				}
			}
			finally
			{
				if (disposing)
				{
					// In finally, so the handler is unhooked and the port disposed even if Close
					// throws.
					_internalPort.DataReceived -= OnDataReceived;
					_internalPort.Dispose();
				}
				_disposed = true;
			}
		}

		~SerialPortBase()
		{
			Dispose(false);
		}
	}
}
