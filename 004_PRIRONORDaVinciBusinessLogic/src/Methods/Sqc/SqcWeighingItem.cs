/*
 * Represents a weighing result item for the SQC method. Its quick state combines the generic
 * evaluation with an SQC tolerance state that is stored in the entity's Int1 field. After each
 * calculated-property update, it derives a net weight minus packaging tare from the current result
 * and caches that value in grams. Display unit, target weight and SmartTrac availability are fixed
 * rather than user-changeable. A suspend flag lets SetNewNominal write the target weight past the
 * base class's change check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.BusinessLogic.Activation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Helper;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.DeviceInterfaces.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    internal class SqcWeighingItem : WeighingResultItem, IInternalSqcWeighingItem, ISqcWeighingItem
    {
        /// <summary>
        /// Starts from a freshly created default entity, so this overload is for new items built
        /// from an SQC template.
        /// </summary>
        public SqcWeighingItem(ISqcWeighingTask sqcWeighingTask, ISqcWeighingItemTemplate sqcWeighingItemTemplate,
          IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(WeighingItem.CreateAndInitDefaultEntity(), sqcWeighingTask, sqcWeighingItemTemplate,
              weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        /// Wraps an already existing entity, taking the template from the given task rather than
        /// from an explicit argument.
        /// </summary>
        public SqcWeighingItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        /// Property for displaying the method-specific Quick State
        /// </summary>
        public SqcToleranceState SqcToleranceState
        {
            get
            {
                // Int1 holds the enum as an integer, and a null value means no state has been
                // assigned yet, which maps to Undefined.
                int? intToleranceState = Entity.Int1;
                return intToleranceState == null ? SqcToleranceState.Undefined : (SqcToleranceState)intToleranceState;
            }
            set
            {
                // Writing only on a real change keeps property-changed notifications from firing
                // for repeated identical assignments.
                if (SqcToleranceState != value)
                {
                    Entity.Int1 = (int)value;
                    OnPropertyChanged(nameof(SqcToleranceState));
                }
            }
        }

        /// <summary>
        /// The calculation to update the qick state - This is all business logic!!
        /// </summary>
        public void UpdateSqcQuickState()
        {
            // call the generic calculation, with respect to the calculated sqc ranges
            UpdateQuickState();
        }

        /// <summary>
        /// Returns the current result value (net weight) and forces inversion from g to kg or bice versa, if needed.
        /// Result value may be null.
        /// Updated by UpdateCalculatedProperties().
        /// </summary>
        public ResultWeight NetExcludingPackagingTare { get; private set; }

        /// <summary>
        /// Caching the value in g for performance reasons.
        /// </summary>
        public decimal? NetExcludingPackagingTareInGram { get; private set; }

        /// <summary>
        /// Item specific implementation in SQC means calculated sqc ranges
        /// </summary>
        public override bool SupportsItemSpecificQuickState
        {
            get { return true; }
        }

        /// <summary>
        /// Weighing method specific code to set a new nominal weight in a controlled way: This
        /// is needed for automatically determined new values in case the old value was already
        /// surpassed and the weighing item is currently running.
        /// </summary>
        [SuppressMessage("ReSharper", "LocalVariableHidesMember"), Obsolete("Doesn't seem to be used")]
        public void SetNewNominal(Weight newNominalWeight)
        {
            // While this flag is set, ThrowIfChangingIsNotAllowed skips the base check, so the
            // nominal can change even when the item state would otherwise forbid it.
            _resultCheckSuspended = true;
            // The template callback is empty, so only the item entity's target weight changes and
            // the template stays as it was.
            SaveProperty(() => SetTargetWeightOnEntity(newNominalWeight), (IWeighingItemTemplate template) => { });
            _resultCheckSuspended = false;
        }

        #region custom unit

        public override CustomUnitDefinition CustomUnit
        {
            // This is null when there is no template.
            get { return SqcWeighingItemTemplate?.CustomUnit; }
        }

        #endregion

        #region SmartTrac

        protected override bool CanSmartTracAvailabilityBeChanged
        {
            get
            {
                // SmartTrac availability is fixed for SQC items.
                return false;
            }
        }

        #endregion

        #region WeighingItem

        public override bool IsDisplayUnitChangeSupported
        {
            get { return false; }
        }

        public override WeightUnit DisplayUnit
        {
            get
            {
                // A template with any liquid unit forces grams for display, while a template with
                // LiquidUnit.None falls back to the base display unit.
                WeightUnit result = SqcWeighingItemTemplate.LiquidUnit == LiquidUnit.None
                  ? base.DisplayUnit : WeightUnit.Gram;

                return result;
            }
            // The setter always throws, which matches IsDisplayUnitChangeSupported returning
            // false.
            set { throw new InvalidOperationException("The display unit can not be changed for sqc weighing item."); }
        }

        CustomUnitDefinition IWeighingResultItem.CustomUnit
        {
            get { return CustomUnit; }
        }

        public Weight PackagingTare => SqcWeighingItemTemplate?.PackagingTare;

        public ResultWeight ItemWeight
        {
            get
            {
                var template = SqcWeighingItemTemplate;
                if (template == null) return null;
                // Tare handling applies when the template defines a packaging tare or uses a
                // liquid unit, and in either case the tare-adjusted value is returned instead of
                // the raw result net weight.
                var isTare = PackagingTare != null || template.LiquidUnit != LiquidUnit.None;
                return isTare ? NetExcludingPackagingTare : Result == null ? null : Result.NetWeight;
            }
        }

        #endregion

        public override bool CanTargetWeightBeSet
        {
            get
            {
                // Users cannot set the target directly, and SetNewNominal is the only path here
                // that changes it, through SaveProperty.
                return false;
            }
        }

        protected override void ThrowIfChangingIsNotAllowed()
        {
            if (!_resultCheckSuspended)
            {
                base.ThrowIfChangingIsNotAllowed();
            }
        }

        protected override void UpdateCalculatedProperties()
        {
            // The base update runs first, and the tare-adjusted values are then recomputed from
            // whatever Result holds afterwards.
            base.UpdateCalculatedProperties();

            UpdateNetExcludingPackaging();
        }

        private void UpdateNetExcludingPackaging()
        {
            // Recomputed on every update so later result changes refresh both properties.
            // A null result clears both.
            var result = CalculatNetExcludingPackagingTare();
            if (result == null)
            {
                NetExcludingPackagingTare = null;
                NetExcludingPackagingTareInGram = null;
                return;
            }

            // Values already in grams are taken as they are, while other units are converted using
            // the item's custom unit, so a result of 0.5 kg is cached as 500.
            decimal valueInGram = result.Unit == WeightUnit.Gram
              ? result.Value
              : result.Unit.ConvertTo(WeightUnit.Gram, result.Value, CustomUnit).Value;

            NetExcludingPackagingTare = result;
            NetExcludingPackagingTareInGram = valueInGram;
        }

        private ResultWeight CalculatNetExcludingPackagingTare()
        {
            var template = SqcWeighingItemTemplate;
            if (template == null || Result == null) return null;

            // The helper receives the template's display unit, the custom unit and the packaging
            // tare, which may be null, together with the result's net weight.
            var weight = SqcWeightHelper.CalculateNetExcludingPackagingTare(Result.NetWeight, template.DisplayUnit, CustomUnit, PackagingTare);
            // The result carries the stability flag of the original measurement, so an unstable
            // reading stays marked as unstable after tare subtraction.
            var resultWeight = ResultWeight.CreateTerminalCalculated(weight, Result.StableWeight);

            return resultWeight;
        }

        protected override void UpdateQuickState()
        {
            // A false InTolerance is cleared before the base evaluation and restored afterwards,
            // so the base computes its quick state as if no tolerance verdict existed; true and
            // null values pass through unchanged.
            bool reset = false;
            if (Result != null && Result.InTolerance != null)
            {
                if (Result.InTolerance == false)
                {
                    reset = true;
                    Result.InTolerance = null;
                }
            }

            base.UpdateQuickState();
            if (reset)
            {
                Result.InTolerance = false;
            }

            // Excluded and Undefined states are final, and the SQC tolerance state does not
            // override them.
            if (QuickState == QuickState.Excluded || QuickState == QuickState.Undefined) return;
            // For example, a base state of Ok combined with a Marginal SQC state becomes
            // ItemSpecific, while a Marginal state has no effect on any other base state.
            if (QuickState == QuickState.Ok && SqcToleranceState == SqcToleranceState.Marginal)
            {
                QuickState = QuickState.ItemSpecific;
            }

            // A NotOk SQC state forces NotOk whatever the base decided, including Ok or
            // ItemSpecific.
            if (SqcToleranceState == SqcToleranceState.NotOk)
            {
                QuickState = QuickState.NotOk;
            }
        }

        /// <summary>
        /// Validates if a new target weight is valid.
        /// </summary>
        protected override string ValidateTargetWeight(Weight newTargetWeight)
        {
            // The template is passed with an as-cast, so it arrives as null when ItemTemplate is
            // not the concrete SqcWeighingItemTemplate class.
            return MethodsValidation.ValidateSqcNominalWeight(newTargetWeight.Value, ItemTemplate as SqcWeighingItemTemplate, newTargetWeight.Unit, newTargetWeight.CustomUnit);
        }

        protected override string ValidateTolerance(Weight tolerance)
        {
            return MethodsValidation.ValidateSqcTolerance(tolerance.Value, tolerance.Unit, tolerance.CustomUnit);
        }

        /// <summary>
        /// The direct cast throws if the template is a non-null object that does not implement
        /// ISqcWeighingItemTemplate, while a null template yields null.
        /// </summary>
        private ISqcWeighingItemTemplate SqcWeighingItemTemplate => (ISqcWeighingItemTemplate)ItemTemplate;

        /// <summary>
        /// This flag is set only around the save in SetNewNominal and is read by
        /// ThrowIfChangingIsNotAllowed.
        /// </summary>
        private bool _resultCheckSuspended = false;
    }
}
