/*
 * Runs the device side of GPIO access for FTDI devices. It arms each opened driver to signal its
 * own Windows event on a modem-status change or on device removal. It keeps an array of wait
 * handles with the shared wake-up event at slot 0 and one interrupt event per registration after
 * it, and maps a signaled index back to work. Index 0 leads to pending open requests being
 * handled; any other index is resolved to its registration, whose status decides between removal
 * cleanup and comparing each registered pin against its last value. The handle array must be
 * rebuilt whenever registrations change so the indices stay aligned.
 */
using System;
using System.Linq;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
	internal class DriverAccessService : DriverAccessServiceBase
	{
		private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DriverAccessService));

		/// <summary>
		/// Bits of the driver's event mask and status word; combined they give 0x82, and
		/// HandleDeviceInterrupt tests the same bits in the status it reads back.
		/// </summary>
		private const uint EventMaskModemStatus = 0x02;
		private const uint EventMaskDeviceRemoved = 0x80;

		public DriverAccessService(IWindowsNativeMethods windowsNativeMethods, IFtdiDriverFactory ftdiDriverFactory, ICbus cbus)
			: base(windowsNativeMethods, ftdiDriverFactory, cbus)
		{
		}

		/// <summary>
		/// Creates an auto-reset, initially unsignaled event named after the device and asks the
		/// driver to signal it. Only when that succeeds is the registration stored and the wait
		/// array rebuilt; otherwise the driver and the event are closed again and false is
		/// returned.
		/// </summary>
		protected override bool HandleRegistrationOfNewDevice(string deviceIdentifier, Action deviceRemovedCallback, int pinId, int gpioSize, IFtdiDriver ftdiDriver)
		{
			var isSuccessful = false;

			var waitForInterruptDeviceHandle = InternalWindowsNativeMethods.CreateEvent(IntPtr.Zero, false, false, deviceIdentifier);
			// Modem status | Device removed
			const uint eventMask = EventMaskModemStatus | EventMaskDeviceRemoved;
			var ftdiDriverExtension = (IFtdiDriverExtension)ftdiDriver;
			var statusOfSetEventNotification = ftdiDriverExtension.SetEventNotification(eventMask, waitForInterruptDeviceHandle);
			if (statusOfSetEventNotification == FtdiDriverStatus.OK)
			{
				CreateNewDeviceRegistration(deviceIdentifier, deviceRemovedCallback, pinId, gpioSize, ftdiDriver, waitForInterruptDeviceHandle);
				UpdateWaitEventHandles();

				isSuccessful = true;
			}
			else
			{
				Logger.DebugFormat("Failed to set event notification for device with device identifier {0}",
				                   deviceIdentifier);
				ftdiDriver.Close();
				InternalWindowsNativeMethods.CloseHandle(waitForInterruptDeviceHandle);
			}

			return isSuccessful;
		}

		/// <summary>
		/// Reads the pin once before attaching the callback and stores the result as OldValue, so
		/// the first modem-status change is compared against the level at registration time. Always
		/// returns true.
		/// </summary>
		protected override bool HandlePinInterruptInformationUpdate(IDeviceRegistration existingDeviceRegistration, int pinId, Action<int, int> pinValueChangedCallback)
		{
			var pinValue = int.MinValue;
			GetValue(existingDeviceRegistration.DeviceIdentifier, pinId, ref pinValue);
			Logger.DebugFormat("Update pin interrupt information for device with device identifier {0} / PinId {1} / Value {2}",
			                   existingDeviceRegistration.DeviceIdentifier, pinId, pinValue);

			existingDeviceRegistration.RegisterPinValueChangedCallback(pinId, pinValueChangedCallback);
			var pinRegistration = existingDeviceRegistration.GetPinRegistrationOrDefault(pinId);
			if (pinRegistration != null)
			{
				pinRegistration.OldValue = pinValue;
			}

			return true;
		}

		protected override bool HandleRemoveOfPinValueChangedCallback(IDeviceRegistration existingDeviceRegistration, int pinId, Action<int, int> pinValueChangedCallback)
		{
			existingDeviceRegistration.UnregisterPinValueChangedCallback(pinId, pinValueChangedCallback);
			return true;
		}

		/// <summary>
		/// The index is a position in WaitEventHandles as laid out by UpdateWaitEventHandles; for
		/// example, with two registrations the array has three entries and index 2 selects the
		/// second registration's interrupt event.
		/// </summary>
		protected override void HandleSignaledEvent(int returnValue)
		{
			var eventHandleIndex = returnValue;

			if (eventHandleIndex == 0)
			{
				// 0 => Open requests pending
				HandleOpenDriverRequests();
			}
			else
			{
				var interruptEventHandle = WaitEventHandles[eventHandleIndex];
				// Pin interrupt
				HandleDeviceInterrupt(interruptEventHandle);
			}
		}

		protected override void UpdateWaitEventHandles()
		{
			// checked makes an overflow throw instead of producing a wrong array size.
			var numberOfEventHandles = checked(DeviceRegistrations.Count + 1);

			WaitEventHandles = new IntPtr[numberOfEventHandles];
			WaitEventHandles[0] = WakeUpEventHandle;

			int i = 1;
			// Registrations fill slots 1..n in enumeration order, and HandleSignaledEvent relies
			// on that same order when it indexes the array.
			foreach (var deviceRegistration in DeviceRegistrations)
			{
				WaitEventHandles[i] = deviceRegistration.Value.WaitForInterruptEventHandle;
				i = checked(i + 1);
			}
		}

		private void HandleDeviceInterrupt(IntPtr deviceInterruptHandle)
		{
			// An unknown handle yields null, and the interrupt is dropped without reading the
			// status.
			var existingDeviceRegistration = GetDeviceRegistration(deviceInterruptHandle);
			if (existingDeviceRegistration != null)
			{
				Logger.DebugFormat("Handling interrupt for device with device identifier {0}.",
				                   existingDeviceRegistration.DeviceIdentifier);
				var ftdiDriverExtension = (IFtdiDriverExtension)existingDeviceRegistration.DeviceAccess;
				uint status;
				ftdiDriverExtension.GetStatus(out status);
				// If both bits are set, the removal is handled and the modem status is not handled
				// in this pass.
				if ((status & EventMaskDeviceRemoved) != 0)
				{
					Logger.Debug("Device was removed.");
					HandleDeviceRemoved(existingDeviceRegistration);
				}
				else if ((status & EventMaskModemStatus) != 0)
				{
					Logger.Debug("Modem status changed.");
					HandleModemStatusChanged(existingDeviceRegistration);
				}
				else
				{
					Logger.DebugFormat("Interrupt {0} is ignored.", status);
				}
			}
		}

		private void HandleDeviceRemoved(IDeviceRegistration existingDeviceRegistration)
		{
			// The callback and the CBUS cleanup run before the driver is closed and the
			// registration is dropped.
			InvokeDeviceRemovedCallbackAndCleanUpCBus(existingDeviceRegistration);
			CloseDeviceAndCleanupDeviceInformation(existingDeviceRegistration);
		}

		private void HandleModemStatusChanged(IDeviceRegistration existingDeviceRegistration)
		{
			// Reads the current value of each registered pin. Callbacks run only when the value
			// differs from OldValue; each receives (old, new), and OldValue is updated afterwards.
			// Example: OldValue 0 and a read of 1 give callbacks (0, 1), and OldValue becomes 1; a
			// later event that still reads 1 calls nothing. A failed read leaves OldValue
			// untouched.
			foreach (var pinRegistration in existingDeviceRegistration.PinRegistrations)
			{
				var newValue = int.MinValue;
				var successful = GetValue(existingDeviceRegistration.DeviceIdentifier, pinRegistration.PinId, ref newValue);
				if (successful)
				{
					if (newValue != pinRegistration.OldValue)
					{
						foreach (var pinChangedCallback in pinRegistration.PinChangedCallbacks)
						{
							pinChangedCallback.Invoke(pinRegistration.OldValue, newValue);
						}
						pinRegistration.OldValue = newValue;
					}
				}
				else
				{
					Logger.WarnFormat("GetValue for device identifier {0} and PinID {1} after ModemStatusChange failed. No interrupt called.", existingDeviceRegistration.DeviceIdentifier, pinRegistration.PinId);
				}
			}
		}

		/// <summary>
		/// Linear search by event handle across all registrations.
		/// </summary>
		private IDeviceRegistration GetDeviceRegistration(IntPtr interruptEventHandle)
		{
			return DeviceRegistrations.Values.FirstOrDefault(x => x.WaitForInterruptEventHandle.Equals(interruptEventHandle));
		}

		/// <summary>
		/// Also registers the device with the CBUS map under the given pin and size.
		/// </summary>
		private void CreateNewDeviceRegistration(string deviceIdentifier, Action deviceRemovedCallback, int pinId, int gpioSize, IFtdiDriver ftdiDriver, IntPtr waitForInterruptDeviceHandle)
		{
			var deviceRegistration = new DeviceRegistration(deviceIdentifier, ftdiDriver, waitForInterruptDeviceHandle);
			deviceRegistration.RegisterDeviceRemovedCallback(deviceRemovedCallback);

			DeviceRegistrations.Add(deviceIdentifier, deviceRegistration);
			Cbus.RegisterDevice(deviceIdentifier, pinId, gpioSize);
		}

		/// <summary>
		/// Base cleanup runs first, then the per-device interrupt event created in
		/// HandleRegistrationOfNewDevice is closed.
		/// </summary>
		protected override void CloseEventHandlesForRegistration(IDeviceRegistration existingDeviceRegistration)
		{
			base.CloseEventHandlesForRegistration(existingDeviceRegistration);
			InternalWindowsNativeMethods.CloseHandle(existingDeviceRegistration.WaitForInterruptEventHandle);
		}
	}
}
