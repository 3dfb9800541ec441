/*
 * A UI job that shows a non-empty set of device state messages through a shared
 * ShowDeviceErrorsDialog. Construction rejects null or empty message sets. CanExecute needs the
 * base check to pass and every condition to return false. Execute ends the job as Completed when
 * the box closes; Cancel hides the box and ends the job as Canceled.
 */
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Service
{
	public class ShowDeviceErrorsUiJob : UiJob
	{
		private readonly IEnumerable<DeviceStateMessage> _deviceStateMessages;

		private readonly ShowDeviceErrorsDialog _showDeviceErrorsDialog;

		private readonly List<Func<bool>> _conditions;

		public ShowDeviceErrorsUiJob(IEnumerable<DeviceStateMessage> deviceStateMessages, ShowDeviceErrorsDialog showDeviceErrorsDialog)
		{
			_deviceStateMessages = deviceStateMessages.ThrowIfNull("deviceStateMessages");

			if (!_deviceStateMessages.Any())
			{
				throw new ArgumentOutOfRangeException("deviceStateMessages", "No device state message detected.");
			}

			_showDeviceErrorsDialog = showDeviceErrorsDialog.ThrowIfNull("showDeviceErrorsDialog");
			
			// Each entry blocks the job when it returns true, so it runs only while
			// IsApplicationNotInUserMode() is true and IsLoggedOut() is false.
			_conditions = new List<Func<bool>>()
			{
				() => !IsApplicationNotInUserMode(),
				IsLoggedOut,
			};
		}

		public IEnumerable<DeviceStateMessage> DeviceStateMessages
		{
			get { return _deviceStateMessages; }
		}

		public override bool CanExecute()
		{

			if (base.CanExecute())
			{
				return _conditions.All(condition => condition() == false);
			}
			return false;
		}

		public override void Execute()
		{
			// Completion is reported only from the dialog's close callback, not when Show returns.
			_showDeviceErrorsDialog.Show(_deviceStateMessages, () => FireFinished(JobTerminationReason.Completed));
		}

		public override void Cancel()
		{
			_showDeviceErrorsDialog.Hide(() => FireFinished(JobTerminationReason.Canceled));
		}
	}
}
