/*
 * Validates a target weight and its lower and upper tolerances for a web-service request,
 * returning the first error message found or null when all pass. Unit checks run first, after
 * converting with UnitConverter.ToBlService: the target's unit must be in the target unit list,
 * and each tolerance's unit must be in the threshold unit list. Only then are the values
 * range-checked through ValidationHelper, in the order target, lower, upper. Error text is built
 * by WebServiceValidation, which prefixes the parameter name.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;

using WeightHelper = PRIRONOR.DaVinci.BusinessLogic.Weighing.WeightHelper;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Validation
{
	public class TargetValueAndTolerancesValidator : ITargetValueAndTolerancesValidator
	{
		/// <summary>
		/// These names prefix the error messages and match the request's property names.
		/// </summary>
		private const string TargetWeightParameterName = "TargetWeight";
		private const string LowerToleranceParameterName = "LowerTolerance";
		private const string UpperToleranceParameterName = "UpperTolerance";

        public string ValidateSetTargetValueAndTolerancesRequestParameters(SetTargetValueAndTolerancesRequest request, IEnumerable<WeightUnit> availableTargetUnits, IEnumerable<WeightUnit> availableThresholdUnits, CustomUnitDefinition customUnitDefinition)
        {
            var validationError = ValidateTargetValueAndTolerances(request.TargetWeight, request.LowerTolerance, request.UpperTolerance, availableTargetUnits, availableThresholdUnits, customUnitDefinition);
            return validationError;
        }

        /// <summary>
        /// Any argument may be null. A null target skips the unit check here but still fails later
        /// as a missing mandatory value, while a null tolerance is skipped in both stages. Example:
        /// a target whose unit is missing from availableTargetUnits returns the
        /// WeightUnitNotSupported error for TargetWeight, and the tolerances are never examined.
        /// </summary>
        public string ValidateTargetValueAndTolerances(WeightWithUnit targetWeight, WeightWithUnit lowerTolerance , WeightWithUnit upperTolerance, IEnumerable<WeightUnit> availableTargetUnits, IEnumerable<WeightUnit> availableThresholdUnits, CustomUnitDefinition customUnitDefinition)
        {
            if (targetWeight != null)
            {
                var targetWeightUnitAvailable = IsWeightUnitAvailable(availableTargetUnits, UnitConverter.ToBlService(targetWeight.Unit));
                if (!targetWeightUnitAvailable)
                {
                    var validationError = WebServiceValidation.GetFormatedParameterError(TargetWeightParameterName, WebServiceValidationResources.WeightUnitNotSupported, UnitConverter.ToBlService(targetWeight.Unit));
                    return validationError;
                }
            }

            if (lowerTolerance != null)
            {
                var lowerToleranceUnitAvailable = IsWeightUnitAvailable(availableThresholdUnits, UnitConverter.ToBlService(lowerTolerance.Unit));
                if (!lowerToleranceUnitAvailable)
                {
                    var validationError = WebServiceValidation.GetFormatedParameterError(LowerToleranceParameterName, WebServiceValidationResources.WeightUnitNotSupported, UnitConverter.ToBlService(lowerTolerance.Unit));
                    return validationError;
                }
            }

            if (upperTolerance != null)
            {
                var upperToleranceUnitAvailable = IsWeightUnitAvailable(availableThresholdUnits, UnitConverter.ToBlService(upperTolerance.Unit));
                if (!upperToleranceUnitAvailable)
                {
                    var validationError = WebServiceValidation.GetFormatedParameterError(UpperToleranceParameterName, WebServiceValidationResources.WeightUnitNotSupported, UnitConverter.ToBlService(upperTolerance.Unit));
                    return validationError;
                }
            }

            // Reached only when every non-null value has an allowed unit.
            var minMaxValidationError = ValidateMinMaxRangesForRequestParameters(targetWeight, lowerTolerance, upperTolerance, customUnitDefinition);
            return minMaxValidationError;
        }

		private static bool IsWeightUnitAvailable(IEnumerable<WeightUnit> availableUnits, WeightUnit weightUnit)
		{
            // Contains uses the default equality of WeightUnit, and a null availableUnits throws
            // here.
            var result = availableUnits.Contains(weightUnit);
            return result;
		}

		/// <summary>
		/// Stops at the first failure; the target is validated unconditionally, the tolerances only
		/// when supplied.
		/// </summary>
		private string ValidateMinMaxRangesForRequestParameters(WeightWithUnit targetWeight, WeightWithUnit lowerTolerance, WeightWithUnit upperTolerance, CustomUnitDefinition currentCustomDefinition)
		{
			var targetWeightValidationResult = ValidateTargetWeight(targetWeight, currentCustomDefinition);
			if (targetWeightValidationResult != null)
			{
				return targetWeightValidationResult;
			}
			
			if (lowerTolerance != null)
			{
				var lowerToleranceValidationResult = ValidateTolerance(LowerToleranceParameterName, lowerTolerance, currentCustomDefinition);
				if (lowerToleranceValidationResult != null)
				{
					return lowerToleranceValidationResult;
				}
			}

			if (upperTolerance != null)
			{
				var upperToleranceValidationResult = ValidateTolerance(UpperToleranceParameterName, upperTolerance, currentCustomDefinition);
				if (upperToleranceValidationResult != null)
				{
					return upperToleranceValidationResult;
				}
			}
	
			return null;
		}

		public string ValidateTargetWeight(WeightWithUnit targetWeight, CustomUnitDefinition customUnitDefinition)
		{
			var parameterValidationResult = WebServiceValidation.ValidateMandatoryValue(TargetWeightParameterName, targetWeight);
			if (parameterValidationResult != null)
			{
				return parameterValidationResult;
			}

			// ValidationHelper takes the weight as text, so the value is formatted first; the
			// second mandatory check catches a formatted result of null.
			var targetWeightAsString = WeightHelper.GetFormattedWeight(targetWeight.Value);

			parameterValidationResult = WebServiceValidation.ValidateMandatoryValue(TargetWeightParameterName, targetWeightAsString);
			if (parameterValidationResult != null)
			{
				return parameterValidationResult;
			}
			
			// The lambda runs inside WebServiceValidation.Validate's culture scope, so ToBlService
			// and the helper's message are evaluated there.
			parameterValidationResult = WebServiceValidation.Validate(TargetWeightParameterName, () => ValidationHelper.ValidateTargetWeight(targetWeightAsString, UnitConverter.ToBlService(targetWeight.Unit), customUnitDefinition));

			return parameterValidationResult;
		}

		/// <summary>
		/// Unlike ValidateTargetWeight, there is no null check. Callers must pass a non-null
		/// tolerance, as ValidateMinMaxRangesForRequestParameters does, or tolerance.Value throws.
		/// </summary>
		public string ValidateTolerance(string parameterName, WeightWithUnit tolerance, CustomUnitDefinition customUnitDefinition)
		{
			var toleranceValueAsString = WeightHelper.GetFormattedWeight(tolerance.Value);

			var parameterValidationResult = WebServiceValidation.Validate(parameterName, () => ValidationHelper.ValidateTolerance(toleranceValueAsString, UnitConverter.ToBlService(tolerance.Unit), customUnitDefinition));

			return parameterValidationResult;
		}
	}
}
