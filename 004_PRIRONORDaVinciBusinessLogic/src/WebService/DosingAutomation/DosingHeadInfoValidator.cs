/*
 * Checks the parameters of a write-dosing-head request and returns the first error message found,
 * or an empty string when every check passes. The requested head type picks a powder or a liquid
 * rule set. Each rule set is a lazily built sequence of deferred checks: the common checks come
 * first, then the type-specific ones. The runner stops at the first non-empty message, so later
 * checks are never created or run. Most checks wrap a call on an IDosingHeadDataValidator in
 * WebServiceValidation so the message names the property. Separate entry points compare a
 * requested head id with the connected one and check a dosing limit against a number of dosages.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Common;
    using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
    using DosingHeadType = PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation.DosingHeadType;

    /// <summary>
    /// Validator class for DosingHeadInfo objects. Needed for validating WriteDosingHead web service call parameters.
    /// </summary>
    public static class DosingHeadInfoValidator
    {
        /// <summary>
        /// Validates the write dosing head request dependent on the given dosing head type.
        /// </summary>
        /// <param name="targetDosingHeadType">Type of the requested dosing head (powder or liquid).</param>
        /// <param name="dosingHeadInfo">The DosingHeadInfo.</param>
        /// <param name="dosingHeadDataValidator">The validator for dosing head containing data.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        public static string ValidateWriteDosingHeadRequest(DosingHeadType targetDosingHeadType, EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            // Only Powder and Liquid have a rule set; any other value, such as an undefined number
            // cast to the enum, falls to the default branch and gets an invalid-type error without
            // touching dosingHeadInfo.
            switch (targetDosingHeadType)
            {
                case DosingHeadType.Powder:
                    return ValidateWritePowderDosingHeadRequest(dosingHeadInfo, dosingHeadDataValidator);

                case DosingHeadType.Liquid:
                    return ValidateWriteLiquidDosingHeadRequest(dosingHeadInfo, dosingHeadDataValidator);

                default:
                    return WebServiceValidation.GetFormatedParameterError("DosingHeadType", WebServiceValidationResources.WriteDosingHeadValidationErrorInvalidDosingHeadType);
            }
        }

        /// <summary>
        /// Validates the write dosing head request for powder dosing heads.
        /// </summary>
        /// <param name="dosingHeadInfo">The dosing head information.</param>
        /// <param name="dosingHeadDataValidator">The validator for dosing head containing data.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        public static string ValidateWritePowderDosingHeadRequest(EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            // The list is an iterator, so each check is produced and run one at a time. Returning
            // on the first message means a null dosingHeadInfo is reported by the first common
            // check before any later lambda dereferences it.
            foreach (var validate in PowderDosingHeadValidationList(dosingHeadInfo, dosingHeadDataValidator))
            {
                var errorMessage = validate();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs the head id checks in order and returns the first message. The null check comes
        /// before the equality check, which calls Equals on the requested id.
        /// </summary>
        public static string ValidateDosingHeadId(string requestedDosingHeadId, string connectedDosingHeadId)
        {
            foreach (var validate in DosingHeadIdValidationList(requestedDosingHeadId, connectedDosingHeadId))
            {
                var errorMessage = validate();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A single check that forwards both numbers unchanged to the data validator and reports
        /// any failure under the property name "DosingLimit".
        /// </summary>
        public static string ValidateDosingLimit(uint dosingLimit,uint numberOfDosages, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            var errorMessage = WebServiceValidation.Validate("DosingLimit", () => dosingHeadDataValidator.ValidateDosingLimit(dosingLimit, numberOfDosages));
            return errorMessage;
        }

        /// <summary>
        /// Validates the write dosing head request for liquid dosing heads.
        /// </summary>
        /// <param name="dosingHeadInfo">The dosing head information.</param>
        /// <param name="dosingHeadDataValidator">The validator for dosing head containing data.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        public static string ValidateWriteLiquidDosingHeadRequest(EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            // Same first-error loop as the powder variant, over the liquid rule set; reordering
            // the list changes which message a request with several faults receives.
            foreach (var validate in LiquidDosingHeadValidationList(dosingHeadInfo, dosingHeadDataValidator))
            {
                var errorMessage = validate();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the property is not allowed for type.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="property">The property.</param>
        /// <param name="targetDosingHeadType">Type of the requested dosing head.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        private static string ValidatePropertyNotAllowedForType(string propertyName, object property, DosingHeadType targetDosingHeadType)
        {
            // Any non-null value is rejected, even one that would be valid for the other type. The
            // target type is passed as a format argument of the message.
            if (property != null)
            {
                return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationErrorInvalidPowderDosingContent, targetDosingHeadType);
            }

            return string.Empty;
        }

        private static IEnumerable<Func<string>> DosingHeadIdValidationList(string requestedDosingHeadId, string connectedDosingHeadId)
        {
            // Both checks share this name, so either failure is reported against "HeadId".
            const string headIdPropertyName = "HeadId";

            yield return () => WebServiceValidation.Validate(headIdPropertyName, () => ValidationHelper.ValidateNotNull(requestedDosingHeadId));
            // Deferred behind the not-null check, so it is only created and evaluated once that
            // check has returned an empty message.
            yield return () => ValidateHeadIdEqual(headIdPropertyName, requestedDosingHeadId, connectedDosingHeadId);
        }

        private static IEnumerable<Func<string>> CommonDosingHeadValidationList(EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            // Must stay first: every later lambda reads a member of dosingHeadInfo, and the runner
            // stops here when it is null.
            yield return () => ValidatePropertyNotNull("DosingHeadInfo", dosingHeadInfo);

            yield return () => WebServiceValidation.Validate("SubstanceName", () => dosingHeadDataValidator.ValidateSubstanceName(dosingHeadInfo.SubstanceName));

            // The kind checks run before the content check on ExpiryDate, so an expiry date with
            // Local or Utc kind is reported as a wrong kind before its value is judged.
            yield return () => ValidateUnspecifiedKindDate("FillingDate", dosingHeadInfo.FillingDate);
            yield return () => ValidateUnspecifiedKindDate("ExpiryDate", dosingHeadInfo.ExpiryDate);
            yield return () => WebServiceValidation.Validate("ExpiryDate", () => dosingHeadDataValidator.ValidateExpiryDate(dosingHeadInfo.ExpiryDate));

            yield return () => WebServiceValidation.Validate("LotId", () => dosingHeadDataValidator.ValidateLotId(dosingHeadInfo.LotId));

            // Each of the three label and value pairs goes through the same two data-validator
            // methods; only the reported property name differs.
            yield return () => WebServiceValidation.Validate("Id1Label", () => dosingHeadDataValidator.ValidateIdLabel(dosingHeadInfo.Id1Label));
            yield return () => WebServiceValidation.Validate("Id1Value", () => dosingHeadDataValidator.ValidateIdValue(dosingHeadInfo.Id1Value));

            yield return () => WebServiceValidation.Validate("Id2Label", () => dosingHeadDataValidator.ValidateIdLabel(dosingHeadInfo.Id2Label));
            yield return () => WebServiceValidation.Validate("Id2Value", () => dosingHeadDataValidator.ValidateIdValue(dosingHeadInfo.Id2Value));

            yield return () => WebServiceValidation.Validate("Id3Label", () => dosingHeadDataValidator.ValidateIdLabel(dosingHeadInfo.Id3Label));
            yield return () => WebServiceValidation.Validate("Id3Value", () => dosingHeadDataValidator.ValidateIdValue(dosingHeadInfo.Id3Value));

            // Molar mass and purity are optional: null skips them, but when given they must use
            // gram per mol and percent respectively.
            yield return () => Validate("MolarMass", dosingHeadInfo.MolarMass, Unit.GRAM_PER_MOL, dosingHeadDataValidator.ValidateMolarMass);
            yield return () => Validate("Purity", dosingHeadInfo.Purity, Unit.PERCENT, dosingHeadDataValidator.ValidatePurity);
        }

        private static IEnumerable<Func<string>> PowderDosingHeadValidationList(EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            foreach (var validate in CommonDosingHeadValidationList(dosingHeadInfo, dosingHeadDataValidator))
            {
                yield return validate;
            }

            // Powder quantities must be given in grams and are checked as remaining powder
            // quantity. The two liquid-only fields must be absent.
            yield return () => Validate("FilledUpQuantity", dosingHeadInfo.FilledUpQuantity, Unit.GRAMM, dosingHeadDataValidator.ValidateRemainingPowderQuantityXpr);

            yield return () => ValidatePropertyNotAllowedForType("DensityOfLiquid", dosingHeadInfo.DensityOfLiquid, DosingHeadType.Powder);
            yield return () => ValidatePropertyNotAllowedForType("PumpPressure", dosingHeadInfo.PumpPressure, DosingHeadType.Powder);
        }

        private static IEnumerable<Func<string>> LiquidDosingHeadValidationList(EditableDosingHeadInfo dosingHeadInfo, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            foreach (var validate in CommonDosingHeadValidationList(dosingHeadInfo, dosingHeadDataValidator))
            {
                yield return validate;
            }

            // Liquid quantities must be in millilitres and density is optional. Pump pressure goes
            // through ValidateMandatory, so leaving it out fails with a missing-tag error. The
            // three powder-only fields must be absent.
            yield return () => Validate("FilledUpQuantity", dosingHeadInfo.FilledUpQuantity, Unit.MILLILITRE, dosingHeadDataValidator.ValidateRemainingLiquidQuantityXpr);
            yield return () => Validate("DensityOfLiquid", dosingHeadInfo.DensityOfLiquid, Unit.GRAM_PER_MILLILITRE, dosingHeadDataValidator.ValidateDensity);
            yield return () => ValidateMandatory("PumpPressure", dosingHeadInfo.PumpPressure, Unit.NEWTON, dosingHeadDataValidator.ValidatePumpPressure);

            yield return () => ValidatePropertyNotAllowedForType("DosingLimit", dosingHeadInfo.DosingLimit, DosingHeadType.Liquid);
            yield return () => ValidatePropertyNotAllowedForType("TappingWhileDosing", dosingHeadInfo.TappingWhileDosing, DosingHeadType.Liquid);
            yield return () => ValidatePropertyNotAllowedForType("TappingBeforeDosing", dosingHeadInfo.TappingBeforeDosing, DosingHeadType.Liquid);
        }

        /// <summary>
        /// Validates a ValueWithUnit parameter only if it is not null.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="valueWithUnit">The ValueWithUnit.</param>
        /// <param name="requiredUnit">The required unit.</param>
        /// <param name="validate">The validation.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        private static string Validate(string propertyName, ValueWithUnit valueWithUnit, Unit requiredUnit, Func<string, string> validate)
        {
            // A null value counts as not supplied and passes, which makes the property optional;
            // only supplied values reach the unit and value checks.
            if (valueWithUnit == null)
            {
                return string.Empty;
            }

            return ValidateMandatory(propertyName, valueWithUnit, requiredUnit, validate);
        }

        /// <summary>
        /// Validates a ValueWithUnit parameter assuming it is always given.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="valueWithUnit">The ValueWithUnit.</param>
        /// <param name="requiredUnit">The required unit.</param>
        /// <param name="validate">The validation.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        private static string ValidateMandatory(string propertyName, ValueWithUnit valueWithUnit, Unit requiredUnit, Func<string, string> validate)
        {
            // Checks run in a fixed order: presence, then unit, then value. A null here is a
            // missing-tag error rather than a pass.
            if (valueWithUnit == null)
            {
                return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationErrorMissingTag);
            }

            // The unit must match exactly; there is no conversion. For example, a powder
            // FilledUpQuantity sent with Unit.MILLILITRE fails here and names Unit.GRAMM in the
            // message, even if the number itself is acceptable.
            if (requiredUnit != valueWithUnit.Unit)
            {
                return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationErrorWrongUnit, requiredUnit);
            }

            // Only the Value of the pair reaches the data validator, so the unit has already been
            // fixed by the check above.
            var errorMessage = WebServiceValidation.Validate(propertyName, () => validate(valueWithUnit.Value));
            return errorMessage;
        }

        /// <summary>
        /// Common null check of properties.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="property">The property being checked.</param>
        /// <returns>Empty string if successful, otherwise error message.</returns>
        private static string ValidatePropertyNotNull(string propertyName, object property)
        {
            // Used for whole-object presence; it reports the same missing-tag message as an absent
            // mandatory value.
            if (property == null)
            {
                return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationErrorMissingTag);
            }

            return string.Empty;
        }

        private static string ValidateHeadIdEqual(string propertyName, string requestedDosingHeadId, string connectedDosingHeadId)
        {
            // Ordinal, case-sensitive comparison. The requested id must not be null here. A null
            // connected id simply compares unequal and yields the wrong-head-id message, which
            // includes both ids.
            if (!requestedDosingHeadId.Equals(connectedDosingHeadId))
            {
                return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationWrongHeadId, requestedDosingHeadId, connectedDosingHeadId);
            }

            return string.Empty;
        }

        private static string ValidateUnspecifiedKindDate(string propertyName, DateTime? dateTime)
        {
            // A missing date passes, and so does one whose Kind is Unspecified, such as a value
            // parsed without a time zone. Only Local or Utc kinds are rejected.
            if (!dateTime.HasValue || dateTime.Value.Kind == DateTimeKind.Unspecified)
            {
                return string.Empty;
            }

            return WebServiceValidation.GetFormatedParameterError(propertyName, WebServiceValidationResources.WriteDosingHeadValidationErrorUnexpectedDateKind);
        }
    }
}
