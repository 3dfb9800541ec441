/*
 * Checks a weighing-in target weight and its two tolerances against a balance capacity and a list
 * of allowed units, collecting error messages instead of throwing. Validate runs the target, upper
 * and lower checks into one shared list, while ValidateTargetValue and ValidateTolerances run the
 * same private steps on their own. Each step stops at its first failure, and its closing capacity
 * check in grams runs only while the shared list is still empty. Custom1 values become grams by
 * division by their parsed factor; other units go through WeightUnitExtensions.ConvertTo.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using CustomUnitDefinition = PRIRONOR.DaVinci.Devices.Helpers.CustomUnitDefinition;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class WeighingInConfigurationValidator
    {
        /// <summary>
        /// Bound compared against values already converted to grams: targets may lie from minus
        /// this value to this value, and tolerances from 0 to this value.
        /// </summary>
        private readonly decimal _totalRangeMaximum;
        private readonly IList<WeightUnit> _availableDisplayUnits;

        public WeighingInConfigurationValidator(decimal totalRangeMaximum, IList<WeightUnit> availableDisplayUnits)
        {
            _totalRangeMaximum = totalRangeMaximum;
            // The list is kept by reference and read on every validation, so changes made to it
            // later affect later checks.
            _availableDisplayUnits = availableDisplayUnits.ThrowIfNull("availableDisplayUnits");
        }

        /// <summary>
        /// An empty list means all three checks passed; a null config throws instead of producing a
        /// message.
        /// </summary>
        public IList<string> Validate(IWeighingInConfiguration config, WeightUnit? displayUnit)
        {
            var validationErrors = new List<string>();
            ValidateTargetValue(config, displayUnit, validationErrors);
            ValidateUpperTolerance(config, displayUnit, validationErrors);
            ValidateLowerTolerance(config, displayUnit, validationErrors);
 
            return validationErrors;
        }

        public IList<string> ValidateTargetValue(IWeighingInConfiguration config, WeightUnit? displayUnit)
        {
            var validationErrors = new List<string>();
            ValidateTargetValue(config, displayUnit, validationErrors);

            return validationErrors;
        }

        public IList<string> ValidateTolerances(IWeighingInConfiguration config, WeightUnit? displayUnit)
        {
            var validationErrors = new List<string>();
            ValidateUpperTolerance(config, displayUnit, validationErrors);
            ValidateLowerTolerance(config, displayUnit, validationErrors);

            return validationErrors;
        }

        private void ValidateTargetValue(IWeighingInConfiguration config, WeightUnit? displayUnit, List<string> validationErrors)
        {
            // The target is the one required value; a null tolerance is skipped entirely by its
            // own check.
            if (config.TargetWeight == null)
            {
                validationErrors.Add("TargetWeight for weighing-in parameters must not be null.");
                return;
            }
            
            if (!IsTargetUnitSupported(config))
            {
                validationErrors.Add("TargetWeight unit for weighing-in parameters is not supported.");
                return;
            }

            // With no display unit given, the Custom1 pairing rules are skipped and only unit
            // support and capacity are checked. A Custom1 display unit requires a Custom1 target
            // with a Precision of 0, and any other display unit forbids a Custom1 target.
            if (displayUnit.HasValue)
            {
                if (displayUnit.Value == WeightUnit.Custom1)
                {
                    if (config.TargetWeight.Unit != WeightUnit.Custom1)
                    {
                        validationErrors.Add("TargetWeight unit for weighing-in parameters must be Custom1 if display unit is Custom1.");
                        return;
                    }
                    if (config.TargetWeight.Precision > 0)
                    {
                        validationErrors.Add("TargetWeight for weighing-in parameters must be an integer if display unit is Custom1.");
                        return;
                    }
                }
                else
                {
                    if (config.TargetWeight.Unit == WeightUnit.Custom1)
                    {
                        validationErrors.Add("TargetWeight unit for weighing-in parameters Custom1 can only be used of display unit is Custom1.");
                        return;
                    }
                }
            }
            
            if (validationErrors.Count == 0)
            {

                // Example with capacity 200: a target of 250 g fails the first test and -250 g
                // fails the second. A Custom1 target of 30 with factor "0.5" becomes 30 / 0.5 = 60
                // and passes. If the conversion yields null, both lifted comparisons are false and
                // no error is added.
                decimal? targetWeightInGram = TargetWeightInGram(config);
                if ((targetWeightInGram > _totalRangeMaximum) && targetWeightInGram.HasValue)
                {
                    validationErrors.Add("TargetWeight for weighing-in parameters must not be bigger than the balance capacity.");
                    return;
                }
                if ((targetWeightInGram < -_totalRangeMaximum) && targetWeightInGram.HasValue)
                {
                    validationErrors.Add("TargetWeight for weighing-in parameters must not be smaller than the balance capacity.");
                }
            }
        }

        private void ValidateUpperTolerance(IWeighingInConfiguration config, WeightUnit? displayUnit, List<string> validationErrors)
        {
            if (config.UpperTargetTolerance == null)
            {
                return;
            }

            // A Percent tolerance is accepted for any value from 0 to 1000 inclusive and returns
            // here, so it skips the display-unit rules and is never compared with the capacity.
            if (config.UpperTargetTolerance.Unit == WeightUnit.Percent)
            {
                if (config.UpperTargetTolerance.Value < 0 || config.UpperTargetTolerance.Value > 1000)
                {
                    validationErrors.Add("UpperTolerance for weighing-in parameters must be between 0 and 1000.");
                }
                return;
            }
            
            // Any tolerance unit other than Percent must be one of the available display units.
            if (!IsToleranceUnitSupported(config.UpperTargetTolerance.Unit))
            {
                validationErrors.Add("UpperTolerance unit for weighing-in parameters is not supported.");
                return;
            }

            if (displayUnit.HasValue)
            {
                if (displayUnit.Value == WeightUnit.Custom1)
                {
                    if (config.UpperTargetTolerance.Unit != WeightUnit.Custom1)
                    {
                        validationErrors.Add("UpperTolerance unit for weighing-in parameters must be Custom1 or Percent if display unit is Custom1");
                        return;
                    }

                    // This check does not return, but the error it adds makes the Count test below
                    // fail, so the gram range check is skipped either way.
                    if (config.UpperTargetTolerance.Unit == WeightUnit.Custom1 && config.UpperTargetTolerance.Precision > 0)
                    {
                        validationErrors.Add("UpperTolerance unit for weighing-in parameters must be an integer if unit is Custom1.");
                    }
                }
                else
                {
                    if (config.UpperTargetTolerance.Unit == WeightUnit.Custom1)
                    {
                        validationErrors.Add("UpperTolerance unit for weighing-in parameters Custom1 can only be used if display unit is Custom1.");
                        return;
                    }
                }
            }

            // In Validate the list already holds any target errors, so an invalid target
            // suppresses this range check while the unit checks above still run.
            if (validationErrors.Count == 0)
            {

                // Tolerances are absolute amounts here, and 0 up to the capacity is accepted: with
                // capacity 200, 5 g passes, while 250 g and -1 g fail.
                decimal? upperTargetToleranceInGram = UpperToleranceInGram(config);
                if ((upperTargetToleranceInGram > _totalRangeMaximum) && upperTargetToleranceInGram.HasValue)
                {
                    validationErrors.Add("UpperTolerancefor weighing-in parameters must not be bigger than the balance capacity.");
                    return;
                }
                if ((upperTargetToleranceInGram < 0) && upperTargetToleranceInGram.HasValue)
                {
                    validationErrors.Add("UpperTolerance for weighing-in parameters must not be smaller than the balance capacity.");
                }
            }
        }

        private void ValidateLowerTolerance(IWeighingInConfiguration config, WeightUnit? displayUnit, List<string> validationErrors)
        {
            if (config.LowerTargetTolerance == null)
            {
                return;
            }

            if (config.LowerTargetTolerance.Unit == WeightUnit.Percent)
            {
                if (config.LowerTargetTolerance.Value < 0 || config.LowerTargetTolerance.Value > 1000)
                {
                    validationErrors.Add("LowerTolerance for weighing-in parameters must be between 0 and 1000.");
                }
                return;
            }
            if (!IsToleranceUnitSupported(config.LowerTargetTolerance.Unit))
            {
                validationErrors.Add("LowerTolerance unit for weighing-in parameters is not supported.");
                return;
            }
            
            if (displayUnit.HasValue)
            {
                if (displayUnit.Value == WeightUnit.Custom1)
                {
                    if (config.LowerTargetTolerance.Unit != WeightUnit.Custom1)
                    {
                        validationErrors.Add("LowerTolerance unit for weighing-in parameters must be Custom1 or Percent if display unit is Custom1");
                        return;
                    }

                    if (config.LowerTargetTolerance.Unit == WeightUnit.Custom1 && config.LowerTargetTolerance.Precision > 0)
                    {
                        validationErrors.Add("LowerTolerance for weighing-in parameters must be an integer if unit is Custom1.");
                    }
                }
                else
                {
                    if (config.LowerTargetTolerance.Unit == WeightUnit.Custom1)
                    {
                        validationErrors.Add("LowerTolerance unit Custom1 for weighing-in parameters can only be used if display unit is Custom1.");
                        return;
                    }
                }
            }
            
            // Through Validate or ValidateTolerances, any error from the upper tolerance also
            // suppresses this range check.
            if (validationErrors.Count == 0)
            {

                decimal? lowerTargetToleranceInGram = LowerToleranceInGram(config);
                if ((lowerTargetToleranceInGram > _totalRangeMaximum) && lowerTargetToleranceInGram.HasValue)
                {
                    validationErrors.Add("LowerTolerance for weighing-in parameters must not be greater than the balance capacity.");
                    return;
                }
                if ((lowerTargetToleranceInGram < 0) && lowerTargetToleranceInGram.HasValue)
                {
                    validationErrors.Add("LowerTolerance for weighing-in parameters must not be smaller than the balance capacity.");
                }
            }
        }
        

        private static decimal? TargetWeightInGram(IWeighingInConfiguration config)
        {
            if (config.TargetWeight.Unit == WeightUnit.Custom1)
            {
                CustomUnitDefinition customUnit = config.TargetWeight.CustomUnit;
                decimal? factor = NumberHelper.ParseDecimal(customUnit.Factor);

                // The custom value is scaled by dividing by its factor, for example 30 / 0.5 = 60.
                // A null factor makes the quotient null, and the caller's lifted comparisons then
                // add no error.
                return config.TargetWeight.Value/factor;
            }
            return WeightUnitExtensions.ConvertTo(config.TargetWeight.Unit, WeightUnit.Gram, config.TargetWeight.Value, false);
        }

        /// <summary>
        /// Percent is refused for the target even when it appears among the available display
        /// units.
        /// </summary>
        private bool IsTargetUnitSupported(IWeighingInConfiguration config)
        {
            return config.TargetWeight.Unit != WeightUnit.Percent && _availableDisplayUnits.Contains(config.TargetWeight.Unit);
        }

        private static decimal? UpperToleranceInGram(IWeighingInConfiguration config)
        {
            if (config.UpperTargetTolerance.Unit == WeightUnit.Custom1)
            {
                CustomUnitDefinition customUnit = config.UpperTargetTolerance.CustomUnit;
                decimal? factor = NumberHelper.ParseDecimal(customUnit.Factor);

                // Same Custom1 scaling as for the target, using the tolerance's own custom unit
                // definition.
                return config.UpperTargetTolerance.Value/factor;
            }
            return WeightUnitExtensions.ConvertTo(config.UpperTargetTolerance.Unit, WeightUnit.Gram, config.UpperTargetTolerance.Value, false);
        }
        
        private static decimal? LowerToleranceInGram(IWeighingInConfiguration config)
        {
            if (config.LowerTargetTolerance.Unit == WeightUnit.Custom1)
            {
                CustomUnitDefinition customUnit = config.LowerTargetTolerance.CustomUnit;
                decimal? factor = NumberHelper.ParseDecimal(customUnit.Factor);

                return config.LowerTargetTolerance.Value/factor;
            }
            return WeightUnitExtensions.ConvertTo(config.LowerTargetTolerance.Unit, WeightUnit.Gram, config.LowerTargetTolerance.Value, false);
        }

        /// <summary>
        /// Accepts Percent, or any unit found in the available display units list.
        /// </summary>
        private bool IsToleranceUnitSupported(WeightUnit toleranceUnit)
        {
            return toleranceUnit == WeightUnit.Percent || _availableDisplayUnits.Contains(toleranceUnit);
        }
    }
}
