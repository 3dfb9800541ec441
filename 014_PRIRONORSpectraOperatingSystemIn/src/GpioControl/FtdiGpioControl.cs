/*
 * Presents one pin of an FTDI device as a dynamic GPIO control. Every hardware operation is
 * wrapped in a request object and passed to the driver access service, after which the calling
 * thread blocks on the request's SyncEvent until the service completes it. Construction registers
 * the device, retrying up to a configurable count and throwing FtdiException when every attempt
 * fails; Dispose sends the matching unregister request. Pin changes come back as (old, new)
 * callbacks and become edge notifications filtered by InputMask, delivered either through the
 * ValueChanged event or the blocking WaitInputEvent loop.
 */
using System;
using System.Globalization;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
	internal class FtdiGpioControl : IDynamicGpioControl
	{
		/// <summary>
		/// Fallback retry count when the registry supplies none.
		/// </summary>
		private const int MaxOpenFtdiDriverTrials = 35;

		private static readonly ILog Logger = LogManager.GetLogger(typeof(FtdiGpioControl));

		private readonly int _pinId;
		private readonly string _deviceIdentifier;


		private InputEvent _mask;
		private volatile bool _disposed;
		/// <summary>
		/// These volatile fields are written by service callbacks and read by the thread running
		/// WaitInputEvent.
		/// </summary>
		private volatile bool _waitForResult;
		private volatile bool _isConnected;
		private volatile int _oldValue;
		private volatile int _newValue;

		private IDriverAccessService _driverAccessService;
		private ICbus _cbus;
	    private object _lockObject = new object();
		/// <summary>
		/// Wakes WaitInputEvent; it is set by interrupts, device removal, InputMask changes and
		/// Dispose.
		/// </summary>
		private AutoResetEvent _deviceInterruptSyncEvent;

		public static bool TraceEnabled { get; set; }

		protected FtdiGpioControl(string deviceIdentifier, int pinId, int size, IDriverAccessService driverAccessService, ICbus cbus)
		{
			_pinId = pinId;
			_deviceIdentifier = deviceIdentifier;
			_driverAccessService = ParameterHelper.ThrowIfNull(driverAccessService, "driverAccessService");
			_cbus = ParameterHelper.ThrowIfNull(cbus, "cbus");

			_deviceInterruptSyncEvent = new AutoResetEvent(false);
			
			// OnDeviceRemoved is handed over here, so a later removal clears Connected and wakes
			// any waiter.
			using (var registerRequest = new RegisterRequest(_deviceIdentifier, OnDeviceRemoved, _pinId, size))
			{
				var maximumTrials = GetMaxTrialsToOpenFtdiDriver();
				var trialCounter = 0;
				// The do-while sends at least one request even when the configured maximum is zero
				// or less, and stops at the first Success. Example: with the default of 35 and a
				// device that never opens, 35 requests are sent before the exception is thrown.
				do
				{
					_driverAccessService.ExecuteRequest(registerRequest);
					registerRequest.SyncEvent.WaitOne();
					trialCounter = checked(trialCounter + 1);
					Logger.InfoFormat(CultureInfo.InvariantCulture,
						              "Try to open FTDI driver returned status {0} / Counter {1}",
						              registerRequest.RequestStatus, trialCounter);
				}
				while (registerRequest.RequestStatus != RequestStatus.Success && trialCounter < maximumTrials);

			    if (registerRequest.RequestStatus != RequestStatus.Success)
			    {
			        throw new FtdiException(string.Format(CultureInfo.InvariantCulture,
			                                              "Failed to open device with SerialNumber {0} / PinId {1} / Size {2}",
			                                              _deviceIdentifier, pinId, size));
			    }

			    _isConnected = true;
			}
		}

		private static int GetMaxTrialsToOpenFtdiDriver()
		{
			// Registry.GetValue returns the null default when the key or the value is absent,
			// which selects the constant; a value that is present is unboxed as int.
			var value = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PRIRONOR\FtdiGpioControl", "MaxTrialsToOpenFtdiDriver", null);
			return value != null ? (int) value : MaxOpenFtdiDriverTrials;
		}

		~FtdiGpioControl()
		{
			Dispose(false);
		}

		/// <summary>
		/// Standard Dispose method from IDisposable
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The unregister request goes first. Then _waitForResult is cleared before the event is
		/// set, so a thread inside WaitInputEvent leaves its loop and returns None; only then is
		/// the event closed. The finalizer path only marks the instance disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed == false)
			{
				if (disposing)
				{
					if (_driverAccessService != null)
					{
						using (var unregisterRequest = new UnregisterRequest(_deviceIdentifier, _pinId, OnDeviceRemoved, OnInterruptReceived))
						{
							_driverAccessService.ExecuteRequest(unregisterRequest);
							unregisterRequest.SyncEvent.WaitOne();
						}
					}
					if (_deviceInterruptSyncEvent != null)
					{
						_waitForResult = false;				
						_deviceInterruptSyncEvent.Set();
						_deviceInterruptSyncEvent.Close();
					}
				}
				_disposed = true;
			}
		}

		public GpioType Type
		{
			get
			{
				return _cbus.GetGpioType(_deviceIdentifier, _pinId);
			}
		}

		public int Value
		{
			get
			{
				// A failed read leaves val at 0, so the getter returns 0 in that case.
				int val;
				GetValue(out val);
				return val;
			}
			set
			{
				SetValue(value);
			}
		}


		/// <summary>
		/// Unsuported. Returns 0
		/// </summary>
		public int Target
		{
			get
			{
				int val = 0;
				return val;
			}
		}

		/// <summary>
		/// /// <remarks><para>Unsuported. Always returns 0 and setter is empty.</para></remarks>
		/// </summary>
		public int Speed
		{
			get
			{
				int val = 0;
				return val;
			}
			set
			{
			}
		}

		/// <summary>
		/// Unsuported. Returns 0 and setter is empty.
		/// </summary>
		public int Resolution
		{
			get
			{
				int val = 0;
				return val;
			}
			set
			{
			}
		}

		/// <summary>
		/// Unsuported. Returns 0
		/// </summary>
		public int Min
		{
			get
			{
				int val = 0;
				return val;
			}
		}

		/// <summary>
		/// Returns the maximum value of the pin as reported by the CBUS.
		/// </summary>
		public int Max
		{
			get
			{
				return _cbus.GetGpioMaxValue(_deviceIdentifier, _pinId);
			}
		}

		/// <summary>
		/// Unsuported. Returns 0.
		/// </summary>
		public int ResetTime
		{
			get
			{
				int val = 0;
				return val;
			}
			set
			{
			}
		}

		public InputEvent InputMask
		{
			get { return _mask; }
			// Setting the event makes a waiting WaitInputEvent re-check the mask; changing the
			// mask to None ends that wait.
			set
			{
				_mask = value;
				if (_deviceInterruptSyncEvent != null)
				{
					_deviceInterruptSyncEvent.Set();
				}
			}
		}

		/// <summary>
		/// Private backing delegate, guarded by _lockObject.
		/// </summary>
		private event EventHandler<GpioControlValueChangedEventArgs> ValueChangedEvent;

		public event EventHandler<GpioControlValueChangedEventArgs> ValueChanged
		{
            // Each added handler sends its own register request for OnInputChangeReceived before
            // the handler is stored.
            add
		    {
		        using (var requestForInputChanged = new RegisterForInputChangedRequest(_deviceIdentifier, _pinId, OnInputChangeReceived))
		        {
		            _driverAccessService.ExecuteRequest(requestForInputChanged);
		            requestForInputChanged.SyncEvent.WaitOne();
		        }

		        lock (_lockObject)
		        {
		            ValueChangedEvent += value;
		        }
		    }
            remove
		    {
		        using (var unregisterForInputChanged = new UnregisterForInputChangedRequest(_deviceIdentifier, _pinId,OnInputChangeReceived))
		        {
		            _driverAccessService.ExecuteRequest(unregisterForInputChanged);
		            unregisterForInputChanged.SyncEvent.WaitOne();
		        }

                lock (_lockObject)
                {
                    ValueChangedEvent -= value;
                }
			}
		}

		public void Reset()
		{
			throw new FtdiException("Methode Reset() is not supported");
		}

		/// <summary>
		/// Toggle the pin from input to outputmode. This method is thread safe
		/// </summary>
		public void ToOutput()
		{
		    using (var request = new SwitchToOutputRequest(_deviceIdentifier, _pinId))
		    {
		        _driverAccessService.ExecuteRequest(request);
		        request.SyncEvent.WaitOne();
		    }
		}

		/// <summary>
		/// Toggle the pin from output to inputmode. This method is thread safe
		/// </summary>
		public void ToInput()
		{
		    using (var request = new SwitchToInputRequest(_deviceIdentifier, _pinId))
		    {
		        _driverAccessService.ExecuteRequest(request);
		        request.SyncEvent.WaitOne();
		    }
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[Obsolete("This function is replaced with the ValueChanged event. Use the ValueChanged to get notified as soon as the pin value changes.", false)]
		public InputEvent WaitInputEvent()
		{
			// Old and new start out equal, so a wake-up without an interrupt does not count as an
			// edge.
			var retVal = InputEvent.None;
			_oldValue = 0;
			_newValue = 0;

			if (InputMask == InputEvent.None)
			{
				return retVal;
			}

			_waitForResult = false;

			// The loop below runs only if the service accepted the registration; otherwise None is
			// returned at once.
			using (var registerRequest = new RegisterForInputChangedRequest(_deviceIdentifier, _pinId, OnInterruptReceived))
			{
				_driverAccessService.ExecuteRequest(registerRequest);
				registerRequest.SyncEvent.WaitOne();

				if (registerRequest.RequestStatus == RequestStatus.Success)
				{
					_waitForResult = true;
				}
			}

			while (_waitForResult)
			{
				// Woken by an interrupt, an InputMask change, device removal or Dispose; the last
				// two clear _waitForResult, so the loop ends with None.
				_deviceInterruptSyncEvent.WaitOne();		

				if (InputMask == InputEvent.None)
				{
					_waitForResult = false;
					break;
				}

				// Equal values mean no change was delivered since the last wake-up, so the loop
				// waits again.
				if (_waitForResult && _oldValue != _newValue)
				{
					// XOR gives the changed bits; masking with new keeps those that are now 1
					// (rising), and masking with ~new keeps those that are now 0 (falling).
					// Example: old 0b01 and new 0b10 give XOR 0b11, rising 0b10 and falling 0b01,
					// so both are true.
					var risingEdge = (((_oldValue ^ _newValue) & _newValue) > 0);
					var fallingEdge = (((_oldValue ^ _newValue) & (~_newValue)) > 0);

					switch (InputMask)
					{
						case InputEvent.RisingEdge:
							if (risingEdge)
							{
								retVal = InputEvent.RisingEdge;
								_waitForResult = false;
							}
							break;
						case InputEvent.FallingEdge:
							if (fallingEdge)
							{
								retVal = InputEvent.FallingEdge;
								_waitForResult = false;
							}
							break;
						// When both kinds of change occur in one update, BothEdges is returned; a
						// single kind returns that edge.
						case InputEvent.BothEdges:
							if (risingEdge && fallingEdge)
							{
								retVal = InputEvent.BothEdges;
								_waitForResult = false;
							}
							else if (risingEdge)
							{
								retVal = InputEvent.RisingEdge;
								_waitForResult = false;
							}
							else if (fallingEdge)
							{
								retVal = InputEvent.FallingEdge;
								_waitForResult = false;
							}
							break;
						case InputEvent.None:
							_waitForResult = false;
							break;
					}
				}
			}

			return retVal;
		}

		public void SetPullMode(GpioPullMode mode)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		///  This method is thread safe.
		/// </summary>
		/// <param name="value">output value </param>
		/// <returns>true if read success, false else</returns>
		private bool GetValue(out int value)
		{
			// status stays false and the value stays 0 unless the request completes with Success.
			var status = false;
			var readValue = 0;

			using (var request = new GetRequest(_deviceIdentifier, _pinId))
			{
				_driverAccessService.ExecuteRequest(request);
				request.SyncEvent.WaitOne();

				if (request.RequestStatus == RequestStatus.Success)
				{
					readValue = request.Result;
					status = true;
				}
			}

			value = readValue;
			return status;
		}

		/// <summary>
		/// Sets the output to the specific value.  This method is thread safe..
		/// </summary>
		/// <param name="value">Value to be set</param>
		/// <returns>true if success, false else</returns>
		private bool SetValue(int value)
		{
			var status = false;

			using (var request = new SetRequest(_deviceIdentifier, _pinId, value))
			{
				_driverAccessService.ExecuteRequest(request);
				request.SyncEvent.WaitOne();

				if (request.RequestStatus == RequestStatus.Success)
				{
					status = true;
				}
			}

			return status;
		}

		public bool Connected
		{
			get
			{
				return _isConnected;
			}
		}

		/// <summary>
		/// Passed to the register request; marks the pin disconnected and releases any waiter.
		/// </summary>
		private void OnDeviceRemoved()
		{
			_isConnected = false;
			_waitForResult = false;
			_deviceInterruptSyncEvent.Set();
		}

		private void OnInterruptReceived(int oldValue, int newValue)
		{
			_oldValue = oldValue;
			_newValue = newValue;

			_deviceInterruptSyncEvent.Set();
		}

		/// <summary>
		/// Uses the same edge test as WaitInputEvent. With BothEdges, one update can fire two
		/// events, rising first. A mask of None fires nothing.
		/// </summary>
		private void OnInputChangeReceived(int oldValue, int newValue)
		{
			var risingEdge = (((oldValue ^ newValue) & newValue) > 0);
			var fallingEdge = (((oldValue ^ newValue) & (~newValue)) > 0);

			switch (InputMask)
			{
				case InputEvent.RisingEdge:
					if (risingEdge)
					{
						FireValueChangedEvent(DetectedPinEdge.RisingEdge);
					}
					break;
				case InputEvent.FallingEdge:
					if (fallingEdge)
					{
						FireValueChangedEvent(DetectedPinEdge.FallingEdge);
					}
					break;
				case InputEvent.BothEdges:
					if (risingEdge)
					{
						FireValueChangedEvent(DetectedPinEdge.RisingEdge);
					}
					if (fallingEdge)
					{
						FireValueChangedEvent(DetectedPinEdge.FallingEdge);
					}
					break;
			}
		}

		private void FireValueChangedEvent(DetectedPinEdge detectedPinValueChange)
		{
			// The delegate is copied under the lock and invoked outside it, so handlers do not run
			// while _lockObject is held and a concurrent remove cannot null it between the check
			// and the call.
			EventHandler<GpioControlValueChangedEventArgs> handler = null;
			lock (_lockObject)
			{
			    handler = ValueChangedEvent;
			}

			if (handler != null)
			{
				handler(this, new GpioControlValueChangedEventArgs(detectedPinValueChange));
			}
		}

		/// <summary>
		/// Exposes the protected constructor inside the assembly; like the constructor, it blocks
		/// and may throw FtdiException.
		/// </summary>
		internal static FtdiGpioControl Get(string deviceIdentifier, int pinId, int size, IDriverAccessService driverAccessService, ICbus cbus)
		{
			var ftdiGpioControl = new FtdiGpioControl(deviceIdentifier, pinId, size, driverAccessService, cbus);
			return ftdiGpioControl;
		}
	}
}
