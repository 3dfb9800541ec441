/*
 * Models one item of a solution preparation that is weighed in two steps: the solute first, then
 * the solvent. Item parameters such as names, concentration, purity, molar mass, density, dilution
 * factor and tolerance are kept in generic entity columns, and a null column falls back to the
 * item template. Each setter validates its value and then refreshes the cached solute target
 * weight, while the solvent target is computed only once step 1 has a net weight. The first result
 * is stored by the base class and the second in ResultOfSecondWeighingStep, and status properties,
 * quick state and concentration checks combine both. When a result is accepted, the effective
 * template-backed values are copied into the entity so that later template edits no longer change
 * this item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;
using NumberHelper = PRIRONOR.DaVinci.Base.Helpers.NumberHelper;
using ValidationHelper = PRIRONOR.DaVinci.BusinessLogic.Helpers.ValidationHelper;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    // Implementation hints:
    // - After a result was made persistent, most methods only work with the item template and the 1st weighed results (because they are immutable).
    internal class SolutionItem : DosingItem, IInternalSolutionItem, IWeighingResultItemWithSecondStep, IWeighingInConfiguration
    {
        /// <summary>
        /// Used only to translate the exclusion comment written when step 1 yields a net weight of
        /// zero or less.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// Computes the solute, solvent and solution weights that the target and predicted values
        /// come from.
        /// </summary>
        private readonly ITargetWeightCalculator _targetWeightCalculator;
        /// <summary>
        /// Computes actual concentrations, significant digits, g/g conversions and the tolerance
        /// check used by ConcentrationState.
        /// </summary>
        private readonly IConcentrationCalculator _concentrationCalculator;
        /// <summary>
        /// Cached, not stored: rebuilt by UpdatedCalculatedTargetWeightSolute whenever target
        /// solution weight, concentration, purity, molar mass, density, dilution factor, display
        /// unit or template values change.
        /// </summary>
        private Weight _targetWeightSolute;
        /// <summary>
        /// Cached, not stored: stays null until step 1 has a result, since it is derived from the
        /// step 1 net weight; rebuilt by UpdateCalculatedTargetWeightSolvent.
        /// </summary>
        private Weight _targetWeightSolvent;

        /// <summary>
        /// Builds a new item on a default entity for the given task and template. The calculators
        /// must be assigned before UpdateCalculatedLocalProperties runs, because that call uses
        /// them to fill the cached solute and solvent targets.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionItem(ISolutionTask solutionTask, ISolutionItemTemplate solutionItemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory,
            IWeighingMethodService weighingMethodService, IFormulationCalculatorFactory formulationCalculatorFactory, ILocalization localization)
            : base(CreateAndInitDefaultEntity(), solutionTask, solutionItemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();
            _concentrationCalculator = formulationCalculatorFactory.CreateConcentrationCalculator();
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            // Fills the cached target weights at once so they are valid before any setter or
            // result runs.
            UpdateCalculatedLocalProperties();
        }

        /// <summary>
        /// Rebuilds an item around an existing entity, for example one loaded from the database;
        /// the same initialisation order as the other constructor applies.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SolutionItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory,
            IWeighingMethodService weighingMethodService, IFormulationCalculatorFactory formulationCalculatorFactory, ILocalization localization)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();
            _concentrationCalculator = formulationCalculatorFactory.CreateConcentrationCalculator();
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            UpdateCalculatedLocalProperties();
        }

        /// <summary>
        /// Result of step 2, the solvent weighing; null until that step is weighed or loaded. The
        /// step 1 result is the base class Result.
        /// </summary>
        public IWeighingResult ResultOfSecondWeighingStep { get; private set; }

        /// <summary>
        /// Returns zero, one or two results in step order, skipping any step that has no result
        /// yet.
        /// </summary>
        public override IEnumerable<IWeighingResult> AllResults
        {
            get
            {
                var results = new List<IWeighingResult>();
                if (Result != null)
                {
                    results.Add(Result);
                }
                if (ResultOfSecondWeighingStep != null)
                {
                    results.Add(ResultOfSecondWeighingStep);
                }
                return results;
            }
        }

        /// <summary>
        /// True only when both the solute and the solvent weighing have a result.
        /// </summary>
        public override bool HasResultForAllWeighingSteps
        {
            get { return HasResult && ResultOfSecondWeighingStep != null; }
        }

        /// <summary>
        /// Null when step 1 has no verdict. Otherwise uses three-valued &amp;: false from step 1
        /// gives false even without step 2, while true from step 1 with no step 2 gives null until
        /// step 2 is weighed.
        /// </summary>
        public override bool? InLevel
        {
            get
            {
                bool? inLevelOfFirstStep = base.InLevel;
                if (!inLevelOfFirstStep.HasValue)
                {
                    return null;
                }

                bool? inLevelOfSecondStep = ResultOfSecondWeighingStep == null ? (bool?) null : ResultOfSecondWeighingStep.InLevel;
                return inLevelOfFirstStep.Value & inLevelOfSecondStep;
            }
        }

        public override bool? BelowMinWeigh
        {
            get
            {
                // Same null rule for step 1 as InLevel, but combined with | instead of &.
                bool? belowMinWeighOfFirstStep = base.BelowMinWeigh;
                if (!belowMinWeighOfFirstStep.HasValue)
                {
                    return null;
                }

                // Three-valued combination with |: true from either step makes the result true,
                // and true from step 1 wins over a missing step 2.
                bool? belowMinWeighOfSecondStep = ResultOfSecondWeighingStep == null ? (bool?) null : ResultOfSecondWeighingStep.BelowMinWeigh;
                return belowMinWeighOfFirstStep.Value | belowMinWeighOfSecondStep;
            }
        }

        /// <summary>
        /// Combined like InLevel: false from either step gives false, and true from step 1 stays
        /// null until step 2 supplies its own value.
        /// </summary>
        public override bool? GwpApproved
        {
            get
            {
                bool? gwpApprovedOfFirstStep = base.GwpApproved;
                if (!gwpApprovedOfFirstStep.HasValue)
                {
                    return null;
                }

                bool? gwpApprovedOfSecondStep = ResultOfSecondWeighingStep == null ? (bool?) null : ResultOfSecondWeighingStep.GwpApproved;
                return gwpApprovedOfFirstStep.Value & gwpApprovedOfSecondStep;
            }
        }

        /// <summary>
        /// Entity column map for this item: String1 solute name, String2 solvent name,
        /// Decimal1/Int1 molar mass, Decimal2/Int2 purity, Decimal3/Int3 target concentration,
        /// Decimal4/Int4 density, Decimal5 tolerance, Int5 dilution factor,
        /// TargetWeight/TargetWeightPrecision target solution weight. A null column means the
        /// template value is shown. The property setter goes through SaveProperty with the
        /// change-allowed check enabled.
        /// </summary>
        public string SubstanceNameSolute
        {
            get { return Entity.String1 ?? SolutionItemTemplate.SubstanceNameSolute; }
            set { SaveProperty(() => SetSubstanceNameSoluteOnEntity(value, true), template => ((ISolutionItemTemplate) template).SubstanceNameSolute = value); }
        }

        /// <summary>
        /// Writes the solute name without checking whether changes are still allowed, unlike the
        /// property setter.
        /// </summary>
        public void SetSubstanceNameSolute(string substanceNameSolute)
        {
            SetSubstanceNameSoluteOnEntity(substanceNameSolute, checkIfChangingIsNotAllowed: false);
        }

        /// <summary>
        /// Shared setter for both entry points. An unchanged value returns before the permission
        /// check, so re-setting the current value never throws. Names are limited to 0 to 20
        /// characters, and a longer name throws ArgumentOutOfRangeException carrying the validation
        /// message.
        /// </summary>
        private void SetSubstanceNameSoluteOnEntity(string substanceNameSolute, bool checkIfChangingIsNotAllowed)
        {
            // Compared with the raw column, not the effective value: setting a name equal to the
            // template value still stores it as an entity override.
            string value = Entity.String1;
            if (substanceNameSolute == value)
            {
                return;
            }

            if (checkIfChangingIsNotAllowed)
            {
                ThrowIfChangingIsNotAllowed();
            }

            string errorMessage = ValidationHelper.ValidateTextLength(substanceNameSolute, minTextLength: 0, maxTextLength: 20);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("substanceNameSolute", errorMessage);
            }

            Entity.String1 = substanceNameSolute;
            OnPropertyChanged("SubstanceNameSolute");
        }

        /// <summary>
        /// Backed by String2 with the template as fallback; it is frozen into the entity only when
        /// the step 2 result is set.
        /// </summary>
        public string SubstanceNameSolvent
        {
            get { return Entity.String2 ?? SolutionItemTemplate.SubstanceNameSolvent; }
            set { SaveProperty(() => SetSubstanceNameSolventOnEntity(value, true), template => ((ISolutionItemTemplate) template).SubstanceNameSolvent = value); }
        }

        /// <summary>
        /// Writes the solvent name without the change-allowed check.
        /// </summary>
        public void SetSubstanceNameSolvent(string substanceNameSolvent)
        {
            SetSubstanceNameSolventOnEntity(substanceNameSolvent, checkIfChangingIsNotAllowed: false);
        }

        /// <summary>
        /// Same rules as the solute name: equal values return early, the permission check is
        /// optional, the length is 0 to 20 characters, and an invalid value throws.
        /// </summary>
        private void SetSubstanceNameSolventOnEntity(string substanceNameSolvent, bool checkIfChangingIsNotAllowed)
        {
            string value = Entity.String2;
            if (substanceNameSolvent == value)
            {
                return;
            }

            if (checkIfChangingIsNotAllowed)
            {
                ThrowIfChangingIsNotAllowed();
            }

            string errorMessage = ValidationHelper.ValidateTextLength(substanceNameSolvent, minTextLength: 0, maxTextLength: 20);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("substanceNameSolvent", errorMessage);
            }

            Entity.String2 = substanceNameSolvent;
            OnPropertyChanged("SubstanceNameSolvent");
        }

        /// <summary>
        /// Effective target solution amount: the entity override or the template value. In
        /// volumetric mode it is treated as a volume, since the spillover check multiplies it by
        /// density.
        /// </summary>
        public ValueWithPrecision TargetWeightSolution
        {
            get { return GetTargetWeightSolutionFromEntity() ?? SolutionItemTemplate.TargetWeightSolution; }
        }

        /// <summary>
        /// The unit is taken from the method and is the same for every item.
        /// </summary>
        public string TargetWeightSolutionUnit
        {
            get { return SolutionMethod.TargetWeightSolutionUnit; }
        }

        /// <summary>
        /// No property setter exists; this goes through SaveProperty so the value can also reach
        /// the template.
        /// </summary>
        public void SetTargetWeightSolution(ValueWithPrecision value)
        {
            SaveProperty(() => SetTargetValueSolutionOnEntity(value), template => ((ISolutionItemTemplate) template).SetTargetWeightSolution(value));
        }

        /// <summary>
        /// ValueWithPrecision.Create turns a null entity value into null, which is what lets
        /// TargetWeightSolution fall back to the template.
        /// </summary>
        private ValueWithPrecision GetTargetWeightSolutionFromEntity()
        {
            decimal? value = Entity.TargetWeight;
            int? precision = Entity.TargetWeightPrecision;
            var targetWeightSolution = ValueWithPrecision.Create(value, precision);
            return targetWeightSolution;
        }

        /// <summary>
        /// Returns early on an equal value, so the permission check and validation run only on real
        /// changes.
        /// </summary>
        private void SetTargetValueSolutionOnEntity(ValueWithPrecision targetValue)
        {
            ValueWithPrecision originalValue = GetTargetWeightSolutionFromEntity();
            if (targetValue == originalValue)
            {
                return;
            }

            ThrowIfChangingIsNotAllowed();

            // A zero target solution amount passes validation only for volumetric concentration
            // units.
            var canBeZero = SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
            string errorMessage = MethodsValidation.ValidateTargetValueSolution(targetValue, canBeZero);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("targetValue", errorMessage);
            }

            if (targetValue == null)
            {
                Entity.TargetWeight = null;
                Entity.TargetWeightPrecision = null;
            }
            else
            {
                Entity.TargetWeight = targetValue.Value;
                Entity.TargetWeightPrecision = targetValue.Precision;
            }
            OnPropertyChanged("TargetWeightSolution");
            // The solute target depends on the target solution amount, so it is recomputed after
            // every stored change.
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Real solution weight in grams, built from both steps' net weights; null until both steps
        /// have results.
        /// </summary>
        public Weight ActualWeightSolution
        {
            get
            {
                if (HasResultForAllWeighingSteps)
                {
                    Weight solutionWeight = _targetWeightCalculator.CalculateWeightOfSolutionInGram(Result.NetWeight, ResultOfSecondWeighingStep.NetWeight);
                    return solutionWeight;
                }
                return null;
            }
        }

        /// <summary>
        /// Expected solution weight in grams once the solute is weighed: the real step 1 net weight
        /// plus the planned solvent target. Null before step 1 or when no solvent target could be
        /// computed.
        /// </summary>
        public Weight PredictedWeightSolution
        {
            get
            {
                if (HasResult && TargetWeightSolvent != null)
                {
                    Weight solutionWeight = _targetWeightCalculator.CalculateWeightOfSolutionInGram(Result.NetWeight, TargetWeightSolvent);
                    return solutionWeight;
                }
                return null;
            }
        }

        /// <summary>
        /// Flags a planned solution that would exceed its target by more than 30 percent. Example:
        /// a target of 100 and a predicted 140 give a ratio of 1.4, so true; a predicted 130 gives
        /// exactly 1.3, so false.
        /// </summary>
        public bool IsSpilloverDetected
        {
            get
            {
                const decimal ALLOWED_EXCESS_FACTOR = 1.3m;
                if (TargetWeightSolution != null && PredictedWeightSolution != null)
                {
                    // Gravimetric targets are already weights. For other unit types the target
                    // amount is multiplied by the density of the solution to turn it into a weight
                    // before the ratio is taken.
                    decimal targetSolutionWeight = SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric ? TargetWeightSolution.Value : TargetWeightSolution.Value * DensityOfSolution.Value;
                    decimal ratio = ((ValueWithPrecision) PredictedWeightSolution).Value / targetSolutionWeight;

                    if (ratio > ALLOWED_EXCESS_FACTOR)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The cached targets are expressed in the display unit, so changing the unit must rebuild
        /// both the solute and the solvent target.
        /// </summary>
        public override WeightUnit DisplayUnit
        {
            get
            {
                return base.DisplayUnit;
            }
            set
            {
                base.DisplayUnit = value;
                UpdatedCalculatedTargetWeightSolute();
                UpdateCalculatedTargetWeightSolvent();
            }
        }

        /// <summary>
        /// Read-only view of the cached solute target; it is also the active target weight for step
        /// 1 through IWeighingInConfiguration.
        /// </summary>
        public Weight TargetWeightSolute
        {
            get
            {
                return _targetWeightSolute;
            }
        }

        /// <summary>
        /// Read-only view of the cached solvent target; it becomes the active target weight for
        /// step 2.
        /// </summary>
        public Weight TargetWeightSolvent
        {
            get
            {
                return _targetWeightSolvent;
            }
        }

        /// <summary>
        /// Allowed deviation used by ConcentrationState. It is not an input to any target weight,
        /// so changing it triggers no recalculation.
        /// </summary>
        public ValueWithPrecision ConcentrationTolerance
        {
            get { return GetConcentrationToleranceFromEntity() ?? SolutionItemTemplate.ConcentrationTolerance; }
            set { SaveProperty(() => SetConcentrationToleranceOnEntity(value), template => ((ISolutionItemTemplate) template).ConcentrationTolerance = value); }
        }

        /// <summary>
        /// Decimal5 has no precision column, so precision is fixed at one digit after the decimal
        /// point.
        /// </summary>
        private ValueWithPrecision GetConcentrationToleranceFromEntity()
        {
            const int digitsAfterTheDecimalPoint = 1;
            var concentrationTolerance = ValueWithPrecision.Create(Entity.Decimal5, digitsAfterTheDecimalPoint);
            return concentrationTolerance;
        }

        private void SetConcentrationToleranceOnEntity(ValueWithPrecision concentrationTolerance)
        {
            ValueWithPrecision originalValue = GetConcentrationToleranceFromEntity();
            if (concentrationTolerance == originalValue)
            {
                return;
            }

            ThrowIfChangingIsNotAllowed();

            string errorMessage = MethodsValidation.ValidateConcentrationTolerance(concentrationTolerance);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("concentrationTolerance", errorMessage);
            }

            if (concentrationTolerance == null)
            {
                Entity.Decimal5 = null;
            }
            else
            {
                // Rounded to one decimal before storing, e.g. 2.34 is stored as 2.3, matching the
                // fixed precision used when reading it back.
                Entity.Decimal5 = NumberHelper.RoundAndAddUnwantedTrailingZeros(concentrationTolerance.Value, digitsAfterTheDecimalPoint: 1);
            }
            OnPropertyChanged("ConcentrationTolerance");
        }

        /// <summary>
        /// Only plain solutions have a target concentration. For a diluted stock solution the
        /// getter returns null, and the concentration comes from the stock concentration and
        /// dilution factor instead.
        /// </summary>
        public ValueWithPrecision TargetConcentration
        {
            get
            {
                if (SolutionMethod.SolutionType != SolutionType.Solution)
                {
                    return null;
                }
                return GetTargetConcentrationFromEntity() ?? SolutionItemTemplate.TargetConcentration;
            }
            set
            {
                SaveProperty(
                    () => SetTargetConcentrationOnEntity(value),
                    template =>
                    {
                        var complexTemplate = (ISolutionItemTemplate) template;
                        complexTemplate.TargetConcentration = value;
                    });
            }
        }

        private ValueWithPrecision GetTargetConcentrationFromEntity()
        {
            decimal? targetConcentrationValue = Entity.Decimal3;
            int? targetConcentrationPrecision = Entity.Int3;
            var targetConcentration = ValueWithPrecision.Create(targetConcentrationValue, targetConcentrationPrecision);
            return targetConcentration;
        }

        /// <summary>
        /// Validation gets the method so it can check the value against the method's concentration
        /// settings; a changed value then refreshes the solute target.
        /// </summary>
        private void SetTargetConcentrationOnEntity(ValueWithPrecision targetConcentration)
        {
            ValueWithPrecision originalValue = GetTargetConcentrationFromEntity();
            if (targetConcentration == originalValue)
            {
                return;
            }

            ThrowIfChangingIsNotAllowed();

            string errorMessage = MethodsValidation.ValidateTargetConcentration(SolutionMethod, targetConcentration);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("targetConcentration", errorMessage);
            }

            if (targetConcentration == null)
            {
                Entity.Decimal3 = null;
                Entity.Int3 = null;
            }
            else
            {
                Entity.Decimal3 = targetConcentration.Value;
                Entity.Int3 = targetConcentration.Precision;
            }
            OnPropertyChanged("TargetConcentration");
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Null until both steps are weighed. Plain solutions use the method's gravimetric unit and
        /// purity, diluted stock solutions use the task's stock concentration, and any other
        /// solution type throws.
        /// </summary>
        public ValueWithPrecision ActualConcentration
        {
            get
            {
                ValueWithPrecision actualConcentration = null;
                if (HasResultForAllWeighingSteps)
                {
                    switch (SolutionMethod.SolutionType)
                    {
                        case SolutionType.Solution:
                            actualConcentration = GetActualConcentrationOfSolution(SolutionMethod.ConcentrationUnit);
                            break;
                        case SolutionType.DilutedStockSolution:
                            actualConcentration = GetActualConcentrationOfDilutedStockSolution();
                            break;
                        default:
                            var errorMessage = string.Format(CultureInfo.InvariantCulture, "Solution type {0} is not supported.", SolutionMethod.SolutionType);
                            throw new ArgumentOutOfRangeException(errorMessage);
                    }
                }
                return actualConcentration;
            }
        }

        private ValueWithPrecision GetActualConcentrationOfSolution(DosingConcentrationUnit gravimetricConcentrationUnit)
        {
            // Purity is passed so the concentration reflects the pure substance content of the
            // solute weighed in step 1.
            ValueWithPrecision actualConcentration = _concentrationCalculator.CalculateConcentrationOfSolution(gravimetricConcentrationUnit, Purity, Result.NetWeight, ResultOfSecondWeighingStep.NetWeight);
            return actualConcentration;
        }

        /// <summary>
        /// The task is cast to ISolutionTask because only it carries the stock solution
        /// concentration.
        /// </summary>
        private ValueWithPrecision GetActualConcentrationOfDilutedStockSolution()
        {
            var solutionTask = (ISolutionTask) Task;
            ValueWithPrecision actualConcentration = _concentrationCalculator.CalculateConcentrationOfDilutedStockSolution(
                solutionTask.StockSolutionConcentration, Result.NetWeight, ResultOfSecondWeighingStep.NetWeight);
            return actualConcentration;
        }

        /// <summary>
        /// Computed only for plain solutions with a volumetric unit configured and both steps
        /// weighed. It first takes the g/g concentration, derives significant digits from the two
        /// net weights, then converts using density and molar mass.
        /// </summary>
        public ValueWithPrecision ActualVolumetricConcentration
        {
            get
            {
                if (SolutionMethod.SolutionType == SolutionType.Solution && SolutionMethod.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None && HasResultForAllWeighingSteps)
                {
                    ValueWithPrecision gravimetricConcentration = GetActualConcentrationOfSolution(DosingConcentrationUnit.GramPerGram);
                    int significantDigits = _concentrationCalculator.GetSignificantDigitsForActualConcentration(Result.NetWeight, ResultOfSecondWeighingStep.NetWeight);

                    ValueWithPrecision volumetricConcentration = _concentrationCalculator.CalculateVolumetricConcentrationOfSolution(
                        SolutionMethod.VolumetricConcentrationUnit, gravimetricConcentration, significantDigits, DensityOfSolution, MolarMass);
                    return volumetricConcentration;
                }
                return null;
            }
        }

        /// <summary>
        /// Null unless both steps are weighed and a target ratio, a tolerance and an actual
        /// concentration exist. The actual value is compared in the unit family of the target
        /// (volumetric or gravimetric). Evaluating the target ratio first means an unsupported
        /// solution type throws even before any result exists.
        /// </summary>
        public ConcentrationState? ConcentrationState
        {
            get
            {
                ValueWithPrecision targetSubstanceToSolutionRatio = GetSubstanceToSolutionTargetRatio();
                ValueWithPrecision actualConcentrationOfCurrentUnit = SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric
                                                                          ? ActualVolumetricConcentration : ActualConcentration;
                if (!HasResultForAllWeighingSteps || targetSubstanceToSolutionRatio == null || ConcentrationTolerance == null || actualConcentrationOfCurrentUnit == null)
                {
                    return null;
                }

                bool isWithinTolerance = _concentrationCalculator.IsConcentrationWithinTolerance(targetSubstanceToSolutionRatio.Value, ConcentrationTolerance.Value, actualConcentrationOfCurrentUnit.Value);
                return (isWithinTolerance ? BusinessLogic.Methods.Solution.ConcentrationState.Ok : BusinessLogic.Methods.Solution.ConcentrationState.NotOk);
            }
        }

        /// <summary>
        /// Int5 override with the template as fallback; it is used only by diluted stock solutions
        /// to derive their target ratios.
        /// </summary>
        public int? DilutionFactor
        {
            get { return GetDilutionFactorFromEntity() ?? SolutionItemTemplate.DilutionFactor; }
            set { SaveProperty(() => SetDilutionFactorOnEntity(value), template => ((ISolutionItemTemplate) template).DilutionFactor = value); }
        }

        private int? GetDilutionFactorFromEntity()
        {
            int? dilutionFactor = Entity.Int5;
            return dilutionFactor;
        }

        /// <summary>
        /// Validation rejects bad factors before storage; a changed value refreshes the solute
        /// target because the diluted ratio is 1 / factor.
        /// </summary>
        private void SetDilutionFactorOnEntity(int? dilutionFactor)
        {
            int? originalValue = GetDilutionFactorFromEntity();
            if (dilutionFactor == originalValue)
            {
                return;
            }

            ThrowIfChangingIsNotAllowed();

            string errorMessage = MethodsValidation.ValidateDilutionFactor(dilutionFactor);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("dilutionFactor", errorMessage);
            }

            Entity.Int5 = dilutionFactor;
            OnPropertyChanged("DilutionFactor");
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Effective purity of the solute; it feeds the solute and solvent targets and the actual
        /// concentration.
        /// </summary>
        public ValueWithPrecision Purity
        {
            get { return GetPurityFromEntity() ?? SolutionItemTemplate.Purity; }
            set { SaveProperty(() => SetPurityOnEntity(value, true), template => ((ISolutionItemTemplate) template).Purity = value); }
        }

        /// <summary>
        /// Writes purity without the change-allowed check.
        /// </summary>
        public void SetPurity(ValueWithPrecision purity)
        {
            SetPurityOnEntity(purity, checkIfChangingIsNotAllowed: false);
        }

        private ValueWithPrecision GetPurityFromEntity()
        {
            var purity = ValueWithPrecision.Create(Entity.Decimal2, Entity.Int2);
            return purity;
        }

        /// <summary>
        /// Validation receives this item as well as the value, so the purity check can use the
        /// item's other settings.
        /// </summary>
        private void SetPurityOnEntity(ValueWithPrecision purity, bool checkIfChangingIsNotAllowed)
        {
            ValueWithPrecision originalValue = GetPurityFromEntity();
            if (purity == originalValue)
            {
                return;
            }

            if (checkIfChangingIsNotAllowed)
            {
                ThrowIfChangingIsNotAllowed();
            }

            string errorMessage = MethodsValidation.ValidatePurityForSolution(this, purity);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("purity", errorMessage);
            }

            if (purity == null)
            {
                Entity.Decimal2 = null;
                Entity.Int2 = null;
            }
            else
            {
                Entity.Decimal2 = purity.Value;
                Entity.Int2 = purity.Precision;
            }
            OnPropertyChanged("Purity");
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Needed for molar volumetric units, both to convert concentrations and to compute the
        /// solute target from a target volume.
        /// </summary>
        public ValueWithPrecision MolarMass
        {
            get { return GetMolarMassFromEntity() ?? SolutionItemTemplate.MolarMass; }
            set { SaveProperty(() => SetMolarMassOnEntity(value, true), template => ((ISolutionItemTemplate) template).MolarMass = value); }
        }

        /// <summary>
        /// Writes molar mass without the change-allowed check.
        /// </summary>
        public void SetMolarMass(ValueWithPrecision molarMass)
        {
            SetMolarMassOnEntity(molarMass, checkIfChangingIsNotAllowed: false);
        }

        private ValueWithPrecision GetMolarMassFromEntity()
        {
            var molarMass = ValueWithPrecision.Create(Entity.Decimal1, Entity.Int1);
            return molarMass;
        }

        /// <summary>
        /// Same pattern as the other parameter setters: early return on equal value, optional
        /// permission check, validation, store value and precision, notify, recalculate the solute
        /// target.
        /// </summary>
        private void SetMolarMassOnEntity(ValueWithPrecision molarMass, bool checkIfChangingIsNotAllowed)
        {
            ValueWithPrecision originalValue = GetMolarMassFromEntity();
            if (molarMass == originalValue)
            {
                return;
            }

            if (checkIfChangingIsNotAllowed)
            {
                ThrowIfChangingIsNotAllowed();
            }

            string errorMessage = MethodsValidation.ValidateMolarMassForSolution(molarMass);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("molarMass", errorMessage);
            }

            if (molarMass == null)
            {
                Entity.Decimal1 = null;
                Entity.Int1 = null;
            }
            else
            {
                Entity.Decimal1 = molarMass.Value;
                Entity.Int1 = molarMass.Precision;
            }
            OnPropertyChanged("MolarMass");
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Needed to convert between volume and weight: spillover check, volumetric concentration
        /// and g/g conversion.
        /// </summary>
        public ValueWithPrecision DensityOfSolution
        {
            get { return GetDensityOfSolutionFromEntity() ?? SolutionItemTemplate.DensityOfSolution; }
            set { SaveProperty(() => SetDensityOfSolutionOnEntity(value, true), template => ((ISolutionItemTemplate) template).DensityOfSolution = value); }
        }

        /// <summary>
        /// Writes density without the change-allowed check.
        /// </summary>
        public void SetDensityOfSolution(ValueWithPrecision densityOfSolution)
        {
            SetDensityOfSolutionOnEntity(densityOfSolution, checkIfChangingIsNotAllowed: false);
        }

        private ValueWithPrecision GetDensityOfSolutionFromEntity()
        {
            var densityOfSolution = ValueWithPrecision.Create(Entity.Decimal4, Entity.Int4);
            return densityOfSolution;
        }

        /// <summary>
        /// Same pattern as purity and molar mass; null clears both the value and the precision
        /// column.
        /// </summary>
        private void SetDensityOfSolutionOnEntity(ValueWithPrecision densityOfSolution, bool checkIfChangingIsNotAllowed)
        {
            ValueWithPrecision originalValue = GetDensityOfSolutionFromEntity();
            if (densityOfSolution == originalValue)
            {
                return;
            }

            if (checkIfChangingIsNotAllowed)
            {
                ThrowIfChangingIsNotAllowed();
            }

            string errorMessage = MethodsValidation.ValidateDensityOfSolution(densityOfSolution);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentOutOfRangeException("densityOfSolution", errorMessage);
            }

            if (densityOfSolution == null)
            {
                Entity.Decimal4 = null;
                Entity.Int4 = null;
            }
            else
            {
                Entity.Decimal4 = densityOfSolution.Value;
                Entity.Int4 = densityOfSolution.Precision;
            }
            OnPropertyChanged("DensityOfSolution");
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Volumetric methods compute the solute weight straight from the target volume,
        /// concentration, purity and, for molar units, molar mass. Other methods use the
        /// solute-to-solution ratio and the gravimetric unit. The result is in the display unit and
        /// may be null when inputs are missing.
        /// </summary>
        private void UpdatedCalculatedTargetWeightSolute()
        {
            if (SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric)
            {
                _targetWeightSolute = _targetWeightCalculator.CalculateSoluteTargetWeightFromTargetVolume(
                    TargetConcentration, SolutionMethod.VolumetricConcentrationUnit, Purity, TargetWeightSolution, DisplayUnit, SolutionMethod.IsVolumetricConcentrationUnitMolar, MolarMass);
            }
            else
            {
                ValueWithPrecision targetSoluteToSolutionRatio = GetSoluteToSolutionTargetRatio();
                _targetWeightSolute = _targetWeightCalculator.CalculateSoluteTargetWeight(targetSoluteToSolutionRatio, SolutionMethod.ConcentrationUnit, Purity, TargetWeightSolution, DisplayUnit);
            }
            // Notification passes setChanged: false; the value is derived and has no entity column
            // of its own.
            OnPropertyChanged("TargetWeightSolute", setChanged: false);
        }

        /// <summary>
        /// Does nothing before step 1 has a result, so the solvent target keeps its previous value
        /// (null on a fresh item). Once step 1 exists, the target comes from the real solute net
        /// weight rather than the planned solute weight.
        /// </summary>
        private void UpdateCalculatedTargetWeightSolvent()
        {
            if (HasResult)
            {
                ValueWithPrecision soluteToSolutionTargetRatio;
                DosingConcentrationUnit gravimetricConcentrationUnit;
                GetGravimetricSoluteToSolutionTargetRatio(out soluteToSolutionTargetRatio, out gravimetricConcentrationUnit);

                _targetWeightSolvent = _targetWeightCalculator.CalculateSolventTargetWeight(
                    soluteToSolutionTargetRatio, gravimetricConcentrationUnit, Purity, Result.NetWeight, DisplayUnit);
                OnPropertyChanged("TargetWeightSolvent", setChanged: false);
            }
        }

        /// <summary>
        /// Always yields a gravimetric ratio. Volumetric targets are converted to g/g and then
        /// reported with GramPerGram as the unit, while gravimetric targets keep the method's
        /// concentration unit.
        /// </summary>
        private void GetGravimetricSoluteToSolutionTargetRatio(out ValueWithPrecision soluteToSolutionTargetRatio, out DosingConcentrationUnit gravimetricConcentrationUnit)
        {
            if (SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric)
            {
                gravimetricConcentrationUnit = DosingConcentrationUnit.GramPerGram;
                // Null when any input the conversion needs is missing; molar mass is required only
                // for molar volumetric units.
                if (TargetConcentration == null || DensityOfSolution == null || (SolutionMethod.IsVolumetricConcentrationUnitMolar && MolarMass == null))
                {
                    soluteToSolutionTargetRatio = null;
                }
                else
                {
                    soluteToSolutionTargetRatio = _concentrationCalculator.CalculateGramPerGramFromVolumetricConcentration(SolutionMethod.VolumetricConcentrationUnit, TargetConcentration, DensityOfSolution, MolarMass);
                }
            }
            else
            {
                soluteToSolutionTargetRatio = GetSoluteToSolutionTargetRatio();
                gravimetricConcentrationUnit = SolutionMethod.ConcentrationUnit;
            }
        }

        /// <summary>
        /// Ratio of what is weighed in step 1 to the final solution. For a plain solution this is
        /// the target concentration; for a diluted stock solution it is the share of stock
        /// solution, 1 / dilution factor.
        /// </summary>
        private ValueWithPrecision GetSoluteToSolutionTargetRatio()
        {
            SolutionType solutionType = SolutionMethod.SolutionType;
            switch (solutionType)
            {
                case SolutionType.Solution:
                    return TargetConcentration;
                case SolutionType.DilutedStockSolution:
                    return CalculateSoluteToDilutedSolutionTargetRatio();
                default:
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, "Solution type {0} is not supported.", solutionType);
                    throw new NotSupportedException(errorMessage);
            }
        }

        /// <summary>
        /// Ratio of the dissolved substance to the final solution, used to judge the actual
        /// concentration. For a diluted stock solution it is the stock concentration divided by the
        /// dilution factor.
        /// </summary>
        private ValueWithPrecision GetSubstanceToSolutionTargetRatio()
        {
            SolutionType solutionType = SolutionMethod.SolutionType;
            switch (solutionType)
            {
                case SolutionType.Solution:
                    return TargetConcentration;
                case SolutionType.DilutedStockSolution:
                    return CalculateSubstanceToDilutedSolutionTargetRatio();
                default:
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, "Solution type {0} is not supported.", solutionType);
                    throw new NotSupportedException(errorMessage);
            }
        }

        /// <summary>
        /// Example: a dilution factor of 10 gives 0.1, meaning one part stock solution per ten
        /// parts diluted solution. Null when the factor or the target solution amount is missing.
        /// </summary>
        private ValueWithPrecision CalculateSoluteToDilutedSolutionTargetRatio()
        {
            if (DilutionFactor == null || TargetWeightSolution == null)
            {
                return null;
            }

            decimal decimalValue = 1 / (decimal) DilutionFactor.Value;
            var soluteToDilutedSolution = ValueWithPrecision.Create(decimalValue);
            return soluteToDilutedSolution;
        }

        /// <summary>
        /// Example: a stock concentration of 5 and a dilution factor of 10 give 0.5 in the stock
        /// concentration's unit. Null when either input is missing.
        /// </summary>
        private ValueWithPrecision CalculateSubstanceToDilutedSolutionTargetRatio()
        {
            var solutionTask = (ISolutionTask) Task;
            ValueWithPrecision stockSolutionConcentration = solutionTask.StockSolutionConcentration;
            if (DilutionFactor == null || stockSolutionConcentration == null)
            {
                return null;
            }

            decimal decimalValue = stockSolutionConcentration.Value / (decimal) DilutionFactor.Value;
            var stockSolutionToDilutedSolution = ValueWithPrecision.Create(decimalValue);
            return stockSolutionToDilutedSolution;
        }

        /// <summary>
        /// The template and method are always cast to their solution-specific interfaces; a
        /// different type would throw InvalidCastException.
        /// </summary>
        private ISolutionItemTemplate SolutionItemTemplate
        {
            get { return (ISolutionItemTemplate) ItemTemplate; }
        }

        private ISolutionMethod SolutionMethod
        {
            get { return (ISolutionMethod) Task.Method; }
        }

        /// <summary>
        /// Runs the base recalculation first, then refreshes the solution-specific cached targets.
        /// </summary>
        protected override void UpdateCalculatedProperties()
        {
            base.UpdateCalculatedProperties();
            UpdateCalculatedLocalProperties();
        }

        /// <summary>
        /// Solute before solvent; the solvent recalculation does nothing until step 1 has a result.
        /// </summary>
        private void UpdateCalculatedLocalProperties()
        {
            UpdatedCalculatedTargetWeightSolute();
            UpdateCalculatedTargetWeightSolvent();
        }

        /// <summary>
        /// The target weight is always derived from the solution parameters, so it cannot be set
        /// directly.
        /// </summary>
        public override bool CanTargetWeightBeSet
        {
            get { return false; }
        }

        /// <summary>
        /// The target weight is not written back as a plain value; WriteBackToItemTemplate writes
        /// the target solution amount instead.
        /// </summary>
        protected override bool HasTargetWeightToBeWrittenBackToTemplate
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The input is turned into a list because it is searched here and then passed to the base
        /// class. The step 2 entity is matched to a dosing head result by id; SingleOrDefault
        /// throws if two match. Without a match a plain result is built. The base call then loads
        /// the remaining step.
        /// </summary>
        public override void LoadResultForAllWeighingSteps(IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
        {
            List<ResultEntity> resultEntitiesList = resultEntities.ToList();
            ResultEntity step2ResultEntity = resultEntitiesList.FirstOrDefault(entity => entity.WeighingStepNumber == 2);
            if (step2ResultEntity != null)
            {
                DosingHeadResultEntity dosingHeadResultEntity = dosingHeadResultEntities.SingleOrDefault(entity => entity.ResultId == step2ResultEntity.EntityId);
                ResultOfSecondWeighingStep = dosingHeadResultEntity != null
                                                 ? ItemComponentFactory.CreateDosingWeighingResult(this, step2ResultEntity, dosingHeadResultEntity)
                                                 : ItemComponentFactory.CreateResult(this, step2ResultEntity);
            }
            base.LoadResultForAllWeighingSteps(resultEntitiesList, dosingHeadResultEntities);
        }

        /// <summary>
        /// Once step 1 has a result, the current step is step 2, so this returns the second result,
        /// which may still be null.
        /// </summary>
        public override IWeighingResult GetResultForCurrentWeighingStep()
        {
            if (Result != null)
            {
                return ResultOfSecondWeighingStep;
            }
            return base.GetResultForCurrentWeighingStep();
        }

        /// <summary>
        /// Change notifications are suspended around the whole step so listeners get one bulked
        /// update, and the finally block resumes them even when setting fails.
        /// </summary>
        public override void SetResultForCurrentWeighingStep(IWeighingResult result)
        {
            SuspendChangedNotifications();

            try
            {
                if (Result == null)
                {
                    // Parameters are frozen before the result is stored, so the item keeps the
                    // values it was weighed with even if the template changes later.
                    FreezeSpecificItemParameters();
                    base.SetResultForCurrentWeighingStep(result);
                    // A solute net weight of zero or less cannot give a usable solution, so the
                    // item is excluded and given a translated explanatory comment instead of
                    // continuing to step 2.
                    if (((ValueWithPrecision) result.NetWeight).Value <= 0)
                    {
                        Excluded = true;
                        Comment = _localization.Translate("{WeighingItemExclusionCommentSolutionPreparationInvalidResult}");
                    }
                }
                else
                {
                    // Only the solvent name is frozen here; the other parameters were already
                    // frozen at step 1.
                    FreezeSubstanceNameSolvent();
                    SetResultForSecondWeighingStep(result);
                    // Completion is checked only after step 2, because step 1 alone leaves the
                    // item unfinished.
                    CheckAndNotifyItemCompletedDelayedIfSuspended();
                }
            }
            finally
            {
                ResumeChangedNotificationsBulked();
            }
        }

        /// <summary>
        /// Propagates template edits to an item that is not yet weighed; deleted, already weighed
        /// and excluded items keep their values. For methods without predefined items, each changed
        /// value's entity override is cleared so the new template value shows through. Names and
        /// tolerance are not handled here.
        /// </summary>
        protected override void ApplyItemTemplateChanges(IWeighingItemTemplate oldTemplate, IWeighingItemTemplate newTemplate)
        {
            base.ApplyItemTemplateChanges(oldTemplate, newTemplate);

            var oldSolutionTemplate = (ISolutionItemTemplate) oldTemplate;
            var newSolutionTemplate = (ISolutionItemTemplate) newTemplate;
            if (IsDeleted || HasResult || Excluded)
            {
                return;
            }

            // With predefined items the entity overrides are kept and only a notification is
            // raised for each changed value.
            bool freezeOldValues = !oldTemplate.Method.PredefinedItems;

            bool recalculate = false;
            if (oldSolutionTemplate.TargetWeightSolution != newSolutionTemplate.TargetWeightSolution)
            {
                if (freezeOldValues)
                {
                    Entity.TargetWeight = null;
                    Entity.TargetWeightPrecision = null;
                }

                OnPropertyChanged("TargetWeightSolution");
                recalculate = true;
            }
            if (oldSolutionTemplate.MolarMass != newSolutionTemplate.MolarMass)
            {
                if (freezeOldValues)
                {
                    Entity.Decimal1 = null;
                    Entity.Int1 = null;
                }
                OnPropertyChanged("MolarMass");
                recalculate = true;
            }
            if (oldSolutionTemplate.Purity != newSolutionTemplate.Purity)
            {
                if (freezeOldValues)
                {
                    Entity.Decimal2 = null;
                    Entity.Int2 = null;
                }
                OnPropertyChanged("Purity");
                recalculate = true;
            }
            if (oldSolutionTemplate.TargetConcentration != newSolutionTemplate.TargetConcentration)
            {
                if (freezeOldValues)
                {
                    Entity.Decimal3 = null;
                    Entity.Int3 = null;
                }
                OnPropertyChanged("TargetConcentration");
                recalculate = true;
            }
            if (oldSolutionTemplate.DensityOfSolution != newSolutionTemplate.DensityOfSolution)
            {
                if (freezeOldValues)
                {
                    Entity.Decimal4 = null;
                    Entity.Int4 = null;
                }
                OnPropertyChanged("DensityOfSolution");
                recalculate = true;
            }
            if (oldSolutionTemplate.DilutionFactor != newSolutionTemplate.DilutionFactor)
            {
                if (freezeOldValues)
                {
                    Entity.Int5 = null;
                }

                OnPropertyChanged("DilutionFactor");
                recalculate = true;
            }
            // The solute target is recalculated once, however many values changed.
            if (recalculate)
            {
                UpdatedCalculatedTargetWeightSolute();
            }
        }

        /// <summary>
        /// Copies each effective value, whether entity override or template fallback, into the
        /// entity. Values that resolve to null are skipped, except the solute name and dilution
        /// factor, which are copied as they are. Tolerance is copied without rounding.
        /// </summary>
        private void FreezeSpecificItemParameters()
        {
            Entity.String1 = SubstanceNameSolute;
            Entity.Int5 = DilutionFactor;
            if (ConcentrationTolerance != null)
            {
                Entity.Decimal5 = ConcentrationTolerance.Value;
            }
            if (TargetConcentration != null)
            {
                Entity.Decimal3 = TargetConcentration.Value;
                Entity.Int3 = TargetConcentration.Precision;
            }
            if (Purity != null)
            {
                Entity.Decimal2 = Purity.Value;
                Entity.Int2 = Purity.Precision;
            }
            if (MolarMass != null)
            {
                Entity.Decimal1 = MolarMass.Value;
                Entity.Int1 = MolarMass.Precision;
            }
            if (DensityOfSolution != null)
            {
                Entity.Decimal4 = DensityOfSolution.Value;
                Entity.Int4 = DensityOfSolution.Precision;
            }
        }

        /// <summary>
        /// Writes the effective target solution amount, so a template-only value is also stored on
        /// the entity.
        /// </summary>
        protected override void EnsureTargetWeightIsSetOnEntity()
        {
            if (TargetWeightSolution != null)
            {
                Entity.TargetWeight = TargetWeightSolution.Value;
                Entity.TargetWeightPrecision = TargetWeightSolution.Precision;
            }
            else
            {
                Entity.TargetWeight = null;
                Entity.TargetWeightPrecision = null;
            }
        }

        /// <summary>
        /// Called when the step 2 result is accepted, freezing the solvent name as weighed.
        /// </summary>
        private void FreezeSubstanceNameSolvent()
        {
            Entity.String2 = SubstanceNameSolvent;
        }

        /// <summary>
        /// Links the result to this item and marks it as step 2 before storing it; the
        /// recalculation then refreshes derived values such as the solvent target and quick state.
        /// </summary>
        private void SetResultForSecondWeighingStep(IWeighingResult result)
        {
            var internalResult = result as IInternalWeighingResult;
            if (internalResult != null)
            {
                internalResult.SetItem(this);
                internalResult.WeighingStepNumber = 2;
            }
            ResultOfSecondWeighingStep = internalResult;
            OnPropertyChanged("ResultOfSecondWeighingStep");
            UpdateCalculatedProperties();
        }

        /// <summary>
        /// A dosing head entity means the result came from a dosing head and needs the dosing
        /// result type.
        /// </summary>
        protected override IInternalWeighingResult CreateResult(ResultEntity resultEntity, DosingHeadResultEntity dosingHeadResultEntity)
        {
            return dosingHeadResultEntity == null
                       ? ItemComponentFactory.CreateResult(this, resultEntity)
                       : ItemComponentFactory.CreateDosingWeighingResult(this, resultEntity, dosingHeadResultEntity);
        }

        /// <summary>
        /// A plain result is used only for step 1 when the method says the solute weight is entered
        /// manually; step 2 and automatic solute weighing always use a dosing result.
        /// </summary>
        public override IWeighingResult CreateNewResult()
        {
            IWeighingResult result;
            var solventWeighedManually = Result == null && SolutionMethod.SoluteWeightSource == SoluteWeightSource.Manual;
            if (solventWeighedManually)
            {
                result = base.CreateNewResult();
            }
            else
            {
                result = ItemComponentFactory.CreateDosingWeighingResult();
            }
            return result;
        }

        /// <summary>
        /// Step 1 dominates: any non-Ok state there wins. If step 2 is undefined the item shows
        /// step 1's Ok; a non-Ok step 2 wins next. With both steps Ok, the item is Ok only when the
        /// concentration is within tolerance, and a null concentration state gives NotOk.
        /// </summary>
        protected override void UpdateQuickState()
        {
            QuickState quickStateStep1 = CalculateQuickState(Result);
            if (quickStateStep1 != QuickState.Ok)
            {
                QuickState = quickStateStep1;
                return;
            }

            QuickState quickStateStep2 = CalculateQuickState(ResultOfSecondWeighingStep);
            if (quickStateStep2 == QuickState.Undefined)
            {
                QuickState = quickStateStep1;
                return;
            }
            if (quickStateStep2 != QuickState.Ok)
            {
                QuickState = quickStateStep2;
                return;
            }

            ConcentrationState? concentrationState = ConcentrationState;
            QuickState = concentrationState == BusinessLogic.Methods.Solution.ConcentrationState.Ok && concentrationState != null ? QuickState.Ok : QuickState.NotOk;
        }

        /// <summary>
        /// Adds the solution-specific fields to the base write-back. Purity, molar mass, density
        /// and tolerance are not written here.
        /// </summary>
        public override void WriteBackToItemTemplate(IInternalWeighingItemTemplate template)
        {
            base.WriteBackToItemTemplate(template);
            var solutionTemplate = (ISolutionItemTemplate) template;
            solutionTemplate.SubstanceNameSolute = SubstanceNameSolute;
            solutionTemplate.SubstanceNameSolvent = SubstanceNameSolvent;
            solutionTemplate.TargetConcentration = TargetConcentration;
            solutionTemplate.DilutionFactor = DilutionFactor;
            solutionTemplate.SetTargetWeightSolution(TargetWeightSolution);
        }

        /// <summary>
        /// Active target for the weighing device: the solute target before step 1, then the solvent
        /// target. Read under the service lock, returning null once the item is disposed.
        /// </summary>
        Weight IWeighingInConfiguration.TargetWeight
        {
            get
            {
                Weight targetWeight = ServiceLock.Instance.DoSafe(() =>
                {
                    if (IsDisposed)
                    {
                        return (Weight) null;
                    }
                    return HasResult ? TargetWeightSolvent : TargetWeightSolute;
                });
                return targetWeight;
            }
        }
    }
}
