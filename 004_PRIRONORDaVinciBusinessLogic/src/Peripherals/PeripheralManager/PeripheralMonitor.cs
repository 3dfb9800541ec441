using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Base.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
	/// <summary>
	/// Class that enumerates peripheral devices and monitors changes.
	/// </summary>
	public class PeripheralMonitor: IPeripheralMonitor
	{
		#region Fields

		#region Private
		
		private const int TimerInterval = 60000;
		private const int InitialEnumerationDoneTimeout = 4000;
		private readonly object _lock = new object();
		private readonly Func<IDeviceNotificationService> _deviceNotificationFactory;
		private IDeviceNotificationService _deviceNotificationService;
		private IWorker _worker;
		private ITimerFactory _timerFactory;
		private ITimer _timer;
		private ITimer _initialEnumerationDoneTimer;
		private bool _initialEnumerationDone;
		private readonly List<ActionAfterInitialEnumeration> _actionsAfterInitialEnumerationsDone = new List<ActionAfterInitialEnumeration>();
		#endregion
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PeripheralMonitor"/> class.
		/// </summary>
		/// <param name="deviceNotificationFactory">The device notification factory.</param>
		/// <param name="worker">The worker.</param>
		/// <param name="timerFactory">The timer factory.</param>
		public PeripheralMonitor(Func<IDeviceNotificationService> deviceNotificationFactory, IWorker worker, ITimerFactory timerFactory)
		{
			_deviceNotificationFactory = ParameterHelper.ThrowIfNull(deviceNotificationFactory, "deviceNotificationFactory");
			_worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when a new USB device is plugged.
		/// </summary>
		public event EventHandler<UsbDeviceChangedEventArgs> UsbDevicePlugged;

		/// <summary>
		/// Occurs when a new USB device is unplugged.
		/// </summary>
		public event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceUnplugged;

		/// <summary>
		/// Occurs when the USB function virtual COM port changes.
		/// </summary>
		public event EventHandler<DeviceChangedEventArgs> UsbFunctionVirtualComportEvent;

		/// <summary>
		/// Occurs when a network adapter changes.
		/// </summary>
		public event EventHandler<NetworkAdapterChangedEventArgs> NetworkAdapterChanged;

		#endregion

		#region Methods

		#region Public
		
		
		/// <summary>
		/// Method that activates the service.
		/// </summary>
		public void Activate()
		{
			// A second Activate while active returns here, so the timers and the service are
			// created only once per activation.
			if (_deviceNotificationService != null)
			{
				return;
			}

			List<Guid> interfaceGuids;

			lock (_lock)
			{
				// The first network check runs 5000 ms after activation, then every TimerInterval
				// (60000 ms).
				_timer = _timerFactory.CreateTimer(OnNetworkEnumeration, null, 5000, TimerInterval);
				// Timeout.Infinite as the period makes this a one-shot timer that fires 4000 ms
				// after activation.
				_initialEnumerationDoneTimer = _timerFactory.CreateTimer(OnInitialEnumerationDone, null, InitialEnumerationDoneTimeout, Timeout.Infinite);
				// Reset under the lock so that actions registered from now on are queued until the
				// timer fires.
				_initialEnumerationDone = false;
			}

			_deviceNotificationService = _deviceNotificationFactory();
			_deviceNotificationService.UsbDeviceChanged += OnUsbDeviceChanged;
			_deviceNotificationService.UsbFunctionDeviceChanged += OnUsbFunctionDeviceChanged;
			_deviceNotificationService.NetworkAdapterChanged += OnNetworkAdapterChanged;

			// Device interface classes whose arrival and removal the listener reports.
			interfaceGuids = new List<Guid> { DeviceClass.Ftdi, DeviceClass.Keyboard, DeviceClass.Port, DeviceClass.UsbFunctionSerialCable };

			// Limiting the rate of notifications by to 400 milliseconds. 
			// This to prevent the creation/removal of the USB Function virtual (COM) ports from one arriving several times.
			_deviceNotificationService.ConfigureUsbFunctionDebounce(400, 400);

			// Once this method is called, the system starts listening for USB device events.
            // On laptop no events are received if it is closed and the adaptor is changed. On VM the events are received.
            // Every 60 seconds the network is checked to see if it lost connectivity.
			_deviceNotificationService.StartListener(interfaceGuids);
		}

		/// <summary>
		/// Called when initial enumeration done timeout occurs. This method is registered in Activate as a callback for the initialEnumerationDoneTimer.
		/// </summary>
		/// <param name="state">Object that represents the state of the timer.</param>
		private void OnInitialEnumerationDone(object state)
		{
			// The timer callback is handed to the worker. The null check under the lock makes a
			// tick that arrives after Deactivate do nothing.
			_worker.DoTask(() =>
			{
				lock (_lock)
				{
					if (_initialEnumerationDoneTimer == null)
					{
						return; //Already disposed.
					}

					DisposeInitialEnumerationDoneTimer();

					// Set before notifying so the queued actions receive true. Any action
					// registered after this runs at once instead of being queued.
					_initialEnumerationDone = true;
					NotifyRegisteredListenersAndClearList();
				}
			});
		}

		private void NotifyRegisteredListenersAndClearList()
		{
			// Actions run while _lock is held. They receive false when Deactivate flushes the list
			// before the initial enumeration finished.
			foreach (var action in _actionsAfterInitialEnumerationsDone)
			{
				action(_initialEnumerationDone);
			}
			
			_actionsAfterInitialEnumerationsDone.Clear();

		}

		private void OnNetworkEnumeration(object state)
		{
			// The periodic check reuses the adapter-changed path with null event args, so
			// NetworkAdapterChanged handlers must accept null.
			OnNetworkAdapterChanged(this, null);
		}

		private void OnNetworkAdapterChanged(object sender, NetworkAdapterChangedEventArgs networkAdapterChangedEventArgs)
		{
			_worker.DoTask(() =>
			{
                EventHandler<NetworkAdapterChangedEventArgs> handler = NetworkAdapterChanged;
				lock (_lock)
				{
					// A null timer means the monitor was deactivated, so the notification is
					// dropped.
					if (_timer == null)
					{
						return;
					}

					// The timer is stopped while handlers run so a periodic tick cannot queue
					// behind a slow handler.
					_timer.Change(Timeout.Infinite, Timeout.Infinite);
					if (handler != null)
					{
						handler(this, networkAdapterChangedEventArgs);
					}

					// This restarts the full interval. Both periodic and real adapter events push
					// the next check to 60000 ms after the last notification.
					_timer.Change(TimerInterval, TimerInterval);
				}
			});
		}

		public void ExecuteAfterInitialEnumeration(ActionAfterInitialEnumeration action)
		{
			lock (_lock)
			{
				// Once enumeration is done, the action runs synchronously on the caller's thread,
				// still under the lock.
				if (_initialEnumerationDone)
				{
					action(_initialEnumerationDone);
				}
				else
				{
					_actionsAfterInitialEnumerationsDone.Add(action);
				}
			}
		}

		/// <summary>
		/// Method that deactivates the service.
		/// </summary>
		public void Deactivate()
		{
			if (_deviceNotificationService != null)
			{
				_deviceNotificationService.StopListener();
				_deviceNotificationService.NetworkAdapterChanged -= OnNetworkAdapterChanged;
				_deviceNotificationService.UsbDeviceChanged -= OnUsbDeviceChanged;
				_deviceNotificationService.UsbFunctionDeviceChanged -= OnUsbFunctionDeviceChanged;
				_deviceNotificationService.Dispose();
				_deviceNotificationService = null;
			}

			lock (_lock)
			{
				// Flushes pending actions with the current flag so none wait forever. The flag is
				// reset afterwards so the next Activate queues again.
				NotifyRegisteredListenersAndClearList();

				if (_timer != null)
				{
					_timer.Change(Timeout.Infinite, Timeout.Infinite);
				    _timer.Dispose();
					_timer = null;
				}

                DisposeInitialEnumerationDoneTimer();
				_initialEnumerationDone = false;
			}
		}

		private void DisposeInitialEnumerationDoneTimer()
		{
			if (_initialEnumerationDoneTimer != null)
			{
				_initialEnumerationDoneTimer.Change(Timeout.Infinite, Timeout.Infinite);
			    _initialEnumerationDoneTimer.Dispose();
				_initialEnumerationDoneTimer = null;
			}
		}

		/// <summary>
		/// Called when [usb device changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="PRIRONOR.Spectra.OperatingSystemInterface.UsbDeviceChangedEventArgs"/> instance containing the event data.</param>
		[SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Needed for simulator.")]
		protected void OnUsbDeviceChanged(object sender, UsbDeviceChangedEventArgs args)
		{
			if (args.Attached)
			{
				OnUsbDevicePlugged(args);
			}
			else
			{
				OnUsbDeviceUnplugged(args);
			}
		}

		private void OnUsbFunctionDeviceChanged(object sender, DeviceChangedEventArgs args)
		{
			// Unlike network changes, USB function and USB device events are raised directly and
			// are not posted to the worker.
			EventHandler<DeviceChangedEventArgs> handler = UsbFunctionVirtualComportEvent;

			if (handler != null)
			{
				handler(this, args);
			}
		}


		/// <summary>
		/// Called when [usb device plugged].
		/// </summary>
		/// <param name="args">The <see cref="PRIRONOR.Spectra.OperatingSystemInterface.UsbDeviceChangedEventArgs"/> instance containing the event data.</param>
		private void OnUsbDevicePlugged(UsbDeviceChangedEventArgs args)
		{
			EventHandler<UsbDeviceChangedEventArgs> handler = UsbDevicePlugged;

			if (handler != null)
			{
				handler(this, args);
			}
		}

		/// <summary>
		/// Called when [usb device unplugged].
		/// </summary>
		/// <param name="args">The <see cref="PRIRONOR.Spectra.OperatingSystemInterface.UsbDeviceChangedEventArgs"/> instance containing the event data.</param>
		private void OnUsbDeviceUnplugged(UsbDeviceChangedEventArgs args)
		{
			EventHandler<UsbDeviceChangedEventArgs> handler = UsbDeviceUnplugged;
			if (handler != null)
			{
				handler(this, args);
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			// Dispose of managed resources.
			Dispose(true);
			
			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_deviceNotificationService")]
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Deactivate takes _lock again. Monitor locks are reentrant on the same thread, so
				// this does not deadlock.
				lock (_lock)
				{
					Deactivate();
				}
			}
		}

		#endregion

		#endregion
    }
}
