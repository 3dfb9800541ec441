using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
	/// <summary>
	/// Peripheral monitor mock class.
	/// </summary>
	public class PeripheralMonitorMock:PeripheralMonitor
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PeripheralMonitorMock"/> class.
		/// </summary>
		/// <param name="deviceNotificationFactory">The device notification service factory object.</param>
		/// <param name="worker">The worker.</param>
		/// <param name="timerFactory">The timer factory.</param>
		public PeripheralMonitorMock(Func<IDeviceNotificationService> deviceNotificationFactory, IWorker worker, ITimerFactory timerFactory)
			: base(deviceNotificationFactory, worker, timerFactory)
		{
		}
		#endregion
		#region Methods
		#region Public
		/// <summary>
		/// Method that raisees the USB device state changed event.
		/// </summary>
		/// <param name="args">The arguments.</param>
		public void SimulateUsbDeviceChanged(UsbDeviceChangedEventArgs args)
		{
			// Passes itself as sender through the same dispatch, so UsbDevicePlugged or
			// UsbDeviceUnplugged fires according to args.Attached. No Activate call is needed.
			OnUsbDeviceChanged(this, args);
		}
		#endregion
		#endregion
	}
}
