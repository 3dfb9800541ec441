/*
 * Turns string-returning checks from the business-logic validators into boolean results for the
 * GUI, and reports failures on a status bar. Each public wrapper wraps one business-logic check in
 * a lambda and passes it to Validate. Validate runs the check, counts a null result as a pass,
 * and, unless the call is intermediate, hides or shows a warning through the status bar service
 * registered as "StatusBarServiceStandalone". The Guid of the last warning shown is kept in one
 * static field, so a later show or hide acts on that warning only. The tolerance-profile section
 * also collects existing names from both the profile service and the open quality-settings view
 * model, and builds the messages that refuse a deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;

namespace PRIRONOR.DaVinci.Gui
{
   #region GuiValidationHelper.cs

   /// <summary>
   /// Stateless apart from one shared status-bar handle; every member is static, so all screens
   /// that validate through it share the same warning slot.
   /// </summary>
   public static class GuiValidationHelper
   {
       /// <summary>
       /// Handle of the warning most recently shown by ShowValidationMessage. It holds the default
       /// Guid until the first warning is shown, and it is overwritten, not cleared, when a new
       /// warning replaces the old one.
       /// </summary>
       private static Guid _validationStatusBarId;

       #region validation entry point

       /// <summary>
       /// Central step behind every wrapper. The validator returns an error text or null, and only
       /// null counts as a pass, so any non-null string, even an empty one, is treated as an error.
       /// When intermediate is true, for example while the user is still typing, only the boolean
       /// is returned and the status bar is left untouched. When intermediate is false, a pass
       /// hides the tracked warning and a failure shows the error text.
       /// </summary>
       public static bool Validate(Func<string> validator, bool intermediate)
       {
           // The lambda runs here rather than when the wrapper builds it, so any exception from
           // the business-logic check propagates to the wrapper's caller.
           string error = validator();
           if (error == null)
           {
               // A final pass clears a warning left over from an earlier failed check of the same
               // or another field, because all of them share one handle.
               if (!intermediate)
               {
                   HideValidationMessageIfShown();
               }

               return true;
           }

           if (!intermediate)
           {
               ShowValidationMessage(error);
           }

           return false;
       }

       /// <summary>
       /// Hides whatever warning the stored handle refers to. The service is looked up by name on
       /// every call rather than cached. The stored handle is not reset afterwards, so a second
       /// call repeats the same Hide.
       /// </summary>
       public static void HideValidationMessageIfShown()
       {
           IStatusBarService statusBarService = ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone");
           statusBarService.Hide(_validationStatusBarId);
       }

       /// <summary>
       /// Hiding the previous warning before showing the new one keeps at most one validation
       /// warning from this helper visible. Overwriting the handle without that step would leave
       /// the old warning on screen with no way to remove it from here.
       /// </summary>
       public static void ShowValidationMessage(string errorMessage)
       {
           IStatusBarService statusBarService = ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone");
           HideValidationMessageIfShown();

           // The returned handle is stored so that a later final pass, or the next failure, can
           // remove this warning.
           _validationStatusBarId = statusBarService.ShowStatus(StatusBarMode.Warning, errorMessage);
       }

       #endregion

       #region generic validations

       /// <summary>
       /// The generic wrappers below forward their arguments to ValidationHelper unchanged, and
       /// only add the status-bar handling of Validate.
       /// </summary>
       public static bool ValidateMandatoryInput(string input, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateMandatoryInput(input), intermediate);
       }

       public static bool ValidateText(string text, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateTextLength(text), intermediate);
       }

       /// <summary>
       /// Length check with only an upper bound. It delegates to the four-argument overload with a
       /// minimum of 0, so for example a maxTextLength of 20 accepts any length from 0 to 20 as far
       /// as this layer is concerned.
       /// </summary>
       public static bool ValidateTextLength(string text, int maxTextLength, bool intermediate)
       {
           return ValidateTextLength(text, 0, maxTextLength, intermediate);
       }

       public static bool ValidateTextLength(string text, int minTextLength, int maxTextLength, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateTextLength(text, minTextLength, maxTextLength), intermediate);
       }

       /// <summary>
       /// Range bounds are passed through as given; whether they are inclusive and how empty text
       /// is treated is decided by ValidationHelper. The Mandatory variant exists beside this one
       /// to distinguish required input.
       /// </summary>
       public static bool ValidateIntegerValue(string valueText, int minValue, int maxValue, bool intermediate)
       {
           return Validate(() =>
           {
               return ValidationHelper.ValidateIntegerValue(valueText, minValue, maxValue);
           }, intermediate);
       }
       
       public static bool ValidateMandatoryIntegerValue(string valueText, int minValue, int maxValue, bool intermediate)
       {
           return Validate(() =>
           {
               return ValidationHelper.ValidateMandatoryIntegerValue(valueText, minValue, maxValue);
           }, intermediate);
       }
       
       /// <summary>
       /// The overloads with allowedDecimalPlaces add a limit on the number of fractional digits on
       /// top of the min/max range.
       /// </summary>
       public static bool ValidateDecimalValue(string valueText, decimal minValue, decimal maxValue, bool intermediate)
       {
           return Validate(() =>
               ValidationHelper.ValidateDecimalValue(valueText, minValue, maxValue), intermediate);
       }

       public static bool ValidateDecimalValue(string valueText, decimal minValue,
           decimal maxValue, int allowedDecimalPlaces, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateDecimalValue(valueText, minValue, maxValue, allowedDecimalPlaces), intermediate);
       }

       public static bool ValidateMandatoryDecimalValue(string valueText, decimal minValue, decimal maxValue, bool intermediate)
       {
           return Validate(() =>
               ValidationHelper.ValidateMandatoryDecimalValue(valueText, minValue, maxValue), intermediate);
       }

       public static bool ValidateMandatoryDecimalValue(string valueText, decimal minValue,
           decimal maxValue, int allowedDecimalPlaces, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateMandatoryDecimalValue(valueText, minValue, maxValue, allowedDecimalPlaces), intermediate);
       }

       /// <summary>
       /// The Mandatory and Optional positive variants differ only in the ValidationHelper check
       /// they call, which decides how an empty value is treated.
       /// </summary>
       public static bool ValidateMandatoryPositiveDecimalValue(string valueText, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateMandatoryPositiveDecimalValue(valueText), intermediate);
       }

       public static bool ValidateOptionalPositiveDecimalValue(string valueText, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateOptionalPositiveDecimalValue(valueText), intermediate);
       }

       #endregion

       #region methods

       /// <summary>
       /// Weight-related wrappers pass the unit and custom-unit definition along so the business
       /// check can interpret the text in that unit.
       /// </summary>
       public static bool ValidateTolerance(string tolerance, WeightUnit unit, CustomUnitDefinition customUnitData, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateTolerance(tolerance, unit, customUnitData), intermediate);
       }

       public static bool ValidateTargetWeight(string targetWeight, WeightUnit unit, CustomUnitDefinition customUnitData, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateTargetWeight(targetWeight, unit, customUnitData), intermediate);
       }

       /// <summary>
       /// Unlike ValidateTargetWeight, this goes through MethodsValidation and also receives the
       /// template, so the check can depend on that template as well as on the text and unit.
       /// </summary>
       public static bool ValidateTargetWeightOfWeighingItemTemplate(string targetWeight, IWeighingItemTemplate weighingItemTemplate, WeightUnit unit, CustomUnitDefinition customUnitData, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTargetWeightOfWeighingItemTemplate(targetWeight, weighingItemTemplate, unit, customUnitData), intermediate);
       }

       public static bool ValidateAutomaticFeederNumberOfItemsToFeed(string numberOfItemsToFeed, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateAutomaticFeederNumberOfItemsToFeed(numberOfItemsToFeed), intermediate);
       }

       public static bool ValidateNumberOfItemsToFeedManually(string numberOfItemsToFeed, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateNumberOfItemsToFeedManually(numberOfItemsToFeed), intermediate);
       }

       public static bool ValidateAutomaticFeederPlausibilityLimits(string plausibilityLimits, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateAutomaticFeederPlausibilityLimits(plausibilityLimits), intermediate);
       }

       /// <summary>
       /// The third argument of the business check is always passed as null here, so callers of
       /// this wrapper cannot supply it.
       /// </summary>
       public static bool ValidateThreshold(string threshold, WeightUnit unit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateThreshold(threshold, unit, null), intermediate);
       }

       public static bool ValidatePreTareWeight(string preTareWeight, WeightUnit unit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePreTareWeight(preTareWeight, unit), intermediate);
       }

       /// <summary>
       /// The old name is passed along with the new one so the business check can take the current
       /// name of the method into account.
       /// </summary>
       public static bool ValidateMethodName(string newMethodName, string oldMethodName, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateMethodName(newMethodName, oldMethodName), intermediate);
       }

       public static bool ValidateIdentifierName(string identifierName, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateIdentifierName(identifierName), intermediate);
       }

       public static bool ValidateIdentifierValue(string identifierValue, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateIdentifierValue(identifierValue), intermediate);
       }

       public static bool ValidateCommentText(string commentText, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateCommentTextLength(commentText), intermediate);
       }

       public static bool ValidateCustomUnitName(string name, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateCustomUnitName(name), intermediate);
       }

       public static bool ValidateAntistaticIonizerDuration(string duration, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateAntistaticIonizerDuration(duration), intermediate);
       }
       
       public static bool ValidateAntistaticStaticDetectDetectionThreshold(string threshold, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateAntistaticStaticDetectDetectionThreshold(threshold), intermediate);
       }

       /// <summary>
       /// Factor and readability are validated against the chosen formula. Readability takes the
       /// already parsed decimal factor, so the factor should be validated and parsed before the
       /// readability is checked.
       /// </summary>
       public static bool ValidateCustomUnitFactor(CustomUnitFormula formula, string factor, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateCustomUnitFactor(formula, factor), intermediate);
       }

       public static bool ValidateCustomUnitReadability(CustomUnitFormula formula, decimal factor, string readability, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateCustomUnitReadability(formula, factor, readability), intermediate);
       }

       /// <summary>
       /// The simple-formulation and solution wrappers come in pairs of overloads, one for the
       /// method or template and one for the running task or item. The overload is chosen by the
       /// static type of the first argument.
       /// </summary>
       public static bool ValidateFlaskVolume(ISimpleFormulationMethod method, string flaskVolume, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateFlaskVolume(method, flaskVolume), intermediate);
       }

       public static bool ValidateFlaskVolume(ISimpleFormulationTask task, string flaskVolume, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateFlaskVolume(task, flaskVolume), intermediate);
       }

       public static bool ValidateMolarMass(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string molarMass, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateMolarMass(simpleFormulationItemTemplate, molarMass), intermediate);
       }

       public static bool ValidateMolarMass(ISimpleFormulationItem simpleFormulationItem, string molarMass, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateMolarMass(simpleFormulationItem, molarMass), intermediate);
       }

       public static bool ValidatePurity(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string purity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePurity(simpleFormulationItemTemplate, purity), intermediate);
       }

       public static bool ValidatePurity(ISimpleFormulationItem simpleFormulationItem, string purity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePurity(simpleFormulationItem, purity), intermediate);
       }

       /// <summary>
       /// Reference-weight validation receives its unit separately from the text, for both the
       /// method and the task overloads.
       /// </summary>
       public static bool ValidateReferenceWeight(ISimpleFormulationMethod simpleFormulationMethod, string referenceWeight, WeightUnit referenceWeightUnit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateReferenceWeight(simpleFormulationMethod, referenceWeight, referenceWeightUnit), intermediate);
       }   
       
       public static bool ValidateReferenceWeight(ISimpleFormulationTask simpleFormulationTask, string referenceWeight, WeightUnit referenceWeightUnit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateReferenceWeight(simpleFormulationTask, referenceWeight, referenceWeightUnit), intermediate);
       }

       public static bool ValidateTargetConcentration(ISimpleFormulationItemTemplate simpleFormulationItemTemplate, string targetConcentration, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTargetConcentration(simpleFormulationItemTemplate, targetConcentration), intermediate);
       }

       public static bool ValidateTargetConcentration(ISimpleFormulationItem simpleFormulationItem, string targetConcentration, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTargetConcentration(simpleFormulationItem, targetConcentration), intermediate);
       }

       public static bool ValidateReferenceNumberOfPieces(string referenceNumberOfPieces, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateReferenceNumberOfPieces(referenceNumberOfPieces), intermediate);
       }

       public static bool ValidateAverageWeightForOnePiece(string averageWeightForOnePiece, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateAverageWeightForOnePiece(averageWeightForOnePiece), intermediate);
       }

       public static bool ValidateNumberOfMeasurements(string numberOfMeasurements, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateNumberOfMeasurements(numberOfMeasurements), intermediate);
       }

       public static bool ValidateApproximateIntervalBetweenWeights(string approximateIntervalBetweenWeights, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateApproximateIntervalBetweenWeights(approximateIntervalBetweenWeights), intermediate);
       }

       public static bool ValidateTitrationDensity(string density, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTitrationDensity(density), intermediate);
       }

       public static bool ValidateTitrationFactor(string factor, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTitrationFactor(factor), intermediate);
       }

       public static bool ValidateLiquidDensity(string liquidDensity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateLiquidDensity(liquidDensity), intermediate);
       }

       public static bool ValidateDensityDeterminationTemperature(string temperature, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationTemperature(temperature), intermediate);
       }

       public static bool ValidateDensityDeterminationSinkerVolume(string sinkerVolume, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationSinkerVolume(sinkerVolume), intermediate);
       }

       public static bool ValidateDensityDeterminationAuxiliaryLiquidName(string auxiliaryLiquidName, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidName(auxiliaryLiquidName), intermediate);
       }

       public static bool ValidateDensityDeterminationAuxiliaryLiquidDensity(string auxiliaryLiquidDensity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidDensity(auxiliaryLiquidDensity), intermediate);
       }

       public static bool ValidateDensityDeterminationPycnometerVolume(string pycnometerVolume, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationPycnometerVolume(pycnometerVolume), intermediate);
       }

       public static bool ValidateDensityDeterminationPycnometerWeight(string pycnometerWeight, WeightUnit pycnometerWeightUnit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityDeterminationPycnometerWeight(pycnometerWeight, pycnometerWeightUnit), intermediate);
       }

       public static bool ValidateDosingNumberOfSamples(string numberOfSamples, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDosingNumberOfSamples(numberOfSamples), intermediate);
       }

       public static bool ValidateStockSolutionConcentrationUnit(string unit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateStockSolutionConcentrationUnit(unit), intermediate);
       }

       public static bool ValidateStockSolutionConcentration(string concentration, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateStockSolutionConcentration(concentration), intermediate);
       }

       /// <summary>
       /// Solution-method overload of ValidateTargetConcentration. It sits beside the two
       /// simple-formulation overloads and is chosen when an ISolutionMethod is passed.
       /// </summary>
       public static bool ValidateTargetConcentration(ISolutionMethod solutionMethod, string targetConcentration, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTargetConcentration(solutionMethod, targetConcentration), intermediate);
       }

       public static bool ValidateDilutionFactor(string dilutionFactor, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDilutionFactor(dilutionFactor), intermediate);
       }

       public static bool ValidateConcentrationTolerance(string concentrationTolerance, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateConcentrationTolerance(concentrationTolerance), intermediate);
       }

       public static bool ValidatePurityForSolution(ISolutionItemTemplate solutionItemTemplate, string purity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePurityForSolution(solutionItemTemplate, purity), intermediate);
       }

       public static bool ValidatePurityForSolution(ISolutionItem solutionItem, string purity, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePurityForSolution(solutionItem, purity), intermediate);
       }

       public static bool ValidateMolarMassForSolution(string molarMass, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateMolarMassForSolution(molarMass), intermediate);
       }

       public static bool ValidateDensityOfSolution(string density, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateDensityOfSolution(density), intermediate);
       }

       /// <summary>
       /// isVolumetric is forwarded so the business check can validate the target value as either a
       /// volumetric or a non-volumetric target.
       /// </summary>
       public static bool ValidateTargetValueSolution(string targetValue, bool isVolumetric, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidateTargetValueSolution(targetValue, isVolumetric), intermediate);
       }

       public static bool ValidatePackagingTareWeight(string value, WeightUnit weightUnit, bool intermediate)
       {
           return Validate(() => MethodsValidation.ValidatePackagingTareWeight(value, weightUnit), intermediate);
       }

       #endregion

       #region test weights
       
       /// <summary>
       /// The existing test weights are passed with the edited one, so the business check can
       /// compare the new name against the others.
       /// </summary>
       public static bool ValidateTestWeightName(ITestWeight testWeight, string name, IEnumerable<ITestWeight> existingTestWeights, bool intermediate)
       {
           return Validate(() => TestWeightValidation.ValidateTestWeightName(testWeight, name, existingTestWeights), intermediate);
       }

       #endregion
       #region routine test

       public static bool ValidateRoutineTestName(BaseRoutineTest routineTest, string name, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestName(routineTest, name), intermediate);
       }

       /// <summary>
       /// The unit arrives as display text and is mapped to a WeightUnit inside the lambda. That
       /// mapping therefore runs only when Validate invokes the check, and any failure in it
       /// surfaces from there.
       /// </summary>
       public static bool ValidateRoutineTestTareValue(string weight, string weightUnit, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestTareWeight(weight, WeightUnitStringMapper.GetWeightUnit(weightUnit)), intermediate);
       }

       public static bool ValidateMandatoryPositiveWeightValue(string text, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateMandatoryPositiveWeightValue(text), intermediate);
       }

       public static bool ValidateOptionalPositiveWeightValue(string text, bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateOptionalPositiveWeightValue(text), intermediate);
       }

       /// <summary>
       /// Nominal weight and the two tolerances are each checked against the same test step, so the
       /// step passed in supplies the context for all three checks.
       /// </summary>
       public static bool ValidateRoutineTestNominalWeight(string value, WeightTestStep weighingTestStep, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestNominalWeight(value, weighingTestStep), intermediate);
       }

       public static bool ValidateRoutineTestErrorTolerance(string errorToleranceValue, WeightTestStep weighingTestStep, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestErrorTolerance(errorToleranceValue, weighingTestStep), intermediate);
       }

       public static bool ValidateRoutineTestWarningTolerance(string warningToleranceValue, WeightTestStep weighingTestStep, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestWarningTolerance(warningToleranceValue, weighingTestStep), intermediate);
       }

       /// <summary>
       /// Notification time and interval are validated with the routine test itself, so the
       /// business check can take that test into account.
       /// </summary>
       public static bool ValidateRoutineTestNotificationTime(BaseRoutineTest routineTest, string time, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestNotificationTime(routineTest, time), intermediate);
       }

       public static bool ValidateRoutineTestNotificationInterval(BaseRoutineTest routineTest, string interval, bool intermediate)
       {
           return Validate(() => RoutineTestValidation.ValidateRoutineTestNotificationInterval(routineTest, interval), intermediate);
       }

       #endregion

       #region Adjustment

       /// <summary>
       /// Error and warning tolerances are validated as a pair. The two wrappers take the same two
       /// strings in swapped order, with the value being validated first, so each field can be
       /// checked against the other.
       /// </summary>
       public static bool ValidateInternalAdjustmentErrorTolerance(string errorToleranceValue, string warningToleranceValue, bool intermediate)
       {
           return Validate(() => AdjustmentValidation.ValidateInternalAdjustmentErrorTolerance(errorToleranceValue, warningToleranceValue), intermediate);
       }

       public static bool ValidateInternalAdjustmentWarningTolerance(string warningToleranceValue, string errorToleranceValue, bool intermediate)
       {
           return Validate(() => AdjustmentValidation.ValidateInternalAdjustmentWarningTolerance(warningToleranceValue, errorToleranceValue), intermediate);
       }

       #endregion

       #region settings

       #region quality management
       
       /// <summary>
       /// Builds the list of names that would clash, then runs the check through the culture scope
       /// of ToleranceProfileValidator with the usual status-bar reporting.
       /// </summary>
       public static bool ValidateToleranceProfileName(IToleranceProfile selectedToleranceProfile, string name, bool intermediate)
       {            
           var existingNames = GetExistingToleranceProfileNames(selectedToleranceProfile);

           return Validate(() => ToleranceProfileValidator.CultureScope.ValidateToleranceProfileName(name, existingNames), intermediate);
       }

       /// <summary>
       /// Variant for callers that only need the answer. It treats both null and empty results as a
       /// pass and never touches the status bar, so it can run without disturbing any warning on
       /// screen.
       /// </summary>
       public static bool ValidateToleranceProfileNameWithoutShowingValidationMessage(IToleranceProfile selectedToleranceProfile, string name)
       {
           var existingNames = GetExistingToleranceProfileNames(selectedToleranceProfile);

           return string.IsNullOrEmpty(ToleranceProfileValidator.CultureScope.ValidateToleranceProfileName(name, existingNames));
       }

       /// <summary>
       /// Collects the names a tolerance profile must not take. It starts from the persisted
       /// profiles of the service, excluding the one being edited, then adds names from the open
       /// quality-settings view model, which may include unsaved renames or new profiles. Example:
       /// stored A and B with B selected, and view-model entries A, B renamed to C, and new D. A
       /// comes from the service; view-model A is skipped as already present, the C entry is
       /// skipped because it wraps the selected profile, and D is added, giving [A, D].
       /// </summary>
       private static List<string> GetExistingToleranceProfileNames(IToleranceProfile selectedToleranceProfile)
       {
           var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();

           // Exclusion uses != on an interface type, which compares references, so only the exact
           // selected instance is left out, not a profile that merely has the same name.
           var existingNames = toleranceProfileService.ToleranceProfiles.Where(p => p != selectedToleranceProfile).Select(profile => profile.Name).ToList();

           // The lookup may yield no view model, or one of a different type; the as-cast and the
           // null checks that follow then leave only the service names.
           var viewModel =
               NavigationRoot.Instance.GetContextViewModel(ScopeKeys.SystemSettings,
                   ContextKeys.SystemSettingsQuality);
           var settingsViewModel = viewModel as SystemSettingsQualityViewModel;
           if (settingsViewModel != null)
           {
               if (settingsViewModel.ToleranceProfilesViewModel != null)
               {
                   if (settingsViewModel.ToleranceProfilesViewModel.ToleranceProfiles != null)
                   {
                       // Where is evaluated lazily while existingNames grows, so Contains also
                       // sees names added earlier in this same loop. Two unsaved entries with the
                       // same name therefore add it only once.
                       foreach (ToleranceProfileNestedViewModel nestedViewModel in settingsViewModel.ToleranceProfilesViewModel.ToleranceProfiles.Where(
                           vm => !existingNames.Contains(vm.Name) && vm.ToleranceProfile != selectedToleranceProfile))
                       {
                           existingNames.Add(nestedViewModel.Name);
                       }
                   }
               }
           }
           return existingNames;
       }

       /// <summary>
       /// Returns the first reason the profile cannot be deleted, checked in this order: default
       /// profile, referenced by methods, last remaining profile. It returns an empty string, not
       /// null, when deletion is allowed, so callers must test for empty rather than pass this to
       /// Validate.
       /// </summary>
       public static string ValidateStateForDeletion(ToleranceProfileNestedViewModel profile)
       {
           if (profile.IsDefault)
           {
               return LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewCannotDeleteMessageBoxMessage}", profile.Name);
           }

           if (ToleranceProfileValidator.IsReferencedByMethods(profile.ToleranceProfile))
           {
               return BuildMethodContainsToleranceProfileMessage(profile.ToleranceProfile);
           }

           if (ToleranceProfileValidator.IsLastToleranceProfile(profile.ToleranceProfile))
           {
               // When the profile is the last one, the message text comes from the validator's own
               // ValidateForDeletion rather than being built here.
               return ToleranceProfileValidator.ValidateForDeletion(profile.ToleranceProfile);
           }

           return string.Empty;
       }

       /// <summary>
       /// Builds the refusal message listing every weighing method that uses the profile. The
       /// method list is read and filtered while ServiceLock is held, and ToList takes a snapshot
       /// so the loop does not iterate the live collection.
       /// </summary>
       private static string BuildMethodContainsToleranceProfileMessage(IToleranceProfile profile)
       {
           using (new LockScope(ServiceLock.Instance))
           {
               var methodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
               var methods = methodService.Methods.ToList();

               var referencedMethods = methods.Where(m => ToleranceProfileValidator.IsReferencedByMethod(m, profile))
                                              .ToList();

               // The profile name is itself passed through Translate before being placed in the
               // message header.
               string methodContainsThisProfileMessage = LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteReferencedProfile}", LocalizationHelper.Translate(profile.Name));

               foreach (var method in referencedMethods)
               {
                   // Each referencing method adds a line of the form newline, " - 'name'". For
                   // methods M1 and M2 the result is the header followed by "\n - 'M1'\n - 'M2'".
                   methodContainsThisProfileMessage += StringHelper.Format("\n - '{0}'", LocalizationHelper.Translate(method.MethodName));
               }

               return methodContainsThisProfileMessage;
           }
       }       

       /// <summary>
       /// Indicator text rules, checked in order: any colour other than None requires non-empty
       /// text, and text longer than three characters is rejected. Examples: None with null passes;
       /// a colour with "" fails the first rule; any colour with "ABCD" fails the second rule.
       /// </summary>
       public static bool ValidateIndicatorText(IndicatorColor indicatorColor, string text, bool intermediate)
       {
           return Validate(() =>
           {
               if (indicatorColor != IndicatorColor.None && string.IsNullOrEmpty(text))
               {
                   return LocalizationHelper.Translate("{SystemSettingsToleranceProfileIndicatorTextNotSetValidationMessage}");
               }

               // The null guard lets IndicatorColor.None pass with null text, which the first rule
               // allows.
               if (text != null && text.Length > 3)
               {
                   return LocalizationHelper.Translate("{SystemSettingsToleranceProfileIndicatorTextToLongMessage}");
               }

               return null;
           }, intermediate);
       }

       #endregion

       #region interface settings

       /// <summary>
       /// The port text is validated against the caller's min/max range by ValidationHelper.
       /// </summary>
       public static bool ValidateWebServicePort(string port, int minValue, int maxValue,
           bool intermediate)
       {
           return Validate(() => ValidationHelper.ValidateWebServicePort(port, minValue, maxValue), intermediate);
       }

        /// <summary>
        /// The session timeout is required and must fall within the given bounds, so this simply
        /// delegates to the mandatory integer check.
        /// </summary>
        public static bool ValidateServiceSessionTimeoutInMinutes(string sessionTimeoutInMinutes, int minWebServiceSessionTimeoutInMinutes,
            int maxWebServiceSessionTimeoutInMinutes, bool intermediate)
        {
            return ValidateMandatoryIntegerValue(sessionTimeoutInMinutes, minWebServiceSessionTimeoutInMinutes, maxWebServiceSessionTimeoutInMinutes, intermediate);
        }

       #endregion

        #region network settings

        /// <summary>
        /// IP address and subnet mask share the private overload below and differ only in the
        /// localization key passed to ValidationHelper, which lets the business check word its
        /// error for the field in question.
        /// </summary>
        public static bool ValidateIpAddress(string ipAddress, bool mandatory, bool intermediate)
        {
            return ValidateIpAddress(ipAddress, mandatory, "{ValidationIpAddress}", intermediate);
        }
        
        public static bool ValidateServerAddress(string serverAddress, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateServerAddress(serverAddress), intermediate);
        }

        public static bool ValidateSubnetMask(string subnetMask, bool mandatory, bool intermediate)
        {
            return ValidateIpAddress(subnetMask, mandatory, "{ValidationSubnetMask}", intermediate);
        }

        /// <summary>
        /// The mandatory flag is forwarded so that the business check decides whether empty input
        /// is acceptable.
        /// </summary>
        private static bool ValidateIpAddress(string ipAddress, bool mandatory, string validationKey, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateIpAddress(ipAddress, mandatory, validationKey), intermediate);
        }

        public static bool ValidateHostName(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateHostName(value), intermediate);
        }

        #endregion

        #region master data

        /// <summary>
        /// Master-data wrappers forward the single value unchanged; all format rules live in
        /// ValidationHelper.
        /// </summary>
        public static bool ValidateBalanceId(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateBalanceId(value), intermediate);
        }

        public static bool ValidateFilePath(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateFilePath(value), intermediate);
        }

        public static bool ValidateFileName(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateFileName(value), intermediate);
        }

        #endregion

        #region peripherals

        /// <summary>
        /// The selected peripheral is passed with the new name, so the business check can take that
        /// peripheral into account when checking the name.
        /// </summary>
        public static bool ValidatePeripheralName(IPeripheral selectedPeripheral, string name, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidatePeripheralName(selectedPeripheral, name), intermediate);
        }

        /// <summary>
        /// Door aperture and pressure-hold duration are validated purely from their text.
        /// </summary>
        public static bool ValidateDoorAutomationAperture(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidateDoorAutomationAperture(value), intermediate);
        }

        public static bool ValidatePressureHoldDuration(string value, bool intermediate)
        {
            return Validate(() => ValidationHelper.ValidatePressureHoldDuration(value), intermediate);
        }

        #endregion

        #region user management

        /// <summary>
        /// User-management checks are delegated to UserManagementValidation. The group and user
        /// overloads also pass the entity being edited, so the business check can take it into
        /// account.
        /// </summary>
        public static bool ValidateAutomaticLogOffTimeout(string timeout, bool intermediate)
        {
            return Validate(() => UserManagementValidation.ValidateAutomaticLogOffTimeout(timeout), intermediate);
        }

        public static bool ValidateGroupName(IGroup group, string name, bool intermediate)
        {
            return Validate(() => UserManagementValidation.ValidateGroupName(group, name), intermediate);
        }

        public static bool ValidateUserName(IUser user, string name, bool intermediate)
        {
            return Validate(() => UserManagementValidation.ValidateUserName(user, name), intermediate);
        }

        #endregion

        #endregion

        #region SQC
        
        /// <summary>
        /// SQC nominal weight is validated with the SQC weighing-item template, the unit and the
        /// custom-unit data, while the SQC tolerance needs only the unit data.
        /// </summary>
        public static bool ValidateSqcNominalWeight(string nominalWeight, ISqcWeighingItemTemplate weighingItemTemplate, WeightUnit unit, CustomUnitDefinition customUnitData, bool intermediate)
        {
            return Validate(() => MethodsValidation.ValidateSqcNominalWeight(nominalWeight, weighingItemTemplate, unit, customUnitData), intermediate);
        }

        public static bool ValidateSqcTolerance(string tolerance, WeightUnit unit, CustomUnitDefinition customUnitData, bool intermediate)
        {
            return Validate(() => MethodsValidation.ValidateSqcTolerance(tolerance, unit, customUnitData), intermediate);
        }
        #endregion
    }

   #endregion
}
