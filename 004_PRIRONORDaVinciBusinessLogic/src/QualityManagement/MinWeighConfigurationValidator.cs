/*
 * Validates a minimum weigh configuration. It checks the weighing tolerance, safety factor,
 * expansion factor, certificate id and tare or smallest net weights one by one, and it also checks
 * whole configurations for completeness and for settings filled without gaps. Each method returns
 * null when valid and a translated message otherwise, built through InternalValidate in the
 * culture of the validator instance. A configuration holds up to three settings, each a pair of
 * tare weight and smallest net weight. Most single-value checks accept null and leave missing
 * values to the required-field checks in ValidateConfiguration.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// This validator prepares the validation of the <see cref="IMinWeighConfiguration"/>.
    /// </summary>
    public class MinWeighConfigurationValidator : BaseValidator<MinWeighConfigurationValidator>
    {
        /// <summary>
        /// Validates the Weighingtolerance.
        /// </summary>
        /// <param name="value">The Weighingtolerance value to check</param>
        /// <returns>Error message</returns>
        public string ValidateWeighingTolerance(ValueWithPrecision value)
        {
            // Null returns before InternalValidate. A missing tolerance is reported by
            // ValidateConfiguration instead.
            if (value == null)
            {
                return null;
            }
            return InternalValidate(() =>
                {
                    // Precision is tested before range, so a value that breaks both rules gets
                    // only the precision message. The range 0 to 100 is inclusive: 100 passes,
                    // 100.5 fails.
                    if (value.Precision > 8)
                    {
                        return ValidationHelper.BuildMaxPrecisionString(8);
                    }
                    if (value.Value < 0m || value.Value > 100m)
                    {
                        return ValidationHelper.BuildOutOfRangeString(0, 100, WeightUnitStringMapper.GetStringValue(WeightUnit.Percent));
                    }
                    return null;
                });
        }

        /// <summary>
        /// Validates the Safetyfactor.
        /// </summary>
        /// <param name="value">The Safetyfactor value to validate.</param>
        /// <returns>Error message</returns>
        public string ValidateSafetyFactor(ValueWithPrecision value)
        {
            if (value == null)
            {
                return null;
            }

            return InternalValidate(() =>
                {
                    // Up to 2 as precision and an inclusive range of 1 to 10. For example, 10
                    // passes and 0.5 fails with the range message.
                    if (value.Precision > 2)
                    {
                        return ValidationHelper.BuildMaxPrecisionString(2);
                    }
                    if (value.Value < 1m || value.Value > 10m)
                    {
                        return ValidationHelper.BuildOutOfRangeString(1, 10);
                    }
                    return null;
                });
        }

        /// <summary>
        /// Validates the Expansionfactor.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>Error message</returns>
        public string ValidateExpansionFactor(decimal? value)
        {
            if (value == null)
            {
                return null;
            }

            return InternalValidate(() =>
            {
                // Any precision above 0 is rejected, so only whole numbers pass. For example, 2
                // passes, 2.5 gets the precision message and 6 gets the 1 to 5 range message.
                var precision = NumberHelper.GetPrecision(value);
                if ((precision > 0) && precision.HasValue)
                {
                    return ValidationHelper.BuildMaxPrecisionString(0);
                }
                if ((value < 1) || (value > 5))
                {
                    return ValidationHelper.BuildOutOfRangeString(1, 5);
                }
                return null;
            });
        }

        /// <summary>
        /// The Precision carried by the value is checked first. The decimal overload then repeats
        /// the precision test and the range test on value.Value inside a nested InternalValidate.
        /// </summary>
        internal string ValidateExpansionFactor(ValueWithPrecision value)
        {
            if (value == null)
            {
                return null;
            }

            return InternalValidate(() =>
            {
                return (value.Precision > 0)
                    ? ValidationHelper.BuildMaxPrecisionString(0)
                    : ValidateExpansionFactor(value.Value);
            });
        }

        /// <summary>
        /// Validates the certificateId for MinWeigh.
        /// </summary>
        /// <param name="value">Certificate Id</param>
        /// <returns>Error message</returns>
        public string ValidateCertificateId(string value)
        {
            // A null id counts as valid. An empty string still goes through the length check with
            // bounds 1 and 32.
            if (value != null)
            {
                return InternalValidate(() => ValidationHelper.ValidateTextLength(value, 1, 32));
            }

            return null;
        }

        /// <summary>
        /// Validates the specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration to validate.</param>
        /// <param name="checkEmpty">if set to <c>true</c> [check empty].</param>
        /// <returns>Error message</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Evaluation has many checks but is not complex")]
        public string ValidateConfiguration(IMinWeighConfiguration configuration, bool checkEmpty)
        {
            // A null configuration throws instead of returning a message.
            ParameterHelper.ThrowIfNull(configuration, "configuration");

            return InternalValidate(() =>
                {
                    // There are two tests per setting. "Exists" means MinWeighLimits accepts the
                    // pair as complete. "Set" means at least one of the two weights is entered. A
                    // setting that is set but does not exist is partly filled.
                    var minW1Exists = MinWeighLimits.IsMinWeighComplete(configuration.TareWeight1, configuration.SmallestNetWeight1);
                    var minW2Exists = MinWeighLimits.IsMinWeighComplete(configuration.TareWeight2, configuration.SmallestNetWeight2);
                    var minW3Exists = MinWeighLimits.IsMinWeighComplete(configuration.TareWeight3, configuration.SmallestNetWeight3);

                    var isMinW1Set = configuration.SmallestNetWeight1 != null || configuration.TareWeight1 != null;
                    var isMinW2Set = configuration.SmallestNetWeight2 != null || configuration.TareWeight2 != null;
                    var isMinW3Set = configuration.SmallestNetWeight3 != null || configuration.TareWeight3 != null;

                    var hasOtherModifierths = 
                        (configuration.WeighingTolerance != null) 
                        || (configuration.SafetyFactor != null) 
                        || (configuration.ExpansionFactor != null);

                    // With checkEmpty, any entered factor or weight is itself an error, so only a
                    // fully empty configuration passes.
                    if (checkEmpty)
                    {
                        if (hasOtherModifierths || isMinW1Set || isMinW2Set || isMinW3Set)
                        {
                            return "{ValidationEmptyMinWeighConfiguration}".Translate();
                        }
                    }

                    // if one MinW field is entered, all configuration fields are required
                    if (isMinW1Set || isMinW2Set || isMinW3Set || hasOtherModifierths)
                    {
                        // The checks run in a fixed order: tolerance, safety factor, expansion
                        // factor, then the settings. Only the first failure is returned. Setting 1
                        // must be complete even when only setting 2 or 3 or a factor was entered.
                        // For example, all factors set, setting 1 empty and setting 2 complete
                        // gives the incomplete message for setting 1.
                        if (configuration.WeighingTolerance == null)
                        {
                            return ValidationHelper.BuildRequiredPropertyValueString("Weighing tolerance");
                        }
                        if (configuration.SafetyFactor == null)
                        {
                            return ValidationHelper.BuildRequiredPropertyValueString("Safety factor");
                        }
                        if (configuration.ExpansionFactor == null)
                        {
                            return ValidationHelper.BuildRequiredPropertyValueString("Expansion factor");
                        }
                    
                        if (!minW1Exists)
                        {
                            return "{ValidationIncompleteMinWeighSetting}".Translate(1);
                        }
                        // Settings 2 and 3 are judged only if partly or fully entered. Leaving
                        // them empty is allowed.
                        if (isMinW2Set && !minW2Exists)
                        {
                            return "{ValidationIncompleteMinWeighSetting}".Translate(2);
                        }
                        if (isMinW3Set && !minW3Exists)
                        {
                            return "{ValidationIncompleteMinWeighSetting}".Translate(3);
                        }
                    }
                    // Null is also returned when nothing at all is entered and checkEmpty is
                    // false.
                    return null;
                });
        }

        /// <summary>
        /// Validates the specified tare weight value.
        /// </summary>
        /// <param name="tareWeight">The tare weight value to validate.</param>
        /// <returns>Error message</returns>
        public string ValidateTareWeight(Weight tareWeight)
        {
            return ValidateTareWeightOrSmallestNetWeight(tareWeight);
        }

        /// <summary>
        /// Validates the specified smallest net weight.
        /// </summary>
        /// <param name="smallestNetWeight">The smallest net weight value to validate.</param>
        /// <returns>Error message</returns>
        public string ValidateSmallestNetWeight(Weight smallestNetWeight)
        {
            return ValidateTareWeightOrSmallestNetWeight(smallestNetWeight);
        }

        /// <summary>
        /// Tare weight and smallest net weight share one rule: at most 7 as precision, with null
        /// accepted.
        /// </summary>
        private string ValidateTareWeightOrSmallestNetWeight(Weight weight)
        {
            if (weight == null)
            {
                return null;
            }
            return InternalValidate(() =>
                {
                    if (weight.Precision > 7)
                    {
                        return ValidationHelper.BuildMaxPrecisionString(7);
                    }
                    return null;
                });
        }

        /// <summary>
        /// Validates the specified configuration
        /// with respect to the given Settingnumber.
        /// </summary>
        /// <param name="configuration">The configuration to validate.</param>
        /// <param name="settingNumber">The Settingnumber for which the configuration should be validated.</param>
        /// <returns>Error message</returns>
        public string ValidateContinuousSettings(IMinWeighConfiguration configuration, int settingNumber)
        {
            ParameterHelper.ThrowIfNull(configuration, "configuration");
            // A setting number outside 1 to 3 throws instead of returning a message.
            if (settingNumber < 1 || settingNumber > 3)
            {
                throw new System.ArgumentOutOfRangeException("settingNumber", "Expecting number in range 1-3.");
            }

            return InternalValidate(() =>
                {
                    // The setting being edited counts as filled even before it is complete, so the
                    // check judges the state after the edit. Only the prefixes {1}, {1,2} and
                    // {1,2,3} pass. For example, editing setting 3 while 1 is complete and 2 is
                    // empty gives true, false, true, and that returns the message.
                    var setting1HasValues = CheckMinWeigh1IsComplete(configuration) || settingNumber == 1;
                    var setting2HasValues = CheckMinWeigh2IsComplete(configuration) || settingNumber == 2;
                    var setting3HasValues = CheckMinWeigh3IsComplete(configuration) || settingNumber == 3;

                    if ((setting1HasValues && !setting2HasValues && !setting3HasValues) // setting 1 has values, 2 and 3 not
                        || (setting1HasValues && setting2HasValues && !setting3HasValues) // setting 1 and 2 have values, 3 not
                        || (setting1HasValues && setting2HasValues && setting3HasValues) // all have values
                       )
                    {
                        return null;
                    }
                    return "{ValidationContinuousMinWeighConfiguration}".Translate();
                });
        }

        /// <summary>
        /// Checks to see whether the passed configuration has a complete minW setting.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>True if a complete minW setting exists; false otherwise.</returns>
        public static bool CheckHasMinWeighSetting(IMinWeighConfiguration configuration)
        {
            ParameterHelper.ThrowIfNull(configuration, "configuration");
            // Only setting 1 is examined. Settings 2 and 3 do not affect the result.
            return CheckMinWeigh1IsComplete(configuration);
        }

        private static bool CheckMinWeigh1IsComplete(IMinWeighConfiguration configuration)
        {
            // Here "complete" means both weights are non-null, with no MinWeighLimits check as in
            // ValidateConfiguration.
            return (configuration.SmallestNetWeight1 != null) && (configuration.TareWeight1 != null);
        }

        private static bool CheckMinWeigh2IsComplete(IMinWeighConfiguration configuration)
        {
            return (configuration.SmallestNetWeight2 != null) && (configuration.TareWeight2 != null);
        }

        private static bool CheckMinWeigh3IsComplete(IMinWeighConfiguration configuration)
        {
            return (configuration.SmallestNetWeight3 != null) && (configuration.TareWeight3 != null);
        }
    }
}
