/*
 * Checks each weight in an AutomaticZeroTareConfiguration against the units allowed for the call,
 * then against MethodsValidation's value rules. A failure throws ArgumentOutOfRangeException named
 * after the failing property. Null weights are skipped, so unset thresholds and an unset pre-tare
 * pass. Checks run in the order tare threshold, zero threshold, pre-tare, and the first failure
 * stops the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class AutomaticZeroTareConfigurationValidator : IMethodConfigurationWithUnitsValidator<AutomaticZeroTareConfiguration>
	{
		public void Validate(AutomaticZeroTareConfiguration configuration, IEnumerable<WeightUnit> allowedWeightUnits)
		{
			// The list is built once, so the caller's sequence is enumerated a single time and
			// reused by all three checks.
			List<WeightUnit> allowedUnits = allowedWeightUnits.ToList();
			ValidateThreshold(configuration.AutomaticTareThreshold, allowedUnits, "AutomaticTareThreshold");
			ValidateThreshold(configuration.AutomaticZeroThreshold, allowedUnits, "AutomaticZeroThreshold");
			ValidatePreTareWeight(configuration.PreTareWeight, allowedUnits);
		}

		static void ValidateThreshold(Weight threshold, ICollection<WeightUnit> allowedUnits, string propertyName)
		{
			if (threshold != null)
			{
				if (!allowedUnits.Contains(threshold.Unit))
				{
					throw new ArgumentOutOfRangeException(propertyName, "Unit not in available threshold unit list!");
				}
				string message = MethodsValidation.ValidateThreshold(threshold.Value, threshold.Unit, threshold.CustomUnit);
				if (!String.IsNullOrEmpty(message))
				{
					throw new ArgumentOutOfRangeException(propertyName, message);
				}
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		static void ValidatePreTareWeight(Weight preTareWeight, ICollection<WeightUnit> allowedUnits)
		{
			if (preTareWeight != null)
			{
				if (!allowedUnits.Contains(preTareWeight.Unit))
				{
					throw new ArgumentOutOfRangeException("PreTareWeight", "Unit not in available display unit list!");
				}
				// Pre-tare uses its own MethodsValidation rule, which takes the whole Weight,
				// rather than the threshold rule.
				string message = MethodsValidation.ValidatePreTareWeight(preTareWeight);
				if (!String.IsNullOrEmpty(message))
				{
					throw new ArgumentOutOfRangeException("PreTareWeight", message);
				}
			}
		}
	}
}
