/*
 * Two requests that switch a registered pin's direction, mapping the service's boolean result to
 * Success or Error. For an unregistered device or pin, the base class completes them with Error
 * without calling the service.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
	internal class SwitchToInputRequest : DriverRequest
	{
		public SwitchToInputRequest(string deviceIdentifier, int pinId)
			: base(deviceIdentifier, pinId)
		{
		}

		/// <summary>
		/// true from the service becomes Success, and false becomes Error.
		/// </summary>
		protected override RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
		{
			var successful = driverAccessFeatures.SwitchToInput(DeviceIdentifier, PinId);
			if (successful)
			{
				return RequestStatus.Success;
			}
			else
			{
				return RequestStatus.Error;
			}
		}
	}

	internal class SwitchToOutputRequest : DriverRequest
	{
		public SwitchToOutputRequest(string deviceIdentifier, int pinId)
			: base(deviceIdentifier, pinId)
		{
		}

		protected override RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
		{
			var successful = driverAccessFeatures.SwitchToOutput(DeviceIdentifier, PinId);
			if (successful)
			{
				return RequestStatus.Success;
			}
			else
			{
				return RequestStatus.Error;
			}
		}
	}
}
