/*
 * Base for a request that a caller hands to the driver access service and then blocks on. A
 * request starts Outstanding and runs against the service's features, branching on whether the
 * device and pin are already registered. It finishes by storing a status and signaling SyncEvent.
 * Subclasses supply the work for the registered case and may override the unregistered case, which
 * otherwise fails with Error.
 */
using System;
using System.Globalization;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
	internal abstract class DriverRequest : IDisposable
	{
		private bool _disposed;
		private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof (DriverRequest));

		protected DriverRequest(string deviceIdentifier, int pinId)
		{
			DeviceIdentifier = ParameterHelper.ThrowIfNullOrEmpty(deviceIdentifier, "deviceIdentifier");
			// Auto-reset, so each Set releases one WaitOne and the event then re-arms itself.
			SyncEvent = new AutoResetEvent(false);
			RequestStatus = RequestStatus.Outstanding;
			PinId = pinId;
		}

		public string DeviceIdentifier { get; private set; }

		public int PinId { get; private set; }

		public AutoResetEvent SyncEvent { get; private set; }

		public RequestStatus RequestStatus { get; internal set; }

		public void ExecuteRequest(IDriverAccessServiceRequestFeatures driverAccessFeatures)
		{
			InternalRequestExecution(driverAccessFeatures);
		}

		protected virtual void InternalRequestExecution(IDriverAccessServiceRequestFeatures driverAccessFeatures)
		{
			Logger.DebugFormat("Handling new request of type {0} for device with DeviceIdentifier {1}, Pin {2}", GetType(), DeviceIdentifier, PinId);

			var completionStatus = RequestStatus.Outstanding;
			if (driverAccessFeatures.IsDeviceRegistered(DeviceIdentifier, PinId))
			{
				completionStatus = ExecuteRequestForExistingRegistration(driverAccessFeatures);
			}
			else
			{
				completionStatus = ExecuteRequestForNotExistingRegistration(driverAccessFeatures);
			}

			Complete(completionStatus);
		}

		/// <summary>
		/// Default for requests that need an existing registration.
		/// </summary>
		protected virtual RequestStatus ExecuteRequestForNotExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
		{
			Logger.DebugFormat(CultureInfo.InvariantCulture, "Failed to execute request {0} for not existing device with DeviceIdentifier {1}", GetType(), DeviceIdentifier);
			return RequestStatus.Error;
		}

		protected abstract RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures);

		/// <summary>
		/// The status is stored before Set, so a caller woken by SyncEvent reads the final value
		/// rather than Outstanding.
		/// </summary>
		protected void Complete(RequestStatus status)
		{
			Logger.DebugFormat(CultureInfo.InvariantCulture, "Request execution completed. Request {0} / DeviceIdentifier {1} / Pin {2} / Status {3}", GetType(), DeviceIdentifier, PinId, status);
			RequestStatus = status;
			SyncEvent.Set();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Can be called repeatedly. On the finalizer path (disposing false) SyncEvent is not
		/// touched, because another managed object may already have been finalized.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				if (SyncEvent != null)
				{
					SyncEvent.Close();
					SyncEvent = null;
				}
			}

			_disposed = true;
		}

		~DriverRequest()
		{
			Dispose(false);
		}
	}
}
