/*
 * Checks an automatic result trigger configuration against the triggers supplied at construction
 * and the weight units passed on each call, throwing ArgumentOutOfRangeException at the first
 * broken rule. Any trigger other than None needs a threshold whose unit is in the allowed list and
 * whose value MethodsValidation.ValidateThreshold accepts. The None trigger instead requires the
 * threshold to be absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class AutomaticResultTriggerConfigurationValidator : IMethodConfigurationWithUnitsValidator<AutomaticResultTriggerConfiguration>
	{
		private readonly IEnumerable<AutomaticResultTrigger>	_supportedAutomaticResultTriggers;
		public AutomaticResultTriggerConfigurationValidator(IEnumerable<AutomaticResultTrigger> supportedAutomaticResultTriggers)
		{
			// ThrowIfNull rejects a missing list at construction, so Validate can call Contains on
			// it without its own null check.
			_supportedAutomaticResultTriggers = supportedAutomaticResultTriggers.ThrowIfNull("supportedAutomaticResultTriggers"); 
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		public void Validate(AutomaticResultTriggerConfiguration configuration, IEnumerable<WeightUnit> allowedWeightUnits)
		{
			// This check runs first for every trigger, None included, so None must itself be in
			// the supported list or the configuration is rejected here.
			if (!_supportedAutomaticResultTriggers.Contains(configuration.AutomaticResultTrigger))
			{
				string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}' is not allowed!", configuration.AutomaticResultTrigger);
				throw new ArgumentOutOfRangeException("AutomaticResultTrigger", message);
			}
			
			if (configuration.AutomaticResultTrigger != AutomaticResultTrigger.None)
			{
				if (configuration.AutomaticResultThreshold == null)
				{
					throw new ArgumentOutOfRangeException("AutomaticResultThreshold", "Threshold is required!");
				}
				if (!allowedWeightUnits.Contains(configuration.AutomaticResultThreshold.Unit))
				{
					throw new ArgumentOutOfRangeException("AutomaticResultThreshold", "Unit not in available threshold unit list!");
				}
				// The helper reports a problem as a message, and a null or empty message means the
				// value, unit and custom unit were accepted.
				string message = MethodsValidation.ValidateThreshold(configuration.AutomaticResultThreshold.Value, configuration.AutomaticResultThreshold.Unit, configuration.AutomaticResultThreshold.CustomUnit);
				if (!String.IsNullOrEmpty(message))
				{
					throw new ArgumentOutOfRangeException("AutomaticResultThreshold", message);
				}
			}
			else
			{
				// When no trigger is set, a leftover threshold is an error, and any message from
				// ValidateNull rejects it.
				string message = ValidationHelper.ValidateNull(configuration.AutomaticResultThreshold);
				if (!String.IsNullOrEmpty(message)) throw new ArgumentOutOfRangeException("AutomaticResultThreshold", message);
			}
		}
	}
}
