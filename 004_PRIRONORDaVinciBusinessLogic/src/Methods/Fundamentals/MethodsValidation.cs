namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Base.Helpers;
    using Base.Ioc;
    using Base.Localization;
    using Base.Threading;
    using BusinessLogic.QualityManagement;
    using BusinessLogic.Weighing;
    using Devices.Helpers;
    using Devices.Loadcell;
    using Devices.MtRpc.Weighing;
    using Devices.Utilities;
    using Helpers;
    using Methods;
    using Methods.Sqc;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Density;
    using SimpleFormulation;
    using Solution;
    using Spectra.BaseFramework;

    /// <summary>
    /// Class for method validation.
    /// </summary>
    public static class MethodsValidation
    {
        /// <summary>
        /// How many decimal places we allow for density of liquid
        /// </summary>
        public const int DensityLiquidDensityPrecision = 5;
        private const int MinFlaskVolume = 1;
        private const int MaxFlaskVolume = 999999;
        private const decimal MinDensityOfSolution = 0.01m;
        private static PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.IFormulationCalculatorFactory _formulationCalculatorFactory;

        /// <summary>
        /// Must be called before any target concentration validation, because the concentration
        /// helpers read _formulationCalculatorFactory without another check.
        /// </summary>
        internal static void SetFormulationCalculatorFactory(
           PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.IFormulationCalculatorFactory formulationCalculatorFactory)
        {
            ParameterHelper.ThrowIfNull(
                formulationCalculatorFactory,
                "formulationCalculatorFactory");
            _formulationCalculatorFactory = formulationCalculatorFactory;
        }

        /// <summary>
        /// Validates the target weight of the specified weighing item template
        /// and returns error messages in case of error.
        /// </summary>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        /// <param name="targetWeight">
        /// The input to be valited.
        /// </param>
        /// <param name="weighingItemTemplate">
        /// The weighing item template.
        /// </param>
        /// <param name="unit">
        /// The unit to be used for validation
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        public static string ValidateTargetWeightOfWeighingItemTemplate(
            string targetWeight, IWeighingItemTemplate weighingItemTemplate, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            // The whole check runs under ServiceLock so that the method, its tasks and the
            // loadcell settings read here stay consistent during the calculation.
            using (new LockScope(ServiceLock.Instance))
            {
                ISimpleFormulationMethod method = weighingItemTemplate.Method as ISimpleFormulationMethod;
                // Only flask-volume-based simple formulation methods get the range scaled by flask
                // volumes. Every other template falls through to the generic target weight check
                // at the end.
                if (method != null
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.FlaskVolumeBased)
                {
                    string result = null;
                    // An empty target weight is valid in flask-volume mode and returns null
                    // without parsing.
                    if (!string.IsNullOrEmpty(targetWeight))
                    {
                        result = ValidationHelper.ValidateDecimal(targetWeight, out decimal? targetWeightAsDecimal);
                        if (result == null)
                        {
                            decimal maxTarget = GetMaximalMethodTargetWeight(method, unit);
                            // The lower limit mirrors the upper one, so negative target weights
                            // are accepted down to the same magnitude. For example, a maximum of
                            // 88 g gives a range of -88 g to 88 g.
                            decimal minTarget = -maxTarget;
                            result = ValidateRangeAndPrecisionProvidedByUnit(targetWeightAsDecimal.Value, unit, customUnitData, minTarget, maxTarget);
                        }
                    }

                    return result;
                }

                return ValidationHelper.ValidateTargetWeight(targetWeight, unit, customUnitData);
            }
        }

        /// <summary>
        /// Validates the SQC tolerance.
        /// </summary>
        /// <param name="tolerance">
        /// The maximum difference.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateSqcTolerance(
            string tolerance, 
            WeightUnit unit, 
            CustomUnitDefinition customUnitData)
        {
            if (string.IsNullOrEmpty(tolerance))
            {
                return null;
            }

            decimal? nominalWeightParsed = NumberHelper.ParseDecimal(tolerance);
            // Unparsable text becomes -1 so that it fails the range checks below, instead of
            // returning null as empty input does.
            return ValidateSqcTolerance(nominalWeightParsed ?? -1m, unit, customUnitData);
        }

        /// <summary>
        /// Validates the SQC tolerance.
        /// </summary>
        /// <param name="tolerance">
        /// The maximum tolerance.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateSqcTolerance(
            decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            // Piece-count units have no weight range, so any tolerance is accepted.
            if (unit == WeightUnit.Pieces
                || unit == WeightUnit.ApproxPiece)
            {
                // No validation for piece
                return null;
            }

            // Percent tolerances go through the percentage check. A valid percent falls through to
            // the final null.
            if (unit == WeightUnit.Percent)
            {
                // Validate percent
                string result = ValidationHelper.ValidatePercentageValue(tolerance, 0M, 1000M);
                if (result != null)
                {
                    return result;
                }
            }
            else
            {
                // Validate value with real unit
                ILoadcellSettings loadcellSettings = 
                    ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                // The minimum absolute tolerance is the minimum weight of the unit, derived from
                // the loadcell settings and the custom unit.
                decimal minimumWeight = 
                    ValidationHelper.GetMinimumWeight(
                        unit, loadcellSettings, customUnitData);
                return ValidationHelper.ValidateAbsoluteTolerance(
                    tolerance, unit, customUnitData, loadcellSettings, minimumWeight);
            }

            return null;
        }

        /// <summary>
        /// Validates the SQC nominal weight.
        /// </summary>
        /// <param name="nominalWeight">
        /// The nominal weight.
        /// </param>
        /// <param name="sqcWeighingItemTemplate">
        /// The sqc weighing item template.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        /// <returns>
        /// An error message if there is an error. Otherwise a null reference.
        /// </returns>
        public static string ValidateSqcNominalWeight(
            string nominalWeight, ISqcWeighingItemTemplate sqcWeighingItemTemplate, 
            WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (string.IsNullOrEmpty(nominalWeight))
                {
                    // Empty nominal weight is allowed
                    return null;
                }

                // The parse error, if any, short-circuits the ??. The range check runs only when
                // nominalWeightParsed has a value.
                return ValidationHelper.ValidateDecimal(
                    nominalWeight, out decimal? nominalWeightParsed)
                           ??
                       ValidateSqcNominalWeight(
                           nominalWeightParsed.Value, sqcWeighingItemTemplate, 
                           unit, customUnitData);
            }
        }

        /// <summary>
        /// Validates the SQC nominal weight.
        /// </summary>
        /// <param name="nominalWeight">
        /// The nominal weight.
        /// </param>
        /// <param name="sqcWeighingItemTemplate">
        /// The sqc weighing item template.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        /// <returns>
        /// An error message if there is an error. Otherwise a null reference.
        /// </returns>
        public static string ValidateSqcNominalWeight(
            decimal nominalWeight, ISqcWeighingItemTemplate sqcWeighingItemTemplate, 
            WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            // Liquid samples skip the range and precision checks, so any parsed nominal weight is
            // accepted.
            if (sqcWeighingItemTemplate != null && sqcWeighingItemTemplate.IsLiquidSampleEnabled)
            {
                // No range and precision check for nominal weight if liquid sample is enabled
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal maximalWeight = ValidationHelper.GetMaximalWeight(unit, loadcellSettings, customUnitData);
            decimal minimalWeight = ValidationHelper.GetMinimumWeight(unit, loadcellSettings, customUnitData);
            string result = 
                ValidationHelper.ValidateTargetWeight(
                    nominalWeight, unit, customUnitData, loadcellSettings, minimalWeight, maximalWeight);
            return result;
        }

        /// <summary>
        /// Validates the SQC tolerances and nominal weight values in range. Absolute tolerances are checked. 
        /// Percentage tolerances are NOT checked. The method does NOT return error messages, even if some input 
        /// values (e.g. tolerances) are wrongly formatted. INPUT ANYHOW MUST BE ALREADY VALIDATED! Use the return value 
        /// TargetParameterName of an error message to display which tolerances or nominal weight do not match their range.
        /// </summary>
        /// <param name="sqcWeighingItemTemplate">
        /// The SQC weighing item template.
        /// </param>
        /// <returns>
        /// A list of target parameter names with error messages.
        /// </returns>
        public static IEnumerable<string> ValidateSqcTolerancesAndNominalWeightValuesInRange(ISqcWeighingItemTemplate sqcWeighingItemTemplate)
        {
            var weighingResultItemTemplate = sqcWeighingItemTemplate;
            // A null target weight is not flagged here. Missing values are reported by
            // ValidateMandatoryFieldsOfSqcWeighingItemTemplate.
            bool isTargetWeightInValid = weighingResultItemTemplate.TargetWeight != null 
                                         && !string.IsNullOrEmpty(ValidationHelper.ValidateNominalWeightValue(
                                             weighingResultItemTemplate.TargetWeight.Value, 
                                             weighingResultItemTemplate.DisplayUnit, 
                                             weighingResultItemTemplate.CustomUnit));
            bool isToleranceInvalid =  
                !IsSqcAbsoluteToleranceValueValid(weighingResultItemTemplate.LowerTolerance)
                || !IsSqcAbsoluteToleranceValueValid(weighingResultItemTemplate.UpperTolerance)
                || !IsSqcAbsoluteToleranceValueValid(sqcWeighingItemTemplate.SecondLowerTolerance)
                || !IsSqcAbsoluteToleranceValueValid(sqcWeighingItemTemplate.SecondUpperTolerance);

            List<string> result = new List<string>();
            if (isTargetWeightInValid)
            {
                // The key is built from TargetName, so each target name needs a matching
                // ItemTemplateEditorView...Label resource.
                result.Add("{ItemTemplateEditorView" + sqcWeighingItemTemplate.TargetName + "Label}");
            }

            if (isToleranceInvalid)
            {
                result.Add("{ItemTemplateEditorViewTolerancesLabel}");
            }

            return result;
        }

        /// <summary>
        /// Validates the SQC tolerances and nominal weight target parameter precisions. Absolute tolerances precisions 
        /// are checked. Percentage tolerances precisions are NOT checked. The method does NOT return error messages, 
        /// even if some input values (e.g. tolerances) are wrongly formatted. INPUT ANYHOW MUST BE ALREADY VALIDATED! 
        /// Use the return value TargetParameterName of an error message to display which tolerance or nominal weight 
        /// has a wrong precision.
        /// </summary>
        /// <param name="sqcWeighingItemTemplate">
        /// The SQC weighing item template.
        /// </param>
        /// <returns>
        /// A list of target parameter names with error messages.
        /// </returns>
        public static IEnumerable<string> ValidateSqcTolerancesAndNominalWeightPrecisions(ISqcWeighingItemTemplate sqcWeighingItemTemplate)
        {
            var weighingResultItemTemplate = sqcWeighingItemTemplate;
            bool isTargetWeightPrecisionInvalid =
                weighingResultItemTemplate.TargetWeight != null
                && !string.IsNullOrEmpty(
                    ValidationHelper.ValidateNominalWeightPrecision(
                        weighingResultItemTemplate.TargetWeight.Value,
                        weighingResultItemTemplate.DisplayUnit,
                        weighingResultItemTemplate.CustomUnit));
            bool isTolerancePrecisionInvalid =
                !IsSqcAbsoluteTolerancePrecisionValid(weighingResultItemTemplate.LowerTolerance)
                || !IsSqcAbsoluteTolerancePrecisionValid(weighingResultItemTemplate.UpperTolerance)
                || !IsSqcAbsoluteTolerancePrecisionValid(sqcWeighingItemTemplate.SecondLowerTolerance)
                || !IsSqcAbsoluteTolerancePrecisionValid(sqcWeighingItemTemplate.SecondUpperTolerance);

            List<string> result = new List<string>();
            if (isTargetWeightPrecisionInvalid)
            {
                result.Add("{ItemTemplateEditorView" + sqcWeighingItemTemplate.TargetName + "Label}");
            }

            if (isTolerancePrecisionInvalid)
            {
                result.Add("{ItemTemplateEditorViewTolerancesLabel}");
            }

            return result;
        }

        /// <summary>
        /// Checks one tolerance against its own unit's minimum weight. A null tolerance is valid
        /// because tolerances are optional one by one.
        /// </summary>
        private static bool IsSqcAbsoluteToleranceValueValid(Weight sqcTolerance)
        {
            if (sqcTolerance == null)
            {
                // The tolerance can be empty
                return true;
            }

            return string.IsNullOrEmpty(
                MethodsValidation.ValidateSqcAbsoluteToleranceValue(
                    sqcTolerance.Value, sqcTolerance.Unit, sqcTolerance.CustomUnit));
        }

        private static string ValidateSqcAbsoluteToleranceValue(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal minimumWeight = ValidationHelper.GetMinimumWeight(unit, loadcellSettings, customUnitData);
            return ValidationHelper.ValidateAbsoluteToleranceValue(tolerance, unit, customUnitData, loadcellSettings, minimumWeight);
        }

        private static bool IsSqcAbsoluteTolerancePrecisionValid(Weight sqcTolerance)
        {
            if (sqcTolerance == null)
            {
                // The tolerance can be empty
                return true;
            }

            return string.IsNullOrEmpty(
                ValidationHelper.ValidateAbsoluteTolerancePrecision(
                    sqcTolerance.Value, sqcTolerance.Unit, sqcTolerance.CustomUnit));
        }

        /// <summary>
        /// Checks whether the fields which must have certain constraints when they are not empty contain valid values.
        /// </summary>
        /// <param name="sqcItemTemplate">
        /// The Sqc Item template.
        /// </param>
        /// <returns>
        /// True if the dependent fields are valid, otherwise false.
        /// </returns>
        public static bool AreDependentFieldsOfSqcWeighingItemTemplateValid(
            ISqcWeighingItemTemplate sqcItemTemplate)
        {
            // Packaging tare counts as enabled only when it is set, so the mandatory tare rule
            // below cannot fail when called from here.
            bool isPackageTareEnabled = sqcItemTemplate.PackagingTare != null;
            // The second tolerance counts as enabled when either of its limits is set.
            bool isSecondToleranceEnabled = sqcItemTemplate.SecondUpperTolerance != null || sqcItemTemplate.SecondLowerTolerance != null;

            var mandatoryFieldValidationResults = ValidateMandatoryFieldsOfSqcWeighingItemTemplate(
                    isPackageTareEnabled, isSecondToleranceEnabled, sqcItemTemplate);
            if (mandatoryFieldValidationResults.Any())
            {
                return false;
            }

            var toleranceRangeValidationResults = ValidateToleranceRangesOfSqcWeighingItemTemplate(isSecondToleranceEnabled, sqcItemTemplate);
            if (toleranceRangeValidationResults.Any())
            {
                return false;
            }

            var targetWeightAndTolerancesInRangeValidationResults =
                MethodsValidation.ValidateSqcTolerancesAndNominalWeightValuesInRange(sqcItemTemplate);
            if (targetWeightAndTolerancesInRangeValidationResults.Any())
            {
                return false;
            }

            var targetWeightAndTolerancesPrecisionsValidationResults =
                MethodsValidation.ValidateSqcTolerancesAndNominalWeightPrecisions(sqcItemTemplate);
            if (targetWeightAndTolerancesPrecisionsValidationResults.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the mandatory fields of the SQC item template are filled according to their constraints.
        /// </summary>
        /// <param name="isPackageTareEnabled">Indicates if package tare is enabled.</param>
        /// <param name="isSecondToleranceEnabled">Indicates if second tolerance is enabled.</param>
        /// <param name="sqcWeighingItemTemplate">The SQC weighing item template.</param>
        /// <returns>
        /// Empty list if the mandatory fields are filled accordingly, otherwise a list with 
        /// TargetParameterName strings of the fields which do not satisfy their constraints.
        /// </returns>
        public static IEnumerable<string> ValidateMandatoryFieldsOfSqcWeighingItemTemplate(
            bool isPackageTareEnabled, bool isSecondToleranceEnabled, ISqcWeighingItemTemplate sqcWeighingItemTemplate)
        {
            List<string> result = new List<string>();

            // Conditional mandatory field: PackagingTare
            // The field package tare must be set if the PackageTare is enabled.
            if (isPackageTareEnabled && sqcWeighingItemTemplate.PackagingTare == null)
            {
                result.Add("PackagingTare");
            }

            // Mandatory field: TargetWeight
            var weighingResultItemTemplate = sqcWeighingItemTemplate;
            // The TargetWeight must be set.
            if (weighingResultItemTemplate.TargetWeight == null)
            {
                result.Add(sqcWeighingItemTemplate.TargetName);
            }

            // Mandatory field: At least one tolerance setting
            // At least one of the both toleranceLimits sets (or 2) a value. 
            if (weighingResultItemTemplate.LowerTolerance == null 
                && weighingResultItemTemplate.UpperTolerance == null 
                && sqcWeighingItemTemplate.SecondLowerTolerance == null
                && sqcWeighingItemTemplate.SecondUpperTolerance == null)
            {
                result.Add("Tolerance1NotSet");
            }

            // The remaining rules apply only when the second tolerance set is in use.
            if (!isSecondToleranceEnabled)
            {
                return result;
            }

            // Mandatory field: At least one second tolerance set
            // At least one of both toleranceLimits sets a value.
            if (sqcWeighingItemTemplate.SecondLowerTolerance == null 
                && sqcWeighingItemTemplate.SecondUpperTolerance == null)
            {
                result.Add("Tolerance2NotSet");
            }

            // Conditional mandatory field: LessThanTolerance OR MoreThanTolerance (when second tolerance is enabled)
            // If a value is set for a second toleranceLimit, a value must also be set for the corresponding first 
            // toleranceLimit. 
            if (sqcWeighingItemTemplate.SecondLowerTolerance != null 
                && weighingResultItemTemplate.LowerTolerance == null)
            {
                result.Add("Tolerance1MinNotSet");
            }

            if (sqcWeighingItemTemplate.SecondUpperTolerance != null 
                && weighingResultItemTemplate.UpperTolerance == null)
            {
                result.Add("Tolerance1MaxNotSet");
            }

            return result;
        }

        /// <summary>
        /// Checks whether the tolerance range of the SQC item template is valid according to its defined constraints.
        /// </summary>
        /// <param name="sqcWeighingItemTemplate">
        /// The Sqc Item template.
        /// </param>
        /// <param name="isSecondToleranceEnabled">
        /// Indicates if second tolerance is enabled.
        /// </param>
        /// <returns>
        /// A list of target parameter names of the tolerance ranges which do not satisfy their constraints.
        /// </returns>
        public static IEnumerable<string> ValidateToleranceRangesOfSqcWeighingItemTemplate(bool isSecondToleranceEnabled, ISqcWeighingItemTemplate sqcWeighingItemTemplate)
        {
            List<string> invalidTargetParameterNames = new List<string>();
            if (!isSecondToleranceEnabled)
            {
                return invalidTargetParameterNames;
            }
            
            var weighingResultItemTemplate = sqcWeighingItemTemplate;
            // Conditional constraint for tolerance range
            // If one toleranceLimit of the first toleranceSet is present and the FinalWeightEnabled attribute is true, 
            // the corresponding toleranceLimit of the second toleranceSet must have a less restrictive
            // toleranceLimit:
            // Min/LessThanTolerance toleranceLimits values of the Sqc first toleranceSet must be greater than the 
            // corresponding values of the second toleranceSet. 
            // Max/MoreThanTolerance toleranceLimits values of the Sqc first toleranceSet must be lower than the 
            // corresponding values of the second toleranceSet.
            Weight targetWeightInWeightUnit = weighingResultItemTemplate.TargetWeight;

            // Percent tolerances are converted using the target weight, so the target weight has
            // to be present before this comparison.
            if (targetWeightInWeightUnit == null)
            {
                throw new InvalidOperationException("The target weight should already be set.");
            }

            decimal? lowerTolerance = GetSqcToleranceInDisplayUnit(targetWeightInWeightUnit, weighingResultItemTemplate.LowerTolerance);
            decimal? upperTolerance = GetSqcToleranceInDisplayUnit(targetWeightInWeightUnit, weighingResultItemTemplate.UpperTolerance);
            decimal? finalWeightLowerTolerance = GetSqcToleranceInDisplayUnit(targetWeightInWeightUnit, sqcWeighingItemTemplate.SecondLowerTolerance);
            decimal? finalWeightUpperTolareance = GetSqcToleranceInDisplayUnit(targetWeightInWeightUnit, sqcWeighingItemTemplate.SecondUpperTolerance);

            // check the lower boundaries
            if (finalWeightLowerTolerance.HasValue && lowerTolerance.HasValue
                && (finalWeightLowerTolerance.GetValueOrDefault() <= lowerTolerance.GetValueOrDefault()
                    && finalWeightLowerTolerance.HasValue && lowerTolerance.HasValue))
            {
                invalidTargetParameterNames.Add("Tolerance1MinNotSmallEnough");
            }

            // check the upper boundaries
            if (finalWeightUpperTolareance.HasValue && upperTolerance.HasValue
                && (finalWeightUpperTolareance.GetValueOrDefault() <= upperTolerance.GetValueOrDefault()
                    && finalWeightUpperTolareance.HasValue && upperTolerance.HasValue))
            {
                invalidTargetParameterNames.Add("Tolerance1MaxNotSmallEnough");
            }

            return invalidTargetParameterNames;
        }

        /// <summary>
        /// Converts a tolerance to the nominal weight's unit for comparison. A percent becomes
        /// nominal * percent / 100, so 5% of 200 is 10.
        /// </summary>
        private static decimal? GetSqcToleranceInDisplayUnit(Weight nominalWeight, Weight tolerance)
        {
            if (tolerance == null)
            {
                return null;
            }

            // Percentage tolerance
            if (tolerance.Unit == WeightUnit.Percent)
            {
                return nominalWeight.Value * tolerance.Value / 100;
            }

            // Absolute tolerance
            if (nominalWeight.Unit != tolerance.Unit ||
                 (tolerance.Unit == WeightUnit.Custom1 && !tolerance.CustomUnit.Equals(nominalWeight.CustomUnit)))
            {
                // Unit of the tolerance and the nominal weight must be equal (except for percents)
                throw new ArgumentException(
                      @"Sqc tolerance unit must be either display unit or percent!");
            }

            return tolerance.Value;
        }

        /// <summary>
        /// Validates the method name.
        /// </summary>
        /// <param name="newMethodName">
        /// The new method name.
        /// </param>
        /// <param name="oldMethodName">
        /// The old method name.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateMethodName(string newMethodName, string oldMethodName)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string errorMessage = ValidateMethodNameFormat(newMethodName);
                if (errorMessage != null)
                {
                    return errorMessage;
                }

                // The uniqueness check is skipped when the name is unchanged, so a method can keep
                // its own name.
                if (!newMethodName.Equals(oldMethodName))
                {
                    IWeighingMethodService weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
                    // Names are compared after translation and ordinally, so two keys that
                    // translate to the same text count as duplicates, and names differing only in
                    // case are distinct.
                    if (weighingMethodService.Methods.Any(method => string.Equals
                        (LocalizationHelper.Translate(method.MethodName), 
                        LocalizationHelper.Translate(newMethodName), 
                        StringComparison.Ordinal)))
                    {
                        return ValidationHelper.HasToBeUniqueMessage;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Validates the active units.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <param name="customUnitActive">
        /// A value indicating whether custom unit is active.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateActiveUnits(IWeighingMethod method, bool customUnitActive)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // Nothing needs checking while the custom unit stays active.
                if (customUnitActive)
                {
                    // No validation needed                
                    return null;
                }

                WeightUnit[] availableDisplayUnits =
                    ParameterHelper.ThrowIfNull(method, "method").AvailableDisplayUnits.ToArray();
                if (!availableDisplayUnits.Contains(WeightUnit.Custom1))
                {
                    // No custom unit in used
                    return null;
                }

                IWeighingTaskApplicationFacade weighingTaskApplicationFacade =
                    ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

                // The remaining units exclude CustomUnit and Dynamic. The method and each of its
                // tasks must still be valid with only these units.
                WeightUnit[] units =
                    method.AvailableDisplayUnits.Where(u => u != WeightUnit.Custom1 && u != WeightUnit.Dynamic)
                        .ToArray();
                if (!method.ValidateActiveUnits(units) ||
                    !weighingTaskApplicationFacade.Tasks.Where(task => task.Method == method).All(task => task.ValidateActiveUnits(units)))
                {
                    // Unit is still used by the method or its tasks
                    return LocalizationHelper.Translate("{ValidationCustomUnitInUse}");
                }

                return null;
            }
        }

        /// <summary>
        /// Validates the method and returns and error message if 
        /// SmarTrac is not activated and a target or tolerance is set.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <param name="smartTracActive">
        /// The smartTrac Active.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateNoTargetAndTolerances(IWeighingMethod method, bool smartTracActive)
        {
            // With SmarTrac active, targets and tolerances are allowed.
            if (smartTracActive)
            {
                return null;
            }

            List<IWeighingItemTemplate> itemTemplates = method.ItemTemplates;
            foreach (IWeighingItemTemplate itemTemplate in itemTemplates)
            {
                IWeighingResultItemTemplate template = itemTemplate as IWeighingResultItemTemplate;
                if (template == null)
                {
                    continue;
                }

                if (template.TargetWeight != null || 
                    template.LowerTolerance != null || 
                    template.UpperTolerance != null)
                {
                    return LocalizationHelper.Translate("{ValidationRemovingOfUsedTargetAndTolerances}");
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the names of the methods which are incompatible to the provided tolerance profile using the provided units.
        /// The result is distinct (methods occur unique).
        /// </summary>
        /// <param name="profile">
        /// The tolerance profile for which the methods are checked. 
        /// </param>
        /// <param name="newUnits">
        /// The new available units of the tolerance profile.
        /// </param><returns>
        /// Returns a list of method names which are incompatible to the new available units of the tolerance profile. 
        /// </returns>
        public static IEnumerable<string> GetNamesOfIncompatibleMethods(
            IToleranceProfile profile, 
            IEnumerable<WeightUnit> newUnits)
        {
            // Covers methods that use the profile directly, plus historicized methods still
            // reached through tasks. Distinct removes methods found both ways.
            using (new LockScope(ServiceLock.Instance))
            {
                WeightUnit[] units = ParameterHelper.ThrowIfNull(newUnits, "newUnits").ToArray();
                ParameterHelper.ThrowIfNull(profile, "profile");

                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                IWeighingMethodService methodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
                IWeighingTaskApplicationFacade weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

                // Only units that both the balance and the new profile allow are kept.
                units = loadcellSettings.AvailableDisplayUnits.Intersect(units).ToArray();
                IWeighingMethod[] methodsWithReferenceToProfile = 
                    methodService.Methods.Where(x => x.ToleranceProfile == profile)
                        .Union(weighingTaskApplicationFacade.Tasks.Where(
                            x => x.Method.ToleranceProfile == profile 
                            && x.Method.Status == MethodStatus.Historicized).Select(x => x.Method)).Distinct()
                        .ToArray();
                // The names are computed lazily after the lock is released, and they re-read the
                // task list when enumerated.
                IEnumerable<string> incompatibleMethods = 
                    methodsWithReferenceToProfile
                        .Where(x => !CheckActiveUnitsOfMethodAndLinkedTasks(weighingTaskApplicationFacade, x, units))
                        .Select(x => x.MethodName)
                        .Distinct();
                return incompatibleMethods;
            }
        }

        private static bool CheckActiveUnitsOfMethodAndLinkedTasks(
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingMethod method, IList<WeightUnit> units)
        {
            // checks if the method is compatible with the provided units and if its tasks are valid
            return method.ValidateActiveUnits(units) 
                && weighingTaskApplicationFacade.Tasks
                        .Where(task => task.Method == method)
                        .All(task => task.ValidateActiveUnits(units));
        }

        /// <summary>
        /// Validates the flask volume
        /// </summary>
        /// <param name="simpleFormulationMethod">The simple formulation method for which we validate. If this parameter is null, no validation is performed.
        ///                                       If it is in FlaskVolumeMode</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateFlaskVolume(ISimpleFormulationMethod simpleFormulationMethod, string flaskVolume)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidationHelper.ValidateMandatoryInput(flaskVolume);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                result = ValidationHelper.ValidateInteger(flaskVolume, out int? volumeValue);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                result = ValidateFlaskVolume(simpleFormulationMethod, volumeValue.Value);

                return result;
            }
        }

        /// <summary>
        /// Validates the flask volume
        /// </summary>
        /// <param name="simpleFormulationMethod">The simple formulation method for which we validate. If this parameter is null, no validation is performed.
        ///                                       If it is in FlaskVolumeMode</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateFlaskVolume(ISimpleFormulationMethod simpleFormulationMethod, int flaskVolume)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The method flask minimum depends on the flasks of tasks that already reference
                // the method, while the maximum is the fixed 999999.
                string result = ValidationHelper.ValidateIntegerValue(
                    flaskVolume, 
                    GetMinimalMethodFlaskVolume(simpleFormulationMethod), 
                    MaxFlaskVolume);
                // The target-concentration cross-check runs only after the range check passes, so
                // at most one message is returned.
                if (string.IsNullOrEmpty(result) && simpleFormulationMethod.TargetWeightCalculationMode ==
                    TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidateFlaskVolumeForCalculatedTargetWeight(simpleFormulationMethod, flaskVolume);
                }

                return result;
            }
        }

        private static string ValidateFlaskVolumeForCalculatedTargetWeight(
            ISimpleFormulationMethod simpleFormulationMethod, int flaskVolume)
        {
            string result = null;
            // Stops at the first item template whose target concentration cannot be reached, and
            // returns that template's message.
            foreach (ISimpleFormulationItemTemplate itemTemplate in 
                    simpleFormulationMethod.ItemTemplates.Cast<ISimpleFormulationItemTemplate>())
            {
                result = MethodsValidation.ValidateForCalculatedTargetWeight(
                    itemTemplate.TargetConcentration.Value, 
                    simpleFormulationMethod.ConcentrationUnit, 
                    flaskVolume, 
                    simpleFormulationMethod.ReferenceWeight, 
                    itemTemplate.MolarMass, 
                    itemTemplate.Purity);
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the specified simpleFormulation task.
        /// </summary>
        /// <param name="simpleFormulationTask">The simple formulation task.</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateFlaskVolume(ISimpleFormulationTask simpleFormulationTask, string flaskVolume)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                int? flaskVolumeInt = null;
                string result = null;

                // An empty string skips parsing and reaches the int? overload as null, where the
                // mandatory flag decides the outcome.
                if (!string.IsNullOrEmpty(flaskVolume))
                {
                    result = ValidationHelper.ValidateInteger(flaskVolume, out flaskVolumeInt);
                }

                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                result = ValidateFlaskVolume(simpleFormulationTask, flaskVolumeInt);

                return result;
            }
        }

        /// <summary>
        /// Validates the specified simpleFormulation task.
        /// </summary>
        /// <param name="simpleFormulationTask">The simple formulation task.</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateFlaskVolume(
            ISimpleFormulationTask simpleFormulationTask, int? flaskVolume)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var method = (ISimpleFormulationMethod)simpleFormulationTask.Method;
                // A missing task flask volume is an error only when the method marks the flask
                // volume as mandatory.
                if (!flaskVolume.HasValue)
                {
                    return method.IsFlaskVolumeMandatory ? ValidationHelper.ValidateMandatoryInput(null) : null;
                }

                // A task flask is bounded below by 1 and above by the largest volume that keeps
                // the method target weights on the balance.
                string result =
                    ValidationHelper.ValidateIntegerValue(
                        flaskVolume.Value, MinFlaskVolume, GetMaximalTaskFlaskVolume(method));
                if (string.IsNullOrEmpty(result))
                {
                    if (method.TargetWeightCalculationMode ==
                        TargetWeightCalculationMode.TargetConcentrationBased)
                    {
                        result = ValidateFlaskVolumeForCalculatedTargetWeight(
                            simpleFormulationTask, flaskVolume.Value);
                    }
                }

                return result;
            }
        }

        private static string ValidateFlaskVolumeForCalculatedTargetWeight(ISimpleFormulationTask simpleFormulationTask, int flaskVolume)
        {
            string result = null;
            // Checks each task item against the candidate flask volume and stops at the first
            // failure.
            foreach (ISimpleFormulationItem item in simpleFormulationTask.Items.Cast<ISimpleFormulationItem>())
            {
                result = MethodsValidation.ValidateForCalculatedTargetWeight(
                    item.TargetConcentration.Value,
                    ((ISimpleFormulationMethod)simpleFormulationTask.Method).ConcentrationUnit,
                    flaskVolume,
                    simpleFormulationTask.ReferenceWeight,
                    item.MolarMass,
                    item.Purity);
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Computes the largest task flask volume for which each nonzero method target weight,
        /// scaled by taskFlask / methodFlask, still fits on the balance. For example, a 220 g
        /// maximum, a method flask of 100 and a target of 50 g give floor(220 * 100 / 50) = 440.
        /// </summary>
        private static int GetMaximalTaskFlaskVolume(ISimpleFormulationMethod simpleFormulationMethod)
        {
            int result = MaxFlaskVolume;
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal balanceMaximum = loadcell.TotalRange.Range.Maximum;
            // Outside flask-volume mode, target weights do not scale with the flask, so only the
            // fixed upper bound of 999999 applies.
            if (simpleFormulationMethod.TargetWeightCalculationMode !=
                TargetWeightCalculationMode.FlaskVolumeBased)
            {
                return result;
            }

            foreach (IWeighingResultItemTemplate resultItemTemplate in 
                simpleFormulationMethod.ItemTemplates.OfType<IWeighingResultItemTemplate>()
                    .Where(t => t.TargetWeight != null && t.TargetWeight.Value != 0))
            {
                // If the conversion yields null, the maximum is used unconverted, in the
                // definition unit.
                decimal methodFlaskVolumeMaximum =
                    loadcell.DefinitionUnit.ConvertTo(
                        resultItemTemplate.TargetWeight.Unit, balanceMaximum) ?? balanceMaximum;
                // Math.Abs lets negative targets limit the flask in the same way as positive ones.
                // The checked cast throws OverflowException instead of wrapping when the quotient
                // exceeds int.MaxValue.
                result = Math.Min(
                    result,
                    checked((int)Math.Floor(
                        (double)(methodFlaskVolumeMaximum * simpleFormulationMethod.FlaskVolume /
                        Math.Abs(resultItemTemplate.TargetWeight.Value)))));
            }

            // The result never drops below MinFlaskVolume, even when a large target would allow
            // less than 1.
            return Math.Max(MinFlaskVolume, result);
        }

        /// <summary>
        /// Computes the smallest method flask volume for which the largest referenced task flask
        /// keeps every scaled target within the balance maximum. For example, a task flask of 500,
        /// a target of 50 g and a 220 g maximum give ceil(500 * 50 / 220) = ceil(113.6) = 114.
        /// </summary>
        private static int GetMinimalMethodFlaskVolume(ISimpleFormulationMethod simpleFormulationMethod)
        {
            int result = MinFlaskVolume;
            if (simpleFormulationMethod.TargetWeightCalculationMode !=
                TargetWeightCalculationMode.FlaskVolumeBased)
            {
                return result;
            }

            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal balanceMaximum = loadcell.TotalRange.Range.Maximum;

            // The appended 0 makes Max() safe on an empty sequence. A result of 0 means no task
            // sets a flask, and the method minimum stays at MinFlaskVolume.
            int flatskVolume = 
                MethodsValidation.GetReferencedTasks(simpleFormulationMethod)
                    .OfType<ISimpleFormulationTask>().Where(t => t.FlaskVolume.HasValue)
                    .Select(task => task.FlaskVolume.Value).Concat(new[] { 0 }).Max();

            if (flatskVolume > 0)
            {
                foreach (IWeighingResultItemTemplate resultItemTemplate in
                    simpleFormulationMethod.ItemTemplates.OfType<IWeighingResultItemTemplate>()
                    .Where(t => t.TargetWeight != null && t.TargetWeight.Value != 0))
                {
                    decimal methodFlaskVolumeMaximum =
                         loadcell.DefinitionUnit.ConvertTo(
                             resultItemTemplate.TargetWeight.Unit, balanceMaximum).Value;
                    decimal divisor = Math.Abs(resultItemTemplate.TargetWeight.Value);
                    // Ceiling rounds up so that the flask is never one unit too small. The checked
                    // cast throws OverflowException when the value exceeds int.MaxValue.
                    int minFlaskVolumeToBeUsed =
                        checked(
                            (int)Math.Ceiling(
                                (double)(((decimal)flatskVolume * divisor) / methodFlaskVolumeMaximum)));
                    // The largest requirement across all templates wins, because every template
                    // must fit.
                    result = Math.Max(result, minFlaskVolumeToBeUsed);
                }
            }

            return Math.Max(MinFlaskVolume, result);
        }

        /// <summary>
        /// Returns the flask volume to use for target weight calculation. In flask-volume mode this
        /// is the largest of the method flask and all referenced task flasks, and otherwise the
        /// method flask. The method value is concatenated, so the sequence is never empty.
        /// </summary>
        internal static int GetValidMethodFlaskVolumeForTargetWeightCalculation(
            ISimpleFormulationMethod simpleFormulationMethod)
        {
            int result = simpleFormulationMethod.FlaskVolume;
            if (simpleFormulationMethod.TargetWeightCalculationMode !=
                TargetWeightCalculationMode.FlaskVolumeBased)
            {
                return result;
            }

            int flatskVolume =
                MethodsValidation.GetReferencedTasks(simpleFormulationMethod)
                    .OfType<ISimpleFormulationTask>().Where(t => t.FlaskVolume.HasValue)
                    .Select(task => task.FlaskVolume.Value).Concat(new[] { result }).Max();
            return flatskVolume;
        }

        /// <summary>
        /// Limits the method target weight so that scaling to the largest referenced task flask
        /// does not exceed the balance maximum. For example, a 220 g balance with a method flask of
        /// 100 and a largest task flask of 250 gives 220 * 100 / 250 = 88 g.
        /// </summary>
        private static decimal GetMaximalMethodTargetWeight(
            ISimpleFormulationMethod simpleFormulationMethod, WeightUnit unit)
        {
            decimal result;

            int methodFlaskVolume = simpleFormulationMethod.FlaskVolume;
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            decimal balanceMaximum = loadcell.TotalRange.Range.Maximum;

            // Concatenating 0 keeps Max() from throwing when no referenced task has a flask
            // volume. In that case the result is 0 and the full balance maximum applies.
            int flatskVolume =
                MethodsValidation.GetReferencedTasks(simpleFormulationMethod).OfType<ISimpleFormulationTask>()
                    .Where(t => t.FlaskVolume.HasValue)
                    .Select(task => task.FlaskVolume.Value).Concat(new[] { 0 }).Max();
            // A task flask smaller than the method flask would raise the limit above the balance
            // maximum, so scaling applies only when the task flask is at least as large as the
            // method flask.
            result = flatskVolume > 0 && flatskVolume >= methodFlaskVolume
                         ? balanceMaximum * methodFlaskVolume / flatskVolume
                         : balanceMaximum;
            // The result is converted from the definition unit into the requested unit and rounded
            // to a displayable value, so the bound matches what the user can enter.
            return loadcell.DefinitionUnit.ConvertTo(unit, result, round: true).Value;
        }

        /// <summary>
        /// A task counts as referenced when it uses this method, or when it is the current task and
        /// its method is in the same method group. The query is lazy, so it re-reads the facade's
        /// tasks on each enumeration.
        /// </summary>
        private static IEnumerable<IWeighingTask> GetReferencedTasks(IWeighingMethod method)
        {
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade =
                ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            IEnumerable<IWeighingTask> availableTasks =
                weighingTaskApplicationFacade.Tasks.Where(
                    task =>
                    task.Method == method
                    || (weighingTaskApplicationFacade.CurrentTask == task && task.Method.MethodGroup == method.MethodGroup));
            return availableTasks;
        }

        /// <summary>
        /// Validates the specified method to start the LFT.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns>Error message when validation is failed, otherwise a null reference.</returns>
        public static string ValidateLftStartupMethod(IWeighingMethod method)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (method == null)
                {
                    return LocalizationHelper.Translate("{ValidateLftStartupNoMethod}");
                }

                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

                IWeighingResultItemTemplate weightItemTemplate =
                    method.ItemTemplates.FirstOrDefault() as IWeighingResultItemTemplate;
                // The LFT start requires the first item template to be a result template shown in
                // the loadcell definition unit.
                if (weightItemTemplate == null || weightItemTemplate.DisplayUnit != loadcellSettings.DefinitionUnit)
                {
                    return LocalizationHelper.Translate(
                        "{ValidateLftStartupWrongUnit}",
                        WeightUnitStringMapper.GetStringValue(loadcellSettings.DefinitionUnit));
                }

                return ToleranceProfileValidator.ValidateLftStartupProfile(method.ToleranceProfile);
            }
        }

        /// <summary>
        /// Validates the active units.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <param name="newProfile">
        /// The new profile.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateActiveUnits(IWeighingMethod method, IToleranceProfile newProfile)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                ParameterHelper.ThrowIfNull(method, "method");
                ParameterHelper.ThrowIfNull(newProfile, "newProfile");

                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

                // select all units that may be used
                WeightUnit[] units = loadcellSettings.AvailableDisplayUnits.Intersect(newProfile.AllowedUnits).ToArray();

                // The method and all referenced tasks, including the current task of the same
                // method group, must accept the reduced unit set.
                if (method.ValidateActiveUnits(units) && MethodsValidation.GetReferencedTasks(method).All(task => task.ValidateActiveUnits(units)))
                {
                    return null;
                }

                // Unit is still used by the tasks or method of the profile
                return LocalizationHelper.Translate("{ValidationUnitInUseNewProfile}");
            }
        }

        /// <summary>
        /// Validates the simpleFormulation reference weight
        /// </summary>
        /// <param name="simpleFormulationMethod">The simpleFormulation method for which we validate. If this parameter is null, no validation is performed.
        /// If it is in FlaskVolumeMode</param>
        /// <param name="referenceWeightValue">The reference weight.</param>
        /// <param name="referenceWeightUnit">The reference weight unit</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateReferenceWeight(ISimpleFormulationMethod simpleFormulationMethod, string referenceWeightValue, WeightUnit referenceWeightUnit)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // Empty and unparsable input stop here, so Weight.Create always receives a parsed
                // value.
                string result = ValidateMandatoryDecimalValue(referenceWeightValue, out var referenceWeightAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                Weight referenceWeight = Weight.Create(referenceWeightAsDecimal, referenceWeightUnit);
                result = ValidateReferenceWeight(
                    simpleFormulationMethod, referenceWeight);

                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation reference weight
        /// </summary>
        /// <param name="simpleFormulationMethod">The simpleFormulation method for which we validate. If this parameter is null, no validation is performed.
        /// If it is in FlaskVolumeMode</param>
        /// <param name="referenceWeight">The reference weight.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateReferenceWeight(
             ISimpleFormulationMethod simpleFormulationMethod, Weight referenceWeight)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The range is checked before the concentration cross-check, which applies only to
                // target-concentration methods.
                string result = MethodsValidation.ValidateReferenceWeightRange(referenceWeight);
                if (string.IsNullOrEmpty(result)
                    && simpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidateReferenceWeightForCalculatedTargetWeight(simpleFormulationMethod, referenceWeight);
                }

                return result;
            }
        }

        /// <summary>
        /// Validates specified simple formulation task
        /// </summary>
        /// <param name="simpleFormulationTask">The simple formulation task.</param>
        /// <param name="referenceWeightValue">The reference weight value </param>
        /// <param name="referenceWeightUnit">The reference weight unit</param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateReferenceWeight(
            ISimpleFormulationTask simpleFormulationTask, string referenceWeightValue, WeightUnit referenceWeightUnit)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(referenceWeightValue, out var referenceWeightAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                Weight referenceWeight = Weight.Create(referenceWeightAsDecimal, referenceWeightUnit);
                result = ValidateReferenceWeight(simpleFormulationTask, referenceWeight);

                return result;
            }
        }

        /// <summary>
        /// Validates simpleFormulation task reference weight.
        /// </summary>
        /// <param name="simpleFormulationTask">The simple formulation task.</param>
        /// <param name="referenceWeight">The reference weight value.</param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateReferenceWeight(ISimpleFormulationTask simpleFormulationTask, Weight referenceWeight)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var method = (ISimpleFormulationMethod)simpleFormulationTask.Method;
                // A null reference weight is accepted unless the method marks the reference weight
                // as mandatory.
                if (referenceWeight == null)
                {
                    return method.IsReferenceWeightMandatory ? ValidationHelper.ValidateMandatoryInput(null) : null;
                }

                string result = MethodsValidation.ValidateReferenceWeightRange(referenceWeight);
                if (string.IsNullOrEmpty(result)
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = MethodsValidation.ValidateReferenceWeightForCalculatedTargetWeight(simpleFormulationTask, referenceWeight);
                }

                return result;
            }
        }

        private static string ValidateReferenceWeightRange(Weight referenceWeight)
        {
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal maximalReferenceWeight = ValidationHelper.GetMaximalWeight(referenceWeight.Unit, loadcell, referenceWeight.CustomUnit);
            // The lowest allowed reference weight is one balance resolution step, converted from
            // the loadcell definition unit into the reference weight's own unit.
            decimal minimalReferenceWeight = loadcell.DefinitionUnit.ConvertTo(referenceWeight.Unit, loadcell.BalanceResolution).Value;
            // The maximum is passed before the minimum here.
            // ValidateRangeAndPrecisionProvidedByUnit swaps reversed bounds, so the accepted range
            // is still from one balance resolution up to the maximal weight.
            string result = ValidateRangeAndPrecisionProvidedByUnit(
                referenceWeight.Value,
                referenceWeight.Unit,
                null,
                maximalReferenceWeight,
                minimalReferenceWeight);
            return result;
        }

        private static string ValidateReferenceWeightForCalculatedTargetWeight(
            ISimpleFormulationMethod simpleFormulationMethod, Weight referenceWeight)
        {
            string result = null;
            foreach (ISimpleFormulationItemTemplate itemTemplate in
                    simpleFormulationMethod.ItemTemplates.Cast<ISimpleFormulationItemTemplate>())
            {
                result = MethodsValidation.ValidateForCalculatedTargetWeight(
                    itemTemplate.TargetConcentration.Value,
                    simpleFormulationMethod.ConcentrationUnit,
                    simpleFormulationMethod.FlaskVolume,
                    referenceWeight,
                    itemTemplate.MolarMass,
                    itemTemplate.Purity);
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }

            return result;
        }

        private static string ValidateReferenceWeightForCalculatedTargetWeight(ISimpleFormulationTask simpleFormulationTask, Weight referenceWeight)
        {
            string result = null;
            foreach (ISimpleFormulationItem item in simpleFormulationTask.Items.Cast<ISimpleFormulationItem>())
            {
                result = MethodsValidation.ValidateForCalculatedTargetWeight(
                    item.TargetConcentration.Value,
                    ((ISimpleFormulationMethod)simpleFormulationTask.Method).ConcentrationUnit,
                    simpleFormulationTask.FlaskVolume,
                    referenceWeight,
                    item.MolarMass,
                    item.Purity);
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation molar mass of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.  
        /// If this is in TargetConcentrationMode</param>
        /// <param name="molarMassValue">The molar mass to be validated.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMass(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string molarMassValue)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(molarMassValue, out var molarMassAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                ValueWithPrecision molarMass = ValueWithPrecision.Create(molarMassAsDecimal);
                result = ValidateMolarMass(
                   simpleFormulationItemTemplate, molarMass);

                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation molar mass of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.  
        /// If this is in TargetConcentrationMode</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMass(
           ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision molarMass)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The range check (1 to 10000, five decimals) runs first. The target-weight
                // cross-check runs only in target-concentration mode and only when the range
                // passes.
                string result = ValidateMolarMassRange(molarMass);
                ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItemTemplate.Method;
                if (string.IsNullOrEmpty(result)
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidateMolarMassForCalculatedTargetWeight(simpleFormulationItemTemplate, molarMass);
                }

                return result;
            }
        }

        private static string ValidateMolarMassForCalculatedTargetWeight(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision molarMass)
        {
            // The molar mass must fit the method's own calculation, and then every open task item
            // of the template.
            string result = MethodsValidation.ValidateMolarMassForMethodAndItemTemplate(simpleFormulationItemTemplate, molarMass);
            if (string.IsNullOrEmpty(result))
            {
                result = MethodsValidation.ValidateMolarMassForTaskAndItem(simpleFormulationItemTemplate, molarMass);
            }

            return result;
        }

        private static string ValidateMolarMassForTaskAndItem(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision molarMass)
        {
            string result = null;
            IEnumerable<IWeighingTask> availableTasks = MethodsValidation.GetReferencedTasks(simpleFormulationItemTemplate.Method);
            foreach (ISimpleFormulationTask task in availableTasks.Cast<ISimpleFormulationTask>())
            {
                ISimpleFormulationItem item = MethodsValidation.GetReferencedItemWithoutResults(task, simpleFormulationItemTemplate)
                    as ISimpleFormulationItem;
                if (item != null)
                {
                    result = MethodsValidation.ValidateMolarMassForTaskAndItem(item, molarMass);
                    if (!string.IsNullOrEmpty(result))
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation molar mass of item
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.  
        /// If this is in TargetConcentrationMode</param>
        /// <param name="molarMassValue">The molar mass to be validated.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMass(ISimpleFormulationItem simpleFormulationItem, string molarMassValue)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(molarMassValue, out var molarMassAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                ValueWithPrecision molarMass = ValueWithPrecision.Create(molarMassAsDecimal);
                result = ValidateMolarMass(
                   simpleFormulationItem, molarMass);

                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation molar mass of item
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.  
        /// If this is in TargetConcentrationMode</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMass(ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision molarMass)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItem.Task.Method;
                // A null molar mass on a task item is an error only when the method marks molar
                // mass as mandatory.
                if (molarMass == null)
                {
                    return method.IsMolarMassMandatory ? ValidationHelper.ValidateMandatoryInput(null) : null;
                }

                string result = ValidateMolarMassRange(molarMass);
                if (string.IsNullOrEmpty(result)
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidateMolarMassForCalculatedTargetWeight(simpleFormulationItem, molarMass);
                }

                return result;
            }
        }

        private static string ValidateMolarMassForCalculatedTargetWeight(ISimpleFormulationItem item, ValueWithPrecision molarMass)
        {
            string result = MethodsValidation.ValidateMolarMassForTaskAndItem(item, molarMass);
            if (string.IsNullOrEmpty(result))
            {
                result = MethodsValidation.ValidateMolarMassForMethodAndItemTemplate(item, molarMass);
            }

            return result;
        }

        private static string ValidateMolarMassForMethodAndItemTemplate(
            ISimpleFormulationItem item, ValueWithPrecision molarMass)
        {
            ISimpleFormulationItemTemplate template = (ISimpleFormulationItemTemplate)item.ItemTemplate;
            string result = MethodsValidation.ValidateMolarMassForMethodAndItemTemplate(template, molarMass);
            return result;
        }

        private static string ValidateMolarMassRange(ValueWithPrecision molarMass)
        {
            return ValidationHelper.ValidateRangeAndPrecision(molarMass.Value, 1, 10000, 5);
        }

        private static string ValidateMolarMassForMethodAndItemTemplate(
            ISimpleFormulationItemTemplate simpleFormulationItemTemplate,
            ValueWithPrecision molarMass)
        {
            ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItemTemplate.Method;
            string result = MethodsValidation.ValidateForCalculatedTargetWeight(
                simpleFormulationItemTemplate.TargetConcentration.Value,
                method.ConcentrationUnit,
                method.FlaskVolume,
                method.ReferenceWeight,
                molarMass,
                simpleFormulationItemTemplate.Purity);
            return result;
        }

        private static string ValidateMolarMassForTaskAndItem(ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision molarMass)
        {
            ISimpleFormulationTask task = (ISimpleFormulationTask)simpleFormulationItem.Task;
            string result = MethodsValidation.ValidateForCalculatedTargetWeight(
                simpleFormulationItem.TargetConcentration.Value,
                ((ISimpleFormulationMethod)task.Method).ConcentrationUnit,
                task.FlaskVolume,
                task.ReferenceWeight,
                molarMass,
                simpleFormulationItem.Purity);
            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation purity of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="purityValue">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePurity(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string purityValue)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(purityValue, out var purityAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                ValueWithPrecision purity = ValueWithPrecision.Create(purityAsDecimal);
                result = ValidatePurity(
                   simpleFormulationItemTemplate, purity);

                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation purity of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="purity">The purity</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePurity(
           ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision purity)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The purity is checked the same way as molar mass: range first, then the
                // target-weight cross-check in target-concentration mode only.
                string result = ValidatePurityRange(purity);
                ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItemTemplate.Method;
                if (string.IsNullOrEmpty(result)
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidatePurityForCalculatedTargetWeight(simpleFormulationItemTemplate, purity);
                }

                return result;
            }
        }

        private static string ValidatePurityForCalculatedTargetWeight(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision purity)
        {
            string result = MethodsValidation.ValidatePurityForMethodAndItemTemplate(simpleFormulationItemTemplate, purity);
            if (string.IsNullOrEmpty(result))
            {
                result = MethodsValidation.ValidatePurityForTaskAndItem(simpleFormulationItemTemplate, purity);
            }

            return result;
        }

        private static string ValidatePurityForTaskAndItem(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, ValueWithPrecision purity)
        {
            string result = null;
            IEnumerable<IWeighingTask> availableTasks = MethodsValidation.GetReferencedTasks(simpleFormulationItemTemplate.Method);
            foreach (ISimpleFormulationTask task in availableTasks.Cast<ISimpleFormulationTask>())
            {
                ISimpleFormulationItem item = MethodsValidation.GetReferencedItemWithoutResults(task, simpleFormulationItemTemplate)
                    as ISimpleFormulationItem;
                if (item != null)
                {
                    result = MethodsValidation.ValidatePurityForTaskAndItem(item, purity);
                    if (!string.IsNullOrEmpty(result))
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation purity of item
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="purityValue">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePurity(
            ISimpleFormulationItem simpleFormulationItem, string purityValue)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(purityValue, out var purityAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                ValueWithPrecision purity = ValueWithPrecision.Create(purityAsDecimal);
                result = ValidatePurity(
                   simpleFormulationItem, purity);

                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation purity of item
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="purity">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePurity(
             ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision purity)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItem.Task.Method;
                // A null purity on a task item passes unless the method marks purity as mandatory.
                if (purity == null)
                {
                    return method.IsPurityMandatory ? ValidationHelper.ValidateMandatoryInput(null) : null;
                }

                string result = ValidatePurityRange(purity);
                if (string.IsNullOrEmpty(result)
                    && method.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    result = ValidatePurityForCalculatedTargetWeight(simpleFormulationItem, purity);
                }

                return result;
            }
        }

        private static string ValidatePurityForCalculatedTargetWeight(ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision purity)
        {
            string result = MethodsValidation.ValidatePurityForTaskAndItem(simpleFormulationItem, purity);
            if (string.IsNullOrEmpty(result))
            {
                result = MethodsValidation.ValidatePurityForMethodAndItemTemplate(simpleFormulationItem, purity);
            }

            return result;
        }

        private static string ValidatePurityForMethodAndItemTemplate(
            ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision purity)
        {
            ISimpleFormulationItemTemplate template = (ISimpleFormulationItemTemplate)simpleFormulationItem.ItemTemplate;
            string result = MethodsValidation.ValidatePurityForMethodAndItemTemplate(template, purity);
            return result;
        }

        private static string ValidatePurityRange(ValueWithPrecision purity)
        {
            // new decimal(1, 0, 0, false, 3) is 1 with scale 3, which is 0.001. Purity must
            // therefore lie between 0.001 and 100, with at most three decimals.
            return ValidationHelper.ValidateRangeAndPrecision(purity.Value, new decimal(1, 0, 0, false, 3), 100, 3);
        }

        private static string ValidatePurityForMethodAndItemTemplate(
           ISimpleFormulationItemTemplate simpleFormulationItemTemplate,
           ValueWithPrecision purity)
        {
            ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItemTemplate.Method;
            string result = MethodsValidation.ValidateForCalculatedTargetWeight(
                simpleFormulationItemTemplate.TargetConcentration.Value,
                method.ConcentrationUnit,
                method.FlaskVolume,
                method.ReferenceWeight,
                simpleFormulationItemTemplate.MolarMass,
                purity);
            return result;
        }

        private static string ValidatePurityForTaskAndItem(ISimpleFormulationItem simpleFormulationItem, ValueWithPrecision purity)
        {
            ISimpleFormulationTask task = (ISimpleFormulationTask)simpleFormulationItem.Task;
            string result = MethodsValidation.ValidateForCalculatedTargetWeight(
                simpleFormulationItem.TargetConcentration.Value,
                ((ISimpleFormulationMethod)task.Method).ConcentrationUnit,
                task.FlaskVolume,
                task.ReferenceWeight,
                simpleFormulationItem.MolarMass,
                purity);
            return result;
        }

        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if a task holds more than one unweighed
        /// item for the same template. The cast also assumes every item is an IWeighingResultItem.
        /// </summary>
        private static IWeighingItem GetReferencedItemWithoutResults(
            IWeighingTask weighingTask, IWeighingItemTemplate weighingItemTemplate)
        {
            var result =
                weighingTask.Items.SingleOrDefault(
                    item =>
                    item.ItemTemplate.ItemTemplateId == weighingItemTemplate.ItemTemplateId
                    && !((IWeighingResultItem)item).HasResult);
            return result;
        }

        /// <summary>
        /// Dispatches on the concentration unit. Molar units need molar mass and flask volume,
        /// percent needs the reference weight, and all other units use flask volume. Any failure is
        /// replaced by a single message saying the value exceeds the target weight, so the specific
        /// range or precision text is not shown.
        /// </summary>
        private static string ValidateForCalculatedTargetWeight(
            decimal? targetConcentration,
            ConcentrationUnit concentrationUnit,
            int? flaskVolume,
            Weight referenceWeight,
            ValueWithPrecision molarMass,
            ValueWithPrecision purity)
        {
            string result;
            if (concentrationUnit == ConcentrationUnit.MolPerLiter ||
                concentrationUnit == ConcentrationUnit.MillimolPerLiter)
            {
                result = ValidateTargetConcentrationInAmountOfSubstance(
                    concentrationUnit,
                    targetConcentration.Value,
                    flaskVolume.Value,
                    molarMass,
                    purity);
            }
            else if (concentrationUnit == ConcentrationUnit.Percent)
            {
                result = ValidateTargetConcentrationInPercent(targetConcentration.Value, referenceWeight, purity);
            }
            else
            {
                result = ValidateTargetConcentrationInWeight(concentrationUnit, targetConcentration.Value, flaskVolume.Value, purity);
            }

            if (!string.IsNullOrEmpty(result))
            {
                result = LocalizationHelper.Translate("{ValidateValueExceedsTargetWeight}");
            }

            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation target concentration of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="targetConcentration">The target concentration as string.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(
            ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string targetConcentration)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(targetConcentration, out var targetConcentrationAsDecimal);
                if (result != null)
                {
                    return result;
                }

                result = ValidateTargetConcentration(
                   simpleFormulationItemTemplate, targetConcentrationAsDecimal.Value);
                return result;
            }
        }

        /// <summary>
        /// Validates the simpleFormulation target concentration of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItemTemplate">The itemTemplate.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="targetConcentration">The target concentration as decimal.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(
            ISimpleFormulationItemTemplate simpleFormulationItemTemplate, decimal targetConcentration)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // Checks against the method values first, then against every open task item built
                // from this template. Both must pass.
                string result = ValidateTargetConcentrationForMethodAndTemplate(simpleFormulationItemTemplate, targetConcentration);
                if (string.IsNullOrEmpty(result))
                {
                    result = ValidateTargetConcentrationForTaskAndItem(simpleFormulationItemTemplate, targetConcentration);
                }

                return result;
            }
        }

        /// <summary>
        /// Only task items without results are checked, because weighed items are fixed. The
        /// returned message comes from the first matching task that fails, and later tasks are
        /// not checked.
        /// </summary>
        private static string ValidateTargetConcentrationForTaskAndItem(
            ISimpleFormulationItemTemplate simpleFormulationItemTemplate, decimal targetConcentration)
        {
            string result = null;
            IEnumerable<IWeighingTask> availableTasks = MethodsValidation.GetReferencedTasks(simpleFormulationItemTemplate.Method);
            foreach (ISimpleFormulationTask task in availableTasks.Cast<ISimpleFormulationTask>())
            {
                ISimpleFormulationItem item = MethodsValidation.GetReferencedItemWithoutResults(task, simpleFormulationItemTemplate)
                    as ISimpleFormulationItem;
                if (item != null)
                {
                    result = MethodsValidation.ValidateTargetConcentrationForTaskAndItem(item, targetConcentration);
                    if (!string.IsNullOrEmpty(result))
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation target concentration of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="targetConcentration">The target concentration as string.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(
            ISimpleFormulationItem simpleFormulationItem, string targetConcentration)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                string result = ValidateMandatoryDecimalValue(targetConcentration, out var targetConcentrationAsDecimal);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                result = ValidateTargetConcentration(
                   simpleFormulationItem, targetConcentrationAsDecimal);
                return result;
            }
        }

        /// <summary>
        /// Rejects empty input before parsing, so callers get the mandatory message instead of a
        /// format message. parsedDecimal stays null whenever an error is returned.
        /// </summary>
        private static string ValidateMandatoryDecimalValue(string decimalString, out decimal? parsedDecimal)
        {
            parsedDecimal = null;

            string result = ValidationHelper.ValidateMandatoryInput(decimalString);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateDecimal(decimalString, out parsedDecimal);
            return result;
        }

        /// <summary>
        /// Validates the simpleFormulation target concentration of itemTemplate
        /// </summary>
        /// <param name="simpleFormulationItem">The item.If it is a null reference, no validation is performed.
        /// If this is in TargetConcentrationMode</param>
        /// <param name="targetConcentration">The target concentration as decimal?.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(
            ISimpleFormulationItem simpleFormulationItem, decimal? targetConcentration)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItem.Task.Method;
                // A missing concentration fails only when the method declares the target
                // concentration mandatory.
                if (!targetConcentration.HasValue)
                {
                    return method.IsTargetConcentrationMandatory ? ValidationHelper.ValidateMandatoryInput(null) : null;
                }

                // For a task item, the order reverses: the task values are checked first, then the
                // method template.
                string result = ValidateTargetConcentrationForTaskAndItem(simpleFormulationItem, targetConcentration.Value);
                if (string.IsNullOrEmpty(result))
                {
                    result = ValidateTargetConcentrationForMethodAndTemplate(simpleFormulationItem, targetConcentration.Value);
                }

                return result;
            }
        }

        private static string ValidateTargetConcentrationForMethodAndTemplate(ISimpleFormulationItem simpleFormulationItem, decimal targetConcentration)
        {
            ISimpleFormulationItemTemplate template = (ISimpleFormulationItemTemplate)simpleFormulationItem.ItemTemplate;
            string result = MethodsValidation.ValidateTargetConcentrationForMethodAndTemplate(template, targetConcentration);
            return result;
        }

        private static string ValidateTargetConcentrationForMethodAndTemplate(
            ISimpleFormulationItemTemplate simpleFormulationItemTemplate, decimal targetConcentration)
        {
            // The calculator factory is a static field set through
            // SetFormulationCalculatorFactory. Validating before that call throws here.
            ParameterHelper.ThrowIfNull(_formulationCalculatorFactory, "FormulationCalculatorFactory");
            ISimpleFormulationMethod method = (ISimpleFormulationMethod)simpleFormulationItemTemplate.Method;
            string result;
            if (method.ConcentrationUnit == ConcentrationUnit.MolPerLiter ||
                method.ConcentrationUnit == ConcentrationUnit.MillimolPerLiter)
            {
                result = ValidateTargetConcentrationInAmountOfSubstance(
                    method.ConcentrationUnit,
                    targetConcentration,
                    method.FlaskVolume,
                    simpleFormulationItemTemplate.MolarMass,
                    simpleFormulationItemTemplate.Purity);
            }
            else if (method.ConcentrationUnit == ConcentrationUnit.Percent)
            {
                result = ValidateTargetConcentrationInPercent(
                    targetConcentration, method.ReferenceWeight, simpleFormulationItemTemplate.Purity);
            }
            else
            {
                result = ValidateTargetConcentrationInWeight(
                    method.ConcentrationUnit,
                    targetConcentration,
                    method.FlaskVolume,
                    simpleFormulationItemTemplate.Purity);
            }

            return result;
        }

        private static string ValidateTargetConcentrationForTaskAndItem(
           ISimpleFormulationItem simpleFormulationItem,
           decimal targetConcentration)
        {
            ParameterHelper.ThrowIfNull(_formulationCalculatorFactory, "FormulationCalculatorFactory");
            ISimpleFormulationTask task = (ISimpleFormulationTask)simpleFormulationItem.Task;
            ConcentrationUnit concentrationUnit = ((ISimpleFormulationMethod)task.Method).ConcentrationUnit;
            string result;
            if (concentrationUnit == ConcentrationUnit.MolPerLiter ||
                concentrationUnit == ConcentrationUnit.MillimolPerLiter)
            {
                result = ValidateTargetConcentrationInAmountOfSubstance(
                    concentrationUnit,
                    targetConcentration,
                    task.FlaskVolume.Value,
                    simpleFormulationItem.MolarMass,
                    simpleFormulationItem.Purity);
            }
            else if (concentrationUnit == ConcentrationUnit.Percent)
            {
                result = ValidateTargetConcentrationInPercent(
                    targetConcentration, task.ReferenceWeight, simpleFormulationItem.Purity);
            }
            else
            {
                result = ValidateTargetConcentrationInWeight(
                    concentrationUnit,
                    targetConcentration,
                    task.FlaskVolume.Value,
                    simpleFormulationItem.Purity);
            }

            return result;
        }

        /// <summary>
        /// The maximum concentration is what the full balance capacity would yield for this flask,
        /// molar mass and purity. The lower bound is 0, and the precision comes from the same
        /// calculator.
        /// </summary>
        private static string ValidateTargetConcentrationInAmountOfSubstance(
            ConcentrationUnit concentrationUnit,
            decimal targetConcentration,
            int flaskVolume,
            ValueWithPrecision molarMass,
            ValueWithPrecision purity)
        {
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            IConcentrationCalculator concentrationCalculator = 
                _formulationCalculatorFactory.CreateConcentrationCalculator();
            decimal maximalTargetConcentration = concentrationCalculator
                .CalculateConcentrationInAmountOfSubstance(
                    concentrationUnit, 
                    loadcell.TotalRange.Range.Maximum, 
                    loadcell.DefinitionUnit, 
                    flaskVolume, 
                    molarMass.Value, 
                    purity.Value);
            int precision = concentrationCalculator
                .GetPrecisionForConcentrationInAmountOfSubstance(
                    concentrationUnit, flaskVolume, molarMass.Value);
            string result = ValidationHelper.ValidateRangeAndPrecision(
               targetConcentration,
               new decimal(0),
               maximalTargetConcentration,
               precision);
            return result;
        }

        /// <summary>
        /// In percent mode, the maximum and the precision both depend on the reference weight
        /// instead of the flask volume.
        /// </summary>
        private static string ValidateTargetConcentrationInPercent(
            decimal targetConcentration, Weight referenceWeight, ValueWithPrecision purity)
        {
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            IConcentrationCalculator concentrationCalculator = 
                _formulationCalculatorFactory.CreateConcentrationCalculator();
            decimal maximalTargetPercentage = concentrationCalculator
                .CalculateConcentrationInPercent(
                    loadcell.TotalRange.Range.Maximum, 
                    loadcell.DefinitionUnit, 
                    referenceWeight,
                    purity.Value);
            int precision = concentrationCalculator
                .GetPrecisionForConcentrationInPercent(referenceWeight); 
            string result = ValidationHelper.ValidateRangeAndPrecision(
                   targetConcentration, 
                   new decimal(0),
                   maximalTargetPercentage, 
                   precision);
            return result;
        }

        /// <summary>
        /// For mass-per-volume units, the maximum is the balance capacity spread over the flask
        /// volume, corrected for purity by the calculator.
        /// </summary>
        private static string ValidateTargetConcentrationInWeight(
            ConcentrationUnit concentrationUnit, 
            decimal targetConcentration, 
            int flaskVolume, 
            ValueWithPrecision purity)
        {
            ILoadcellSettings loadcell = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            IConcentrationCalculator concentrationCalculator = 
                _formulationCalculatorFactory.CreateConcentrationCalculator();
            decimal maximalTargetConcentration = concentrationCalculator
                .CalculateConcentrationInWeight(
                    concentrationUnit,
                    loadcell.TotalRange.Range.Maximum, 
                    loadcell.DefinitionUnit, 
                    flaskVolume, 
                    purity.Value);
            int precision = concentrationCalculator
                .GetPrecisionForConcentrationInWeight(concentrationUnit, flaskVolume);
            string result = ValidationHelper.ValidateRangeAndPrecision(
               targetConcentration,
               new decimal(0),
               maximalTargetConcentration,
               precision);
            return result;
        }

        /// <summary>
        /// Validate the <see cref="IToleranceProfile"/> when the LCC stable weight is enabled. Returns not null if the 
        /// display will show more decimal places than the devicee is able to display.
        /// </summary>
        /// <param name="toleranceProfile">The <see cref="IToleranceProfile"/> which contains the new values.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDecimalPlacesForStableWeightWithLiquids(IToleranceProfile toleranceProfile)
        {
            // Balance resolution times the profile readability factor must be at least 0.0001,
            // which is new decimal(1, 0, 0, false, 4). For example, a resolution of 0.0001 with a
            // factor of 0.1 gives 0.00001 and returns the warning.
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");
            
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal deviceDecimalPlaces = loadcellSettings.BalanceResolution;
            decimal userDecimalPlaces = toleranceProfile.Readability.GetFactor();
            decimal userValueAsDecimal = deviceDecimalPlaces * userDecimalPlaces;
            bool displayUserInputtedTooHigh = userValueAsDecimal < new decimal(1, 0, 0, false, 4);

            if (displayUserInputtedTooHigh)
            {
                string localizedMessage = LocalizationHelper.Translate("{MethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableMessage}");
                return localizedMessage;
            }

            return null;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "Method is only inteded for simple formulation methods.")]
        public static string ValidateCalculationSettingsChangeable(
            ISimpleFormulationMethod simpleFormulationMethod)
        {
            return MethodsValidation.ValidateNoReferencedTaskWithResultsExist(simpleFormulationMethod);
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "Method is only inteded for titration methods.")]
        public static string ValidateRfidModeSettingChangeable(
            Methods.Titration.ITitrationMethod titrationMethod)
        {
            return MethodsValidation.ValidateNoReferencedTaskWithResultsExist(titrationMethod);
        }

        /// <summary>
        /// Validates if smartTrac and similar can be changed 
        /// </summary>
        /// <param name="method">Used method.</param>
        /// <returns>Returns an non empty string if there is an error.</returns>
        public static string ValidateSmartTracSettingChangeable(IWeighingMethod method)
        {
            return ValidateNoReferencedTaskWithResultsExist(method);
        }

        /// <summary>
        /// Validates if the Sample series configuration can be changed 
        /// </summary>
        /// <param name="method">Used method.</param>
        /// <returns>Returns an non empty string if there is an error.</returns>
        public static string ValidateSampleSeriesConfigurationChangeable(IWeighingMethod method)
        {
            return ValidateNoReferencedTaskWithResultsExist(method);
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string ValidateSolutionConcentrationSettingsChangeable(ISolutionMethod method)
        {
            return MethodsValidation.ValidateNoReferencedTaskWithResultsExist(method);
        }

        /// <summary>
        /// Calculation, RFID, SmarTrac, sample series and solution settings are blocked once any
        /// referenced task holds a weighed result.
        /// </summary>
        private static string ValidateNoReferencedTaskWithResultsExist(IWeighingMethod method)
        {
            bool existsReferencedTaskWithResults = ExistsReferencedTaskWithResults(method);
            if (existsReferencedTaskWithResults)
            {
                string localizedMessage = LocalizationHelper.Translate("{MethodSettingsChangeNotPossibleMessage}");
                return localizedMessage;
            }

            return null;
        }

        private static bool ExistsReferencedTaskWithResults(IWeighingMethod method)
        {
            IEnumerable<IWeighingTask> availableTasks = MethodsValidation.GetReferencedTasks(method);
            // Only result items count. Items of other types never block a change.
            var exists = availableTasks.SelectMany(task => task.Items).OfType<IWeighingResultItem>().Any(item => item.HasResult);
            return exists;
        }

        /// <summary>
        /// Validates the antistatic threshold value.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAntistaticStaticDetectDetectionThreshold(decimal threshold)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal resolution = loadcellSettings.BalanceResolution;

            decimal minimmThreshold = 1 * resolution;
            decimal maximumThreshold = 1000 * resolution;
            decimal minimalWeight =
                WeightUnit.Gram.ConvertTo(
                    WeightUnit.Milligram,
                    minimmThreshold,
                    round: false).Value;

            decimal maximumWeight =
                WeightUnit.Gram.ConvertTo(
                    WeightUnit.Milligram,
                    maximumThreshold,
                    round: false).Value;

            return ValidateRangeAndPrecisionProvidedByUnit(
                threshold,
                WeightUnit.Milligram,
                null,
                minimalWeight,
                maximumWeight);
        }

        /// <summary>
        /// Validates the reference number of pieces.
        /// </summary>
        /// <param name="referenceNumberOfPieces">The reference number of pieces.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateReferenceNumberOfPieces(string referenceNumberOfPieces)
        {
            // When parsing fails, the parse message is returned, and the 1 to 10000 range is never
            // reached.
            string result = ValidationHelper.ValidateInteger(referenceNumberOfPieces, out int? refNumberOfPieces);
            if (!refNumberOfPieces.HasValue)
            {
                return result;
            }

            return ValidateReferenceNumberOfPieces(refNumberOfPieces.Value);
        }

        /// <summary>
        /// Validates the reference number of pieces.
        /// </summary>
        /// <param name="referenceNumberOfPieces">The reference number of pieces.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateReferenceNumberOfPieces(int referenceNumberOfPieces)
        {
            return ValidationHelper.ValidateIntegerValue(referenceNumberOfPieces, 1, 10000);
        }

        /// <summary>
        /// Validates the average weight for one piece.
        /// </summary>
        /// <param name="averageWeightForOnePiece">The average weight for one piece.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAverageWeightForOnePiece(string averageWeightForOnePiece)
        {
            string result = 
                ValidationHelper.ValidateDecimal(averageWeightForOnePiece, out var avgWeightForOnePiece);
            if (!avgWeightForOnePiece.HasValue)
            {
                return result;
            }

            return ValidateAverageWeightForOnePiece(avgWeightForOnePiece.Value);
        }

        /// <summary>
        /// Validates the average weight for one piece.
        /// </summary>
        /// <param name="averageWeightForOnePiece">The average weight for one piece.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAverageWeightForOnePiece(decimal averageWeightForOnePiece)
        {
            string result;
            result = ValidateAverageWeightForOnePieceRange(averageWeightForOnePiece);
            if (result != null)
            {
                return result;
            }

            // Besides the range from one resolution step to the balance maximum, the value may
            // have at most 11 digits in total.
            result = ValidationHelper.ValidateNumberOfDigits(averageWeightForOnePiece, 11);
            return result;
        }

        private static string ValidateAverageWeightForOnePieceRange(decimal averageWeightForOnePiece)
        {
            // Get Loadcell settings
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            decimal min = loadcellSettings.BalanceResolution;
            decimal max = loadcellSettings.TotalRange.Range.Maximum;

            string result = ValidationHelper.ValidateDecimalValue(averageWeightForOnePiece, min, max);

            return result;
        }

        /// <summary>
        /// Validates the approximate interval between weights.
        /// </summary>
        /// <param name="approximateIntervalBetweenWeights">The approximate interval between weights.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateApproximateIntervalBetweenWeights(string approximateIntervalBetweenWeights)
        {
            string result = ValidationHelper.ValidateDecimal(approximateIntervalBetweenWeights, out var approIntervalBetWeights);
            if (!approIntervalBetWeights.HasValue)
            {
                return result;
            }

            return ValidateApproximateIntervalBetweenWeights(approIntervalBetWeights.Value);
        }

        /// <summary>
        /// Validates the approximate interval between weights.
        /// </summary>
        /// <param name="approximateIntervalBetweenWeights">The approximate interval between weights.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateApproximateIntervalBetweenWeights(decimal approximateIntervalBetweenWeights)
        {
            string result;
            // The interval must lie between 0.5 and 60 with at most one decimal, so 0.55 fails the
            // precision check.
            result = ValidationHelper.ValidateDecimalValue(approximateIntervalBetweenWeights, new decimal(0.5), 60);
            if (result != null)
            {
                return result;
            }

            bool success = ValidationHelper.CheckPrecision(approximateIntervalBetweenWeights, 1);
            if (!success)
            {
                return ValidationHelper.BuildMaxPrecisionString(1);
            }

            return null;
        }

        /// <summary>
        /// Validates the antistatic threshold value.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAntistaticStaticDetectDetectionThreshold(string threshold)
        {
            // Mandatory input
            string result = ValidationHelper.ValidateMandatoryInput(threshold);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateDecimal(threshold, out var val);
            if (!val.HasValue)
            {
                return result;
            }

            return ValidateAntistaticStaticDetectDetectionThreshold(val.Value);
        }

        /// <summary>
        /// Validate the antistatic duration.
        /// </summary>
        /// <param name="duration">The duration.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAntistaticIonizerDuration(string duration)
        {
            string result = ValidationHelper.ValidateInteger(duration, out var dur);
            if (dur.HasValue)
            {
                return ValidateAntistaticIonizerDuration(dur.Value);
            }

            return result;
        }

        /// <summary>
        /// Validate the antistatic duration.
        /// </summary>
        /// <param name="duration">The duration.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAntistaticIonizerDuration(int duration)
        {
            return ValidationHelper.ValidateIntegerValue(duration, 1, 60);
        }

        /// <summary>
        /// Validates the titration density.
        /// </summary>
        /// <param name="density">The density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTitrationDensity(string density)
        {
            string result = ValidationHelper.ValidateMandatoryInput(density);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateDecimal(density, out var densityAsDecimal);
            if (!densityAsDecimal.HasValue)
            {
                return result;
            }

            return ValidateTitrationDensity(densityAsDecimal.Value);
        }

        /// <summary>
        /// Validates the titration density.
        /// </summary>
        /// <param name="density">The density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTitrationDensity(decimal density)
        {
            string result = ValidationHelper.ValidateRangeAndPrecision(density, 0, 100, 4);

            return result;
        }

        /// <summary>
        /// Validates the titration factor.
        /// </summary>
        /// <param name="factor">The factor.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTitrationFactor(string factor)
        {
            string result = ValidationHelper.ValidateMandatoryInput(factor);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateDecimal(factor, out var factorAsDecimal);
            if (!factorAsDecimal.HasValue)
            {
                return result;
            }

            return ValidateTitrationFactor(factorAsDecimal.Value);
        }

        /// <summary>
        /// Validates the titration factor.
        /// </summary>
        /// <param name="factor">The factor.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTitrationFactor(decimal factor)
        {
            string result = ValidationHelper.ValidateRangeAndPrecision(factor, 0, 1000000, 4);

            return result;
        }

        /// <summary>
        /// Validates the temperature on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="temperature">Temperature.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationTemperature(string temperature)
        {
            // An empty temperature is allowed. An entered one must be between 10.0 and 30.9 with
            // one decimal.
            if (string.IsNullOrEmpty(temperature))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(temperature, out var parsedTemperature);
            if (!parsedTemperature.HasValue)
            {
                return result;
            }

            result = ValidateDensityDeterminationTemperature(parsedTemperature);

            return result;
        }

        /// <summary>
        /// Validates the temperature on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="temperature">Temperature.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationTemperature(this decimal? temperature)
        {
            if (!temperature.HasValue)
            {
                return null;
            }

            string result = ValidationHelper.ValidateRangeAndPrecision(temperature.Value, 10.0m, new decimal(30.9), 1);

            return result;
        }

        /// <summary>
        /// Validates the sinker volume on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="sinkerVolume">Sinker volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationSinkerVolume(string sinkerVolume)
        {
            if (string.IsNullOrEmpty(sinkerVolume))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(sinkerVolume, out var parsedSinkerVolume);
            if (!parsedSinkerVolume.HasValue)
            {
                return result;
            }

            // The precision comes from the typed text, so trailing zeros count toward it.
            int? precision = NumberHelper.GetPrecision(sinkerVolume);
            var sinkerVolume1 = ValueWithPrecision.Create(parsedSinkerVolume, precision);
            result = MethodsValidation.ValidateDensityDeterminationSinkerVolume(sinkerVolume1);

            return result;
        }

        /// <summary>
        /// Validates the sinker volume on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="sinkerVolume">Sinker volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationSinkerVolume(this ValueWithPrecision sinkerVolume)
        {
            if (sinkerVolume == null)
            {
                return null;
            }

            string result = ValidationHelper.ValidateRangeAndPrecision(sinkerVolume.Value, new decimal(0.001), new decimal(500), 3);

            return result;
        }

        /// <summary>
        /// Validates the auxiliary liquid name on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="auxiliaryLiquidName">Auxiliary liquid name.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationAuxiliaryLiquidName(this string auxiliaryLiquidName)
        {
            string result = ValidationHelper.ValidateTextLength(auxiliaryLiquidName, 22);

            return result;
        }

        /// <summary>
        /// Validates the auxiliary liquid density on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="auxiliaryLiquidDensity">Auxiliary liquid density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationAuxiliaryLiquidDensity(string auxiliaryLiquidDensity)
        {
            if (string.IsNullOrEmpty(auxiliaryLiquidDensity))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(auxiliaryLiquidDensity, out var parsedAuxiliaryLiquidDensity);
            if (!parsedAuxiliaryLiquidDensity.HasValue)
            {
                return result;
            }

            result = ValidateDensityDeterminationAuxiliaryLiquidDensity(parsedAuxiliaryLiquidDensity);

            return result;
        }

        /// <summary>
        /// Validates the auxiliary liquid density on solution conductivity determination method settings panel.
        /// </summary>
        /// <param name="auxiliaryLiquidDensity">Auxiliary liquid density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationAuxiliaryLiquidDensity(this decimal? auxiliaryLiquidDensity)
        {
            if (auxiliaryLiquidDensity == null)
            {
                return null;
            }

            string result = ValidationHelper.ValidateRangeAndPrecision(auxiliaryLiquidDensity.Value, new decimal(0.00001), 100, 5);

            return result;
        }

        /// <summary>
        /// Validates the pycnometer volume on conductivity determination method settings panel.
        /// </summary>
        /// <param name="pycnometerVolume">Pycnometer volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationPycnometerVolume(string pycnometerVolume)
        {
            if (string.IsNullOrEmpty(pycnometerVolume))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(pycnometerVolume, out var parsedPycnometerVolume);
            if (!parsedPycnometerVolume.HasValue)
            {
                return result;
            }

            int? precision = NumberHelper.GetPrecision(pycnometerVolume);
            var pycnometerVolume1 = ValueWithPrecision.Create(parsedPycnometerVolume, precision);
            result = MethodsValidation.ValidateDensityDeterminationPycnometerVolume(pycnometerVolume1);

            return result;
        }

        /// <summary>
        /// Validates the pycnometer volume on conductivity determination method settings panel.
        /// </summary>
        /// <param name="pycnometerVolume">Pycnometer volume.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationPycnometerVolume(this ValueWithPrecision pycnometerVolume)
        {
            if (pycnometerVolume == null)
            {
                return null;
            }

            string result = ValidationHelper.ValidateRangeAndPrecision(pycnometerVolume.Value, new decimal(0.001), new decimal(10000), 3);

            return result;
        }

        /// <summary>
        /// Validates the pycnometer weight on specific volume determination method settings panel.
        /// </summary>
        /// <param name="pycnometerWeight">Pycnometer weight.</param>
        /// <param name="pycnometerWeightUnit">Pycnometer weight unit.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationPycnometerWeight(string pycnometerWeight, WeightUnit pycnometerWeightUnit)
        {
            if (string.IsNullOrEmpty(pycnometerWeight))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(pycnometerWeight, out var parsedPycnometerWeight);
            if (!parsedPycnometerWeight.HasValue)
            {
                return result;
            }

            int? precision = NumberHelper.GetPrecision(pycnometerWeight);
            var pycnometerWeight1 = Weight.Create(parsedPycnometerWeight, precision, pycnometerWeightUnit);
            result = MethodsValidation.ValidateDensityDeterminationPycnometerWeight(pycnometerWeight1);

            return result;
        }

        /// <summary>
        /// Validates the pycnometer weight on specific volume determination method settings panel.
        /// </summary>
        /// <param name="pycnometerWeight">Pycnometer weight.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityDeterminationPycnometerWeight(this Weight pycnometerWeight)
        {
            if (pycnometerWeight == null)
            {
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal resolution = loadcellSettings.BalanceResolution;

            decimal minimalWeight = GetMinimalWeight(pycnometerWeight, loadcellSettings, resolution);
            decimal maximalWeight = ValidationHelper.GetMaximalWeight(pycnometerWeight.Unit, loadcellSettings, pycnometerWeight.CustomUnit);
            // Precision comes from the weight unit, and the minimum is one balance resolution
            // converted and rounded into that unit.
            int precision = pycnometerWeight.Unit.GetPrecision();
            string result = ValidationHelper.ValidateRangeAndPrecision(
               pycnometerWeight.Value, minimalWeight, maximalWeight, precision);

            return result;
        }

        /// <summary>
        /// Validates if a method name is correctly formatted.
        /// </summary>
        /// <param name="name">
        /// The name to be validated.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMethodNameFormat(string name)
        {
            // Boundary spaces are reported before length. A name needs 1 to 22 characters.
            return ValidationHelper.ValidateBoundarySpaces(name) ?? ValidationHelper.ValidateTextLength(name, 1, 22);
        }

        private static decimal GetMinimalWeight(Weight pycnometerWeight, ILoadcellSettings loadcellSettings, decimal minimalWeightInDefinitionUnit)
        {
            decimal minimalWeight =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    pycnometerWeight.Unit,
                    minimalWeightInDefinitionUnit,
                    round: true).Value;
            return minimalWeight;
        }

        /// <summary>
        /// Validates the number of measurements by number value.
        /// </summary>
        /// <param name="numberOfMeasurements">
        /// The number of measurements.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateNumberOfMeasurements(int numberOfMeasurements)
        {
            const int Min = 1;
            const int Max = 5000;

            return ValidationHelper.ValidateIntegerValue(numberOfMeasurements, Min, Max);
        }

        /// <summary>
        /// Validates the number of measurements by number string.
        /// </summary>
        /// <param name="numberOfMeasurements">
        /// The number of measurements.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateNumberOfMeasurements(string numberOfMeasurements)
        {
            string result = ValidationHelper.ValidateInteger(numberOfMeasurements, out var numOfMeasurements);
            if (!numOfMeasurements.HasValue)
            {
                return result;
            }

            return ValidateNumberOfMeasurements(numOfMeasurements.Value);
        }

        /// <summary>
        /// Validates if the specified string value for pre tare weight is valid for the specified unit.
        /// </summary>
        /// <param name="preTareWeight">
        /// The pre tare weight.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidatePreTareWeight(string preTareWeight, WeightUnit unit)
        {
            string result = ValidationHelper.ValidateDecimal(preTareWeight, out var prTareWeight);
            if (!prTareWeight.HasValue)
            {
                return result;
            }

            return ValidatePreTareWeight(prTareWeight.Value, unit);
        }

        /// <summary>
        /// Validates if the specified weight value for pre tare translated into receptacle weight value is valid 
        /// for the specified unit.
        /// </summary>
        /// <param name="preTareWeight">
        /// The pre tare weight.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePreTareWeight(Weight preTareWeight)
        {
            if (preTareWeight == null)
            {
                return LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
            }

            return ValidatePreTareWeight(preTareWeight.Value, preTareWeight.Unit);
        }

        private static string ValidatePreTareWeight(decimal preTareWeight, WeightUnit unit)
        {
            // Get Loadcell settings
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // A pre-tare may be zero but may not exceed the balance maximum in the given unit.
            decimal minimumReceptacleWeight = 0;
            decimal maximumReceptacleWeight = ValidationHelper.GetMaximalWeight(unit, loadcellSettings, null);
            string result = ValidateRangeAndPrecisionProvidedByUnit(preTareWeight, unit, null, minimumReceptacleWeight, maximumReceptacleWeight);

            return result;
        }

        /// <summary>
        /// Validates the threshold delay time by number string.
        /// </summary>
        /// <param name="threshold">
        /// The threshold.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnit">
        /// The custom Unit.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateThreshold(string threshold, WeightUnit unit, CustomUnitDefinition customUnit)
        {
            string result = ValidationHelper.ValidateDecimal(threshold, out var thrshold);
            if (!thrshold.HasValue)
            {
                return result;
            }

            return ValidateThreshold(thrshold.Value, unit, customUnit);
        }

        /// <summary>
        /// Validates the threshold delay time by number value.
        /// </summary>
        /// <param name="threshold">
        /// The threshold.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnit">
        /// The custom Unit.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateThreshold(decimal threshold, WeightUnit unit, CustomUnitDefinition customUnit)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The minimum threshold is ten balance resolution steps in the target unit, rounded up
            // to the unit's precision. For example, a resolution of 0.001 g gives 0.01 g.
            decimal resolution = 
                WeightUnit.Gram.ConvertTo(
                    unit, loadcellSettings.BalanceResolution, null, round: false).Value;
            decimal minimalWeight = resolution * 10;
            decimal minimalWeightWithTrailingZeros =
                NumberHelper.RoundUpAndAddUnwantedTrailingZeros(
                    minimalWeight, unit.GetPrecision(customUnit));

            return ValidateRangeAndPrecisionProvidedByUnit(
                threshold,
                unit,
                customUnit,
                minimalWeightWithTrailingZeros,
                ValidationHelper.GetMaximalWeight(unit, loadcellSettings, customUnit));
        }

        /// <summary>
        /// Validates the number of items to feed by number string.
        /// </summary>
        /// <param name="numberOfItemsToFeed">
        /// The number of items to feed.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateAutomaticFeederNumberOfItemsToFeed(string numberOfItemsToFeed)
        {
            string result;
            // Every parse failure, including empty input, is reported as the 1 to 100 range
            // message instead of the parser's own text.
            ValidationHelper.ValidateInteger(numberOfItemsToFeed, out var numItemsToFeed);
            if (!numItemsToFeed.HasValue)
            {
                decimal minNum = 1;
                decimal maxNum = 100;
                result = ValidationHelper.BuildOutOfRangeString(minNum, maxNum);
                return result;
            }

            result = ValidateAutomaticFeederNumberOfItemsToFeed(numItemsToFeed.Value);
            return result;
        }

        /// <summary>
        /// Validates the number of items to feed by number value.
        /// </summary>
        /// <param name="numberOfItemsToFeed">
        /// The number of items to feed.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAutomaticFeederNumberOfItemsToFeed(int numberOfItemsToFeed)
        {
            string result =
                ValidationHelper.ValidateIntegerValue(
                    numberOfItemsToFeed,
                    1,
                    100);
            return result;
        }

        /// <summary>
        /// Validates the number of items to feed by number string.
        /// </summary>
        /// <param name="numberOfItemsToFeed">
        /// The number of items to feed.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateNumberOfItemsToFeedManually(string numberOfItemsToFeed)
        {
            // Manual feed count is optional, so empty input returns null. An entered value must be
            // between 1 and 300.
            if (string.IsNullOrEmpty(numberOfItemsToFeed))
            {
                return null;
            }

            string result = 
                ValidationHelper.ValidateInteger(numberOfItemsToFeed, out var numberOfItemsToFeed1);
            if (!numberOfItemsToFeed1.HasValue)
            {
                return result;
            }

            result = ValidateNumberOfItemsToFeedManually(numberOfItemsToFeed1.Value);
            return result;
        }

        /// <summary>
        /// Validates the number of items to feed by number value.
        /// </summary>
        /// <param name="numberOfItemsToFeed">
        /// The number of items to feed.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateNumberOfItemsToFeedManually(int? numberOfItemsToFeed)
        {
            int min = 1;
            int max = 300;

            if (!numberOfItemsToFeed.HasValue)
            {
                return null;
            }

            string result = ValidationHelper.ValidateIntegerValue(numberOfItemsToFeed.Value, min, max);
            return result;
        }

        /// <summary>
        /// Validates the plausibility limits by int string.
        /// </summary>
        /// <param name="plausibilityLimits">
        /// The plausibility limits.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateAutomaticFeederPlausibilityLimits(string plausibilityLimits)
        {
            string result = 
                ValidationHelper.ValidateInteger(plausibilityLimits, out var plausibilityLimit);
            if (!plausibilityLimit.HasValue)
            {
                return result;
            }

            return ValidateAutomaticFeederPlausibilityLimits(plausibilityLimit.Value);
        }

        /// <summary>
        /// Validates the plausibility limits by int value.
        /// </summary>
        /// <param name="plausibilityLimits">
        /// The plausibility limits.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateAutomaticFeederPlausibilityLimits(int plausibilityLimits)
        {
            string result =
                ValidationHelper.ValidateIntegerValue(plausibilityLimits,
                0,
                100);

            return result;
        }

        /// <summary>
        /// Validates the plausibility limits by int value.
        /// </summary>
        /// <param name="plausibilityLimits">
        /// The plausibility limits.
        /// </param>
        /// <returns>
        /// An error message if there is an error, otherwise a null reference.
        /// </returns>
        public static string ValidateSqcPlausibilityLimits(int plausibilityLimits)
        {
            string result =
                ValidationHelper.ValidateIntegerValue(
                    plausibilityLimits,
                    0,
                    100);

            return result;
        }

        /// <summary>
        /// Validates the plausibility limits by int string.
        /// </summary>
        /// <param name="plausibilityLimits">
        /// The plausibility limits.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateSqcPlausibilityLimits(string plausibilityLimits)
        {
            string result =
                ValidationHelper.ValidateInteger(plausibilityLimits, out var plausibilityLimit);
            if (!plausibilityLimit.HasValue)
            {
                return result;
            }

            return ValidateSqcPlausibilityLimits(plausibilityLimit.Value);
        }

        private static string ValidateRangeAndPrecisionProvidedByUnit(decimal weightValue, WeightUnit unit, CustomUnitDefinition customUnitData, decimal value1, decimal value2)
        {
            // The two bounds may come in either order. When the first is larger, the call repeats
            // with the bounds swapped, so callers can pass (max, min) and still get a correct
            // range check and an error text that shows the lower value first.
            if (value1 > value2)
            {
                return ValidateRangeAndPrecisionProvidedByUnit(weightValue, unit, customUnitData, value2, value1);
            }

            // The range check comes before the precision check, so a value that is both out of
            // range and too precise reports only the range error.
            if (value1 > weightValue || weightValue > value2)
            {
                return ValidationHelper.BuildOutOfRangeString(
                    value1,
                    value2,
                    WeightUnitStringMapper.GetStringValue(unit, customUnitData));
            }

            // Validate precision
            bool result = ValidationHelper.CheckPrecision(weightValue, unit.GetPrecision(customUnitData));
            if (!result)
            {
                return ValidationHelper.BuildMaxPrecisionString(unit, customUnitData);
            }

            return null;
        }

        /// <summary>
        /// Validates the number of samples.
        /// </summary>
        /// <param name="numberOfSamples">The number of samples.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDosingNumberOfSamples(string numberOfSamples)
        {
            string result = ValidationHelper.ValidateMandatoryInput(numberOfSamples);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateInteger(numberOfSamples, out var numOfSamples);
            if (!numOfSamples.HasValue)
            {
                return result;
            }

            result = ValidateDosingNumberOfSamples(numOfSamples.Value);
            return result;
        }

        /// <summary>
        /// Validates the number of samples.
        /// </summary>
        /// <param name="numberOfSamples">The number of samples.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDosingNumberOfSamples(int numberOfSamples)
        {
            return ValidationHelper.ValidateIntegerValue(
                numberOfSamples,
                1,
                300);
        }

        /// <summary>
        /// Validates the stock solution concentration.
        /// </summary>
        /// <param name="concentration">Stock solution concentration to be validated.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateStockSolutionConcentration(string concentration)
        {
            string result = ValidationHelper.ValidateDecimal(concentration, out var stockSolutionConcentration);
            if (!stockSolutionConcentration.HasValue)
            {
                return result;
            }

            result =
                ValidateStockSolutionConcentration(
                    ValueWithPrecision.Create(stockSolutionConcentration.Value));
            return result;
        }

        /// <summary>
        /// Validates the stock solution concentration.
        /// </summary>
        /// <param name="concentration">Stock solution concentration to be validated including the precision used.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateStockSolutionConcentration(ValueWithPrecision concentration)
        {
            if (concentration == null)
            {
                return null;
            }

            string result =
                ValidationHelper.ValidateRangeAndPrecision(concentration.Value, new decimal(0.0001), 10000, 6);
            return result;
        }

        /// <summary>
        /// Validates the stock solution concentration unit.
        /// </summary>
        /// <param name="unit">Stock solution concentration unit to be validated.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateStockSolutionConcentrationUnit(string unit)
        {
            string result = ValidationHelper.ValidateTextLength(unit, 0, 10);
            return result;
        }

        /// <summary>
        /// Validates the dilution factor.
        /// </summary>
        /// <param name="dilutionFactor">The dilution factor.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDilutionFactor(string dilutionFactor)
        {
            string result = ValidationHelper.ValidateInteger(dilutionFactor, out var dilutionFactorValue);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = MethodsValidation.ValidateDilutionFactor(dilutionFactorValue);
            return result;
        }

        /// <summary>
        /// Validates the dilution factor.
        /// </summary>
        /// <param name="dilutionFactor">The dilution factor.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDilutionFactor(int? dilutionFactor)
        {
            if (!dilutionFactor.HasValue)
            {
                return null;
            }

            return ValidationHelper.ValidateIntegerValue(
                dilutionFactor.Value,
                2,
                10000);
        }

        /// <summary>
        /// Validates the concentration tolerance.
        /// </summary>
        /// <param name="concentrationTolerance">The concentration tolerance.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateConcentrationTolerance(string concentrationTolerance)
        {
            string result = ValidationHelper.ValidateDecimal(concentrationTolerance, out var concTolerance);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            var validationSubject = ValueWithPrecision.Create(concTolerance);
            return MethodsValidation.ValidateConcentrationTolerance(validationSubject);
        }

        /// <summary>
        /// Validates the concentration tolerance.
        /// </summary>
        /// <param name="concentrationTolerance">The concentration tolerance.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateConcentrationTolerance(ValueWithPrecision concentrationTolerance)
        {
            if (concentrationTolerance == null)
            {
                return ValidationHelper.ValidateMandatoryInput(null);
            }

            return ValidationHelper.ValidateDecimalValue(
                concentrationTolerance.Value,
                0.1m,
                100.0m,
                1);
        }

        /// <summary>
        /// Validates the purity for solution.
        /// </summary>
        /// <param name="itemTemplate">The item template.</param>
        /// <param name="purity">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string ValidatePurityForSolution(ISolutionItemTemplate itemTemplate, string purity)
        {
            string result = ValidationHelper.ValidateDecimal(purity, out var purityAsDecimal);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return ValidatePurityForSolution(
                itemTemplate, ValueWithPrecision.Create(purityAsDecimal));
        }

        /// <summary>
        /// Validates the purity for solution.
        /// </summary>
        /// <param name="itemTemplate">The item template.</param>
        /// <param name="purity">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string ValidatePurityForSolution(ISolutionItemTemplate itemTemplate, ValueWithPrecision purity)
        {
            SolutionType solutionType = ((ISolutionMethod)itemTemplate.Method).SolutionType;
            SoluteWeightSource source = ((ISolutionMethod)itemTemplate.Method).SoluteWeightSource;

            // A null purity with weighed solute is accepted. Stored records may lack it.
            if (purity == null && source == SoluteWeightSource.Automated)
            {
                // to stay compatible with already stored data
                return null;
            }

            // Diluted stock solutions never carry a purity, and setting one throws instead of
            // returning a message.
            if (solutionType == SolutionType.DilutedStockSolution)
            {
                //// could not be set in UI - just programming tolerance
                if (purity != null)
                {
                    throw new InvalidOperationException(
                        "Purity cannot be set for diluted stock solution");
                }

                return null;
            }

            if (purity == null)
            {
                return ValidationHelper.ValidateMandatoryInput(null);
            }

            return ValidationHelper.ValidateDecimalValue(
                purity.Value,
                new decimal(0.001),
                100,
                3);
        }

        /// <summary>
        /// Validates the purity for solution.
        /// </summary>
        /// <param name="solutionItem">The item.</param>
        /// <param name="purity">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string ValidatePurityForSolution(ISolutionItem solutionItem, string purity)
        {
            // The text is not validated first, so unparsable input becomes a null purity and is
            // judged like a missing value.
            decimal? purityAsDecimal = NumberHelper.ParseDecimal(purity);
            return ValidatePurityForSolution(solutionItem, ValueWithPrecision.Create(purityAsDecimal));
        }

        /// <summary>
        /// Validates the purity for solution.
        /// </summary>
        /// <param name="solutionItem">The item.</param>
        /// <param name="purity">The purity.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string ValidatePurityForSolution(ISolutionItem solutionItem, ValueWithPrecision purity)
        {
            SoluteWeightSource source = ((ISolutionMethod)solutionItem.Task.Method).SoluteWeightSource;

            if (purity == null && source == SoluteWeightSource.Automated)
            {
                // to stay compatible with already stored data
                return null;
            }

            if (purity == null && source == SoluteWeightSource.Manual)
            {
                return ValidationHelper.ValidateMandatoryInput(null);
            }

            return ValidationHelper.ValidateDecimalValue(
                purity.Value,
                new decimal(0.001),
                100,
                3);
        }

        /// <summary>
        /// Validates the molar mass for solution.
        /// </summary>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMassForSolution(string molarMass)
        {
            string result = ValidationHelper.ValidateDecimal(molarMass, out var molarMassAsDecimal);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return MethodsValidation.ValidateMolarMassForSolution(
               ValueWithPrecision.Create(molarMassAsDecimal));
        }

        /// <summary>
        /// Validates the molar mass for solution.
        /// </summary>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMolarMassForSolution(ValueWithPrecision molarMass)
        {
            if (molarMass == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            return ValidationHelper.ValidateDecimalValue(
                molarMass.Value,
                1m,
                10000m,
                5);
        }

        /// <summary>
        /// Validates the density of solution.
        /// </summary>
        /// <param name="density">The density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityOfSolution(string density)
        {
            string result = ValidationHelper.ValidateDecimal(density, out var densityOfSolution);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return ValidateDensityOfSolution(ValueWithPrecision.Create(densityOfSolution));
        }

        /// <summary>
        /// Validates the density of solution.
        /// </summary>
        /// <param name="density">The density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateDensityOfSolution(ValueWithPrecision density)
        {
            if (density == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            return ValidationHelper.ValidateDecimalValue(
                density.Value,
                new decimal(0.01),
                10,
                6);
        }

        /// <summary>
        /// Validates the target value for solution.
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="isVolumetric">if set to <c>true</c> [is volumetric solution].</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetValueSolution(string value, bool isVolumetric)
        {
            if (string.IsNullOrEmpty(value))
            {
                // to stay compatible with already stored data
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(value, out var valueAsDecimal);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return MethodsValidation.ValidateTargetValueSolution(
                ValueWithPrecision.Create(valueAsDecimal), isVolumetric);
        }

        /// <summary>
        /// Validates the target value for solution.
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="isVolumetric">if set to <c>true</c> [is volumetric solution].</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetValueSolution(ValueWithPrecision value, bool isVolumetric)
        {
            if (!isVolumetric)
            {
                return ValidateTargetWeightSolution(value);
            }

            return ValidateTargetVolumeSolution(value);
        }

        private static string ValidateTargetWeightSolution(ValueWithPrecision valueInGram)
        {
            if (valueInGram == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // Weight targets are in gram, from one balance resolution step up to the balance
            // maximum, with gram precision.
            decimal minimum =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.BalanceResolution).Value;
            decimal maximum = 
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.TotalRange.Range.Maximum).Value;
            int precision = WeightUnitExtensions.GetPrecision(WeightUnit.Gram);
            return ValidationHelper.ValidateRangeAndPrecision(
               valueInGram.Value, minimum, maximum, precision);
        }

        private static string ValidateTargetVolumeSolution(ValueWithPrecision volumeInMilliliter)
        {
            if (volumeInMilliliter == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The volume maximum divides the capacity in gram by 0.01. For example, 220 g allows
            // 22000 mL.
            decimal maximum =
                loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram,
                     loadcellSettings.TotalRange.Range.Maximum).Value / new decimal(0.01);

            return ValidationHelper.ValidateRangeAndPrecision(
               volumeInMilliliter.Value,
               0.00005m,
               maximum,
               5);
        }

        /// <summary>
        /// Validates the target weight of solute in automated dosing screen.
        /// </summary>
        /// <param name="targetWeight">The target weight of solute.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetWeightSolute(Weight targetWeight)
        {
            if (targetWeight == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal minimumWeightOfSolute =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    targetWeight.Unit, loadcellSettings.BalanceResolution, targetWeight.CustomUnit).Value;
            // Only a lower bound applies. Anything below one balance resolution step in the
            // target's unit is rejected.
            if (targetWeight.Value < minimumWeightOfSolute)
            {
                return LocalizationHelper.Translate(
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSoluteTooLow}");
            }

            return null;
        }

        /// <summary>
        /// Validates the target concentration.
        /// </summary>
        /// <param name="solutionMethod">The solution method.</param>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(ISolutionMethod solutionMethod, string targetConcentration)
        {
            if (string.IsNullOrEmpty(targetConcentration))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(targetConcentration, out var tagetConcentration);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            var targetConcentrationValue = ValueWithPrecision.Create(tagetConcentration);
            return MethodsValidation.ValidateTargetConcentration(solutionMethod, targetConcentrationValue);
        }

        /// <summary>
        /// Validates the target concentration.
        /// </summary>
        /// <param name="solutionMethod">The solution method.</param>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateTargetConcentration(ISolutionMethod solutionMethod, ValueWithPrecision targetConcentration)
        {
            if (targetConcentration == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            bool isGravimetric = solutionMethod.TargetConcentrationUnitType ==
                                        ConcentrationUnitType.Gravimetric;

            ParameterHelper.ThrowIfNull(_formulationCalculatorFactory, "FormulationCalculatorFactory");
            // Gravimetric maxima lie one step of the eighth decimal below the unit's full scale.
            // For example, gram per gram allows at most 0.99999999.
            int maximalPrecisionForTargetConcentration = 8;
            DosingConcentrationUnit concentrationUnit = solutionMethod.ConcentrationUnit;
            decimal maximalForUnit;
            switch (concentrationUnit)
            {
                case DosingConcentrationUnit.GramPerGram:
                    maximalForUnit =
                        1m -
                        (new decimal(1, 0, 0, false, (byte)maximalPrecisionForTargetConcentration));
                    break;
                case DosingConcentrationUnit.MilligramPerGram:
                    maximalForUnit =
                        1000m -
                        (new decimal(1, 0, 0, false, (byte)maximalPrecisionForTargetConcentration));
                    break;
                case DosingConcentrationUnit.MicrogramPerGram:
                case DosingConcentrationUnit.PartsPerMillion:
                    maximalForUnit =
                        1000000m -
                        (new decimal(1, 0, 0, false, (byte)maximalPrecisionForTargetConcentration));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unknown unit: " + concentrationUnit);
            }

            // The upper bound applies only to gravimetric units. Other units are limited to at
            // most 10 digits in total.
            if (isGravimetric && targetConcentration.Value > maximalForUnit)
            {
                //// 99.99999% accuracy
                return LocalizationHelper.Translate(
                    "{GlobalStatusTooHighValue}",
                    ValidationHelper.GetStringFromDecimal(maximalForUnit),
                    MethodsValueTranslator.Translate(concentrationUnit));
            }

            // At most eight decimals are allowed for every unit type. The check reads the stored
            // precision, not the digits of the value.
            if (targetConcentration.Precision > maximalPrecisionForTargetConcentration)
            {
                return ValidationHelper.BuildMaxPrecisionString(maximalPrecisionForTargetConcentration);
            }

            if (!isGravimetric)
            {
                return ValidationHelper.ValidateNumberOfDigits(targetConcentration.Value, 10);
            }

            return null;
        }

        /// <summary>
        /// Validates the liquid density.
        /// </summary>
        /// <param name="liquidDensity">The liquid density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateLiquidDensity(string liquidDensity)
        {
            string result = ValidationHelper.ValidateMandatoryInput(liquidDensity);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            result = ValidationHelper.ValidateDecimal(liquidDensity, out var liquidDens);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return ValidateLiquidDensity(liquidDens);
        }

        /// <summary>
        /// Validates the liquid density.
        /// </summary>
        /// <param name="liquidDensity">The liquid density.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateLiquidDensity(decimal? liquidDensity)
        {
            if (!liquidDensity.HasValue)
            {
                return LocalizationHelper.Translate("{ValidationMandatoryInput}");
            }

            // The minimum is 1 shifted by DensityLiquidDensityPrecision places, so the range
            // starts at the smallest step that can be entered.
            decimal minValue = NumberHelper.RightShiftDigits(1, MethodsValidation.DensityLiquidDensityPrecision);
            return ValidationHelper.ValidateDecimalValue(
                liquidDensity.Value,
                minValue,
                30,
                MethodsValidation.DensityLiquidDensityPrecision);
        }

        /// <summary>
        /// Validates the package tare weight in specified unit
        /// </summary>
        /// <param name="packageTareWeight">
        /// The package tare weight.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePackagingTareWeight(string packageTareWeight, WeightUnit unit)
        {
            if (string.IsNullOrEmpty(packageTareWeight))
            {
                return null;
            }

            string result = ValidationHelper.ValidateDecimal(packageTareWeight, out var packageTare);
            if (!packageTare.HasValue)
            {
                return result;
            }

            result = ValidatePackagingTareWeight(packageTare.Value, unit);
            return result;
        }

        /// <summary>
        /// Validates the package tare weight in specified unit
        /// </summary>
        /// <param name="packageTareWeight">
        /// The package tare weight.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidatePackagingTareWeight(decimal packageTareWeight, WeightUnit unit)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // A packaging tare uses the same 0 to maximum range as the pre-tare, with precision
            // from the standard unit only.
            return ValidateRangeAndPrecisionProvidedByUnit(packageTareWeight, unit, null, 0, ValidationHelper.GetMaximalWeight(unit, loadcellSettings, null));
        }

        /// <summary>
        /// Validates the position of the sample in the sample pot magazine
        /// </summary>
        /// <param name="samplePosition">The sample position.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateSamplePosition(int? samplePosition)
        {
            if (!samplePosition.HasValue)
            {
                return null;
            }

            string result =
                 ValidationHelper.ValidateIntegerValue(
                     samplePosition.Value,
                     1,
                     30);
            return result;
        }

        /// <summary>
        /// Validates the target volume of solution in weighing item template.
        /// </summary>
        /// <param name="targetVolume">The target volume.</param>
        /// <param name="density">The density value.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMaxTargetVolumeSolution(ValueWithPrecision targetVolume, ValueWithPrecision density)
        {
            if (targetVolume == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            if (density == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal minimum =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.BalanceResolution).Value;
            // The maximum volume is the capacity in gram divided by the density. For example, 220
            // g at density 2 allows at most 110.
            decimal maximum =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.TotalRange.Range.Maximum).Value / density.Value;

            // Only the upper bound is checked here. The message still shows the full range, and
            // the lower bound is checked by ValidateMinTargetVolumeSolution.
            bool condition = targetVolume.Value <= maximum;
            if (!condition)
            {
                return ValidationHelper.BuildOutOfRangeString(minimum, maximum);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Validates the target volume of solution in weighing item template.
        /// </summary>
        /// <param name="targetVolume">The target volume.</param>
        /// <param name="density">The density value.</param>
        /// <returns>An error message if there is an error, otherwise a null reference.</returns>
        public static string ValidateMinTargetVolumeSolution(ValueWithPrecision targetVolume, ValueWithPrecision density)
        {
            if (targetVolume == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            if (density == null)
            {
                // to stay compatible with already stored data
                return null;
            }

            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal minimum =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.BalanceResolution).Value;
            decimal maximum =
                loadcellSettings.DefinitionUnit.ConvertTo(
                    WeightUnit.Gram, loadcellSettings.TotalRange.Range.Maximum).Value / density.Value;

            // Only the lower bound is checked here. The minimum is one resolution step in gram and
            // is not divided by the density.
            bool condition = targetVolume.Value >= minimum;
            if (!condition)
            {
                return ValidationHelper.BuildOutOfRangeString(minimum, maximum);
            }
            else
            {
                return null;
            }
        }
    }
}
