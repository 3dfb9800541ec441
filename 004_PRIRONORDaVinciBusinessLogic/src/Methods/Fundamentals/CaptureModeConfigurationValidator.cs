/*
 * Validates a capture mode configuration against the supported modes and the mean-value capability
 * given at construction, throwing at the first broken rule. The mode must be supported, and
 * TimeInterval is refused when mean results cannot be created. Each mode then has its own rules:
 * Immediate needs a capture delay, TimeInterval needs a delay plus a capture duration, and
 * StableWeight needs nothing more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class CaptureModeConfigurationValidator : IMethodConfigurationValidator<CaptureModeConfiguration>
	{
		private readonly IEnumerable<WeighingCaptureMode> _supportedCaptureModes;
		private readonly bool _isCreateMeanValueResultAvailable;

		public CaptureModeConfigurationValidator(IEnumerable<WeighingCaptureMode> supportedCaptureModes, bool isCreateMeanValueResultAvailable)
		{
			_supportedCaptureModes = supportedCaptureModes; 
			_isCreateMeanValueResultAvailable = isCreateMeanValueResultAvailable;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		public void Validate(CaptureModeConfiguration configuration)
		{
			// This runs before the mean-value check, so an unsupported mode is reported as out of
			// range rather than as InvalidOperationException.
			if (!_supportedCaptureModes.Contains(configuration.CaptureMode))
			{
				string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}' is not allowed!", configuration.CaptureMode);
				throw new ArgumentOutOfRangeException("weighingCaptureMode", message);
			}

			if (!_isCreateMeanValueResultAvailable && (configuration.CaptureMode == WeighingCaptureMode.TimeInterval))
			{
				throw new InvalidOperationException("Loadcell does not support creation of mean results.");
			}

			switch (configuration.CaptureMode)
			{
				case WeighingCaptureMode.Immediate:

					ValidateCaptureDelay(configuration);
					break;
				case WeighingCaptureMode.TimeInterval:
					
					// On an Xsr terminal the delay must be exactly 3 instead of lying in the 0 to
					// 60 range. A null delay also fails, since null compares unequal to 3.
					if(TypeDataSettings.IsXsrTerminal)
					{
						if(configuration.CaptureDelay != 3 || !configuration.CaptureDelay.HasValue)
						{
							throw new ArgumentOutOfRangeException("The capture delay of dynamic weighing mode must not be changed with Xsr Terminal!");
						}
					}
					else
					{
						ValidateCaptureDelay(configuration);
					}

					string message = ValidationHelper.ValidateNotNull(configuration.CaptureDuration);
					if (!String.IsNullOrEmpty(message))
					{
						throw new ArgumentOutOfRangeException("captureDuration", message);
					}
					// The duration must be present and then pass the range check with bounds 3 and
					// 120 and precision 0, a different range and helper than the delay's 0 to 60
					// check.
					message = ValidationHelper.ValidateRangeAbsoluteAndPrecision(configuration.CaptureDuration.Value, 3.0m, 120.0m, 0);
					if (!String.IsNullOrEmpty(message))
					{
						throw new ArgumentOutOfRangeException("captureDuration", message);
					}
					break;
				case WeighingCaptureMode.StableWeight:
					break;
				// Only a mode that is in the supported list but has no branch above reaches this,
				// because unsupported modes have already thrown.
				default:
					string text = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Value '{0}' for {1} is not supported.", configuration.CaptureMode, typeof(WeighingCaptureMode));
					throw new ArgumentOutOfRangeException("configuration.CaptureMode", text);
			}
		}

		/// <summary>
		/// Shared by Immediate and by TimeInterval on terminals other than Xsr. The delay must be
		/// present and must pass ValidateRangeAndPrecision with 0 to 60 and precision 0. A message
		/// from either helper becomes an ArgumentOutOfRangeException on captureDelay.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		static void ValidateCaptureDelay(CaptureModeConfiguration value)
		{
			string message = ValidationHelper.ValidateNotNull(value.CaptureDelay);
			if (!String.IsNullOrEmpty(message))
			{
				throw new ArgumentOutOfRangeException("captureDelay", message);
			}


			message = ValidationHelper.ValidateRangeAndPrecision(value.CaptureDelay.Value, 0.0m, 60.0m, 0);
			if (!String.IsNullOrEmpty(message))
			{
				throw new ArgumentOutOfRangeException("captureDelay", message);
			}
		}
	}
}
