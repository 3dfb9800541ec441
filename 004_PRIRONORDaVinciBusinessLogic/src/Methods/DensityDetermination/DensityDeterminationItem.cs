/*
 * Models one density-determination item of a weighing task: it holds the item's parameters, takes
 * one or two balance results and derives density and solid volume from them. The determination
 * type, read from the task's method at construction, decides which parameters exist (sinker
 * volume, auxiliary liquid, or pycnometer volume and weight) and whether a second weighing step is
 * needed, which is only the case for the solid type. Parameter getters read the entity's generic
 * fields and fall back to the item template; setters validate, write the entity and raise change
 * notifications. When the first result is set, the effective parameters are copied into the
 * entity; after each result the density is recomputed and an implausible item is excluded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing.Robotic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    /// <summary>
    /// Extends the weighing result item with an optional second result (step 2) and combines both
    /// steps in the state properties below; the first step always goes through the base class's
    /// Result.
    /// </summary>
    internal class DensityDeterminationItem : WeighingResultItem, IDensityDeterminationItem, IWeighingResultItemWithSecondStep
    {
        /// <summary>
        /// Decimal places that GetSolidVolume passes to EnsurePrecision for the returned solid
        /// volume.
        /// </summary>
        private const int SolidVolumePrecision = 5;

        /// <summary>
        /// Multiplies the weighed quantity whenever air density compensation is on, in the sinker
        /// and pycnometer density formulas and in the compensated solid volume formula.
        /// </summary>
        private const decimal BalanceCorrectionFactor = 0.99985m;

        /// <summary>
        /// Air density in g/cm³, subtracted from the liquid density and added back to the result in
        /// the compensated formulas.
        /// </summary>
        private const decimal AirDensityInGramPerCubicCentimeter = 0.0012m;
        /// <summary>
        /// Sentinel returned by the calculators and by GetDensity when no meaningful density can be
        /// formed; it is negative, so ValidateDensity treats it as invalid.
        /// </summary>
        private const decimal InvalidDensityValue = -1m;
        /// <summary>
        /// Upper limit in g/cm³: any computed density above it is replaced by InvalidDensityValue
        /// before unit conversion.
        /// </summary>
        private const decimal MaxExpectedDensityInGramPerCubicCentimeter = 21.5m;

        /// <summary>
        /// Set once by InitializeInstance from the task's method and never changed afterwards; all
        /// availability checks and the density switch depend on it.
        /// </summary>
        private DensityDeterminationType _determinationType;

        /// <summary>
        /// Builds a new item from a fresh default entity and the item template, then reads the
        /// determination type from the task.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DensityDeterminationItem(IDensityDeterminationTask task, IDensityDeterminationItemTemplate itemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService) :
            base(CreateAndInitDefaultEntity(), task, itemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
            InitializeInstance();
        }

        /// <summary>
        /// Wraps an existing entity, for example one loaded from the database, and reads the
        /// determination type from the task in the same way.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DensityDeterminationItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService) :
            base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
            InitializeInstance();
        }

        #region Overrides of WeighingItem

        /// <summary>
        /// Result of the liquid weighing for the solid type; stamped with step number 2 when set or
        /// loaded and disposed in ReleaseResources.
        /// </summary>
        public IWeighingResult ResultOfSecondWeighingStep { get; private set; }
        /// <summary>
        /// True only for the solid type; fixed in InitializeInstance, so
        /// SetResultForCurrentWeighingStep routes the second result here.
        /// </summary>
        public bool IsSecondWeighingStepRequired { get; private set; }

        /// <summary>
        /// Lists the first result and then the second one, skipping whichever is null, so the
        /// sequence is empty before any weighing.
        /// </summary>
        public override IEnumerable<IWeighingResult> AllResults
        {
            get
            {
                var allResults = new List<IWeighingResult>();

                if (Result != null)
                {
                    allResults.Add(Result);
                }

                if (ResultOfSecondWeighingStep != null)
                {
                    allResults.Add(ResultOfSecondWeighingStep);
                }

                return allResults;
            }
        }

        /// <summary>
        /// A solid item counts as complete only once both results exist; other types need just the
        /// first.
        /// </summary>
        public override bool HasResultForAllWeighingSteps
        {
            get
            {
                if (!HasResult)
                {
                    return false;
                }

                if (IsSecondWeighingStepRequired && ResultOfSecondWeighingStep == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// With two steps, the level state is known only when both steps report one, and it is true
        /// only if both are true; an unknown value in either step makes the whole state null.
        /// </summary>
        public override bool? InLevel
        {
            get
            {
                bool? firstStepInLevel = base.InLevel;
                if (!IsSecondWeighingStepRequired)
                {
                    return firstStepInLevel;
                }
                if (!firstStepInLevel.HasValue)
                {
                    return null;
                }

                // The second result may still be missing between the two weighings, which is
                // reported as unknown rather than as failing.
                bool? secondStepInLevel = ResultOfSecondWeighingStep == null ? (bool?)null : ResultOfSecondWeighingStep.InLevel;
                if (!secondStepInLevel.HasValue)
                {
                    return null;
                }

                return firstStepInLevel.Value && secondStepInLevel.Value;
            }
        }

        /// <summary>
        /// Combined with OR: the item is below the minimum weight if either step was, but the value
        /// stays null while either step is unknown.
        /// </summary>
        public override bool? BelowMinWeigh
        {
            get
            {
                bool? firstStepBelowMinWeigh = base.BelowMinWeigh;
                if (!IsSecondWeighingStepRequired)
                {
                    return firstStepBelowMinWeigh;
                }
                if (!firstStepBelowMinWeigh.HasValue)
                {
                    return null;
                }

                bool? secondStepBelowMinWeigh = ResultOfSecondWeighingStep == null ? (bool?)null : ResultOfSecondWeighingStep.BelowMinWeigh;
                if (!secondStepBelowMinWeigh.HasValue)
                {
                    return null;
                }

                return firstStepBelowMinWeigh.Value || secondStepBelowMinWeigh.Value;
            }
        }

        /// <summary>
        /// Combined with AND like InLevel: approval for the item needs approval for both steps, and
        /// null propagates from either step.
        /// </summary>
        public override bool? GwpApproved
        {
            get
            {
                bool? firstStepGwpApproved = base.GwpApproved;
                if (!IsSecondWeighingStepRequired)
                {
                    return firstStepGwpApproved;
                }
                if (!firstStepGwpApproved.HasValue)
                {
                    return null;
                }

                bool? secondStepGwpApproved = ResultOfSecondWeighingStep == null ? (bool?)null : ResultOfSecondWeighingStep.GwpApproved;
                if (!secondStepGwpApproved.HasValue)
                {
                    return null;
                }

                return firstStepGwpApproved.Value && secondStepGwpApproved.Value;
            }
        }

        /// <summary>
        /// Density items fix these options: SmartTrac availability, target weight and target
        /// tolerances cannot be changed on them.
        /// </summary>
        protected override bool CanSmartTracAvailabilityBeChanged
        {
            get { return false; }
        }

        public override bool CanTargetWeightBeSet
        {
            get { return false; }
        }

        public override bool CanTargetTolerancesBeSet
        {
            get { return false; }
        }

        #endregion

        #region Temperature

        /// <summary>
        /// Reads the entity's Decimal5 passed through EnsurePrecision(1) and falls back to the
        /// template's temperature when the entity holds none.
        /// </summary>
        public decimal? Temperature
        {
            get
            {
                decimal? value = Entity.Decimal5;
                return value.HasValue ? value.EnsurePrecision(1) : DensityDeterminationItemTemplate.Temperature;
            }
            set
            {
                decimal? oldValue = Temperature;
                // Decimal equality ignores trailing zeros, so 20.0 and 20.00 compare equal; only
                // the precision then differs and a notification with false as the second argument
                // is raised instead of a store.
                if (oldValue == value)
                {
                    if (oldValue.GetPrecision() != value.GetPrecision())
                    {
                        OnPropertyChanged("Temperature", false);
                    }

                    return;
                }

                // The no-change case above returns before this check, so assigning an equal value
                // never throws even when changes are not allowed.
                ThrowIfChangingIsNotAllowed();

                var message = value.ValidateDensityDeterminationTemperature();
                if (!string.IsNullOrEmpty(message))
                {
                    throw new ArgumentOutOfRangeException("value", message);
                }

                Entity.Decimal5 = value;
                OnPropertyChanged("Temperature");

                // Distilled water density is derived from the temperature, so a temperature change
                // also changes AuxiliaryLiquidDensity and its listeners must be told.
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    OnPropertyChanged("AuxiliaryLiquidDensity");
                }
            }
        }

        #endregion

        #region SinkerVolume

        private bool IsSinkerAvailable
        {
            get { return _determinationType == DensityDeterminationType.Sinker; }
        }

        /// <summary>
        /// Only the sinker type has a sinker volume; other types always read null. The value and
        /// its precision are kept in two entity fields, Decimal1 and Int2, and the template value
        /// is used while Decimal1 is empty.
        /// </summary>
        public ValueWithPrecision SinkerVolume
        {
            get
            {
                if (!IsSinkerAvailable)
                {
                    return null;
                }

                decimal? decimalValue = Entity.Decimal1;
                if (decimalValue.HasValue)
                {
                    int? precision = Entity.Int2;
                    var valueWithPrecision = ValueWithPrecision.Create(decimalValue, precision);
                    return valueWithPrecision;
                }

                return DensityDeterminationItemTemplate.SinkerVolume;
            }
            set
            {
                var oldValue = SinkerVolume;
                if (oldValue == value)
                {
                    return;
                }

                // Assigning null on another type passes this check and simply clears both fields.
                if (!IsSinkerAvailable && value != null)
                {
                    throw new InvalidOperationException("Sinker is not available for determination type " + _determinationType);
                }

                ThrowIfChangingIsNotAllowed();

                var message = value.ValidateDensityDeterminationSinkerVolume();
                if (!string.IsNullOrEmpty(message))
                {
                    throw new ArgumentOutOfRangeException("value", message);
                }

                // Value and precision are written or cleared together so the getter never sees one
                // without the other.
                if (value != null)
                {
                    Entity.Decimal1 = value.Value;
                    Entity.Int2 = value.Precision;
                }
                else
                {
                    Entity.Decimal1 = null;
                    Entity.Int2 = null;
                }

                OnPropertyChanged("SinkerVolume");
            }
        }

        #endregion

        #region AuxiliaryLiquid

        /// <summary>
        /// Only the solid type has an auxiliary liquid; the enum is stored as an int in Int1 and
        /// the template's liquid is used when it is empty.
        /// </summary>
        public AuxiliaryLiquid? AuxiliaryLiquid
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                AuxiliaryLiquid? auxiliaryLiquid = (AuxiliaryLiquid?)Entity.Int1;
                return auxiliaryLiquid ?? DensityDeterminationItemTemplate.AuxiliaryLiquid;
            }
            set
            {
                var oldValue = AuxiliaryLiquid;
                if (oldValue == value)
                {
                    return;
                }

                if (!IsAuxiliaryLiquidAvailable && value.HasValue)
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " + _determinationType);
                }

                ThrowIfChangingIsNotAllowed();

                // Switching liquid clears the custom name and density so values entered for the
                // previous liquid are not carried over; the template values apply again until new
                // ones are set.
                Entity.Int1 = (int?)value;
                ResetCustomAuxiliaryLiquidProperties();
                OnPropertyChanged("AuxiliaryLiquid");
            }
        }

        private bool IsAuxiliaryLiquidAvailable
        {
            get { return _determinationType == DensityDeterminationType.Solid; }
        }

        #endregion

        #region AuxiliaryLiquidName

        /// <summary>
        /// Distilled water always shows the translated enum name and ignores stored text; for other
        /// liquids a non-empty String1 wins, otherwise the template name is returned.
        /// </summary>
        public string AuxiliaryLiquidName
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    return MethodsValueTranslator.Translate(AuxiliaryLiquid.Value);
                }

                string auxiliaryLiquidName = Entity.String1;
                if (!string.IsNullOrEmpty(auxiliaryLiquidName))
                {
                    return auxiliaryLiquidName;
                }

                return DensityDeterminationItemTemplate.AuxiliaryLiquidName;
            }
            set
            {
                var oldValue = AuxiliaryLiquidName;
                if (oldValue == value)
                {
                    return;
                }

                if (!IsAuxiliaryLiquidAvailable && !string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " + _determinationType);
                }

                // The name of distilled water comes from the translation, so renaming it is
                // refused regardless of the value given.
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    throw new InvalidOperationException("Name of distilled water can't be changed");
                }

                ThrowIfChangingIsNotAllowed();

                var message = value.ValidateDensityDeterminationAuxiliaryLiquidName();
                if (!string.IsNullOrEmpty(message))
                {
                    throw new ArgumentOutOfRangeException("value", message);
                }

                Entity.String1 = value;
                OnPropertyChanged("AuxiliaryLiquidName");
            }
        }

        #endregion

        #region AuxiliaryLiquidDensity

        /// <summary>
        /// For distilled water the density is looked up from the current temperature and is null
        /// while no temperature exists; for other liquids Decimal2 (through EnsurePrecision(5)) or
        /// else the template density is used.
        /// </summary>
        public decimal? AuxiliaryLiquidDensity
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    if (!Temperature.HasValue)
                    {
                        return null;
                    }
                    decimal destilledWaterDensity = DestilledWaterDensity.GetForTemperature(Temperature.Value);
                    return destilledWaterDensity;
                }

                decimal? decimalValue = Entity.Decimal2;
                if (decimalValue.HasValue)
                {
                    return decimalValue.EnsurePrecision(5);
                }

                return DensityDeterminationItemTemplate.AuxiliaryLiquidDensity;
            }
            set
            {
                var oldValue = AuxiliaryLiquidDensity;
                if (oldValue == value)
                {
                    // As with Temperature, an equal value with different decimal places only
                    // triggers a notification with false and is not stored.
                    if (oldValue.GetPrecision() != value.GetPrecision())
                    {
                        OnPropertyChanged("AuxiliaryLiquidDensity", false);
                    }

                    return;
                }

                if (!IsAuxiliaryLiquidAvailable && value.HasValue)
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " + _determinationType);
                }

                // The distilled water density is computed from temperature, so writing it directly
                // is refused.
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    throw new InvalidOperationException("Density of destilled water can't be changed");
                }

                ThrowIfChangingIsNotAllowed();

                var message = value.ValidateDensityDeterminationAuxiliaryLiquidDensity();
                if (!string.IsNullOrEmpty(message))
                {
                    throw new ArgumentOutOfRangeException("value", message);
                }

                Entity.Decimal2 = value;
                OnPropertyChanged("AuxiliaryLiquidDensity");
            }
        }

        #endregion

        #region PycnometerVolume

        private bool IsPycnometerAvailable
        {
            get { return _determinationType == DensityDeterminationType.Pycno; }
        }

        /// <summary>
        /// Only the pycnometer type has a pycnometer volume, stored as value in Decimal3 and
        /// precision in Int3, with the template value as fallback while Decimal3 is empty.
        /// </summary>
        public ValueWithPrecision PycnometerVolume
        {
            get
            {
                if (!IsPycnometerAvailable)
                {
                    return null;
                }

                decimal? decimalValue = Entity.Decimal3;
                if (decimalValue.HasValue)
                {
                    int? precision = Entity.Int3;
                    var valueWithPrecision = ValueWithPrecision.Create(decimalValue, precision);
                    return valueWithPrecision;
                }

                return DensityDeterminationItemTemplate.PycnometerVolume;
            }
            set
            {
                var oldValue = PycnometerVolume;
                if (oldValue == value)
                {
                    return;
                }

                if (!IsPycnometerAvailable && value != null)
                {
                    throw new InvalidOperationException("Pycnometer is not available for determination type " + _determinationType);
                }

                ThrowIfChangingIsNotAllowed();

                var message = value.ValidateDensityDeterminationPycnometerVolume();
                if (!string.IsNullOrEmpty(message))
                {
                    throw new ArgumentOutOfRangeException("value", message);
                }

                if (value != null)
                {
                    Entity.Decimal3 = value.Value;
                    Entity.Int3 = value.Precision;
                }
                else
                {
                    Entity.Decimal3 = null;
                    Entity.Int3 = null;
                }

                OnPropertyChanged("PycnometerVolume");
            }
        }

        #endregion

        #region PycnometerWeight

        /// <summary>
        /// Only the pycnometer type has an empty pycnometer weight; it is stored as value,
        /// precision and unit in Decimal4, Int4 and Int5, with the template weight as fallback
        /// while Decimal4 is empty.
        /// </summary>
        public Weight PycnometerWeight
        {
            get
            {
                if (!IsPycnometerAvailable)
                {
                    return null;
                }

                decimal? decimalValue = Entity.Decimal4;
                if (decimalValue.HasValue)
                {
                    int? precision = Entity.Int4;
                    // The unit is stored as an int but converted through ushort in a checked
                    // context, so a stored value outside the ushort range throws OverflowException
                    // instead of wrapping.
                    WeightUnit? unit = (WeightUnit?)checked((ushort?)Entity.Int5);
                    var weight = Weight.Create(decimalValue, precision, unit);
                    return weight;
                }

                return DensityDeterminationItemTemplate.PycnometerWeight;
            }
            set
            {
                var oldValue = PycnometerWeight;
                if (oldValue == value)
                {
                    return;
                }

                if (!IsPycnometerAvailable && value != null)
                {
                    throw new InvalidOperationException("Pycnometer is not available for determination type " + _determinationType);
                }

                ThrowIfChangingIsNotAllowed();

                if (value != null)
                {
                    // The weight must be in a unit the task can display; otherwise the setter
                    // throws without a message before the value check runs.
                    var allowedUnits = Task.AvailableDisplayUnits;
                    if (!allowedUnits.Contains(value.Unit))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    var message = value.ValidateDensityDeterminationPycnometerWeight();
                    if (!string.IsNullOrEmpty(message))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }
                    Entity.Decimal4 = value.Value;
                    Entity.Int4 = value.Precision;
                    // All three fields are written together so the getter can rebuild the weight
                    // with its original unit and precision.
                    Entity.Int5 = (int)value.Unit;
                }
                else
                {
                    Entity.Decimal4 = null;
                    Entity.Int4 = null;
                    Entity.Int5 = null;
                }

                OnPropertyChanged("PycnometerWeight");
            }
        }

        #endregion

        #region Density

        /// <summary>
        /// Computed on every read by GetDensity; null means not yet computable, and -1 marks an
        /// implausible result.
        /// </summary>
        public decimal? Density
        {
            get
            {
                decimal? density = GetDensity();
                return density;
            }
        }

        /// <summary>
        /// Unit of the density is taken from the method, not from the item; GetDensity converts its
        /// g/cm³ result into it.
        /// </summary>
        public DensityUnit DensityUnit
        {
            get
            {
                var unit = DensityDeterminationMethod.DensityUnit;
                return unit;
            }
        }

        #endregion

        #region SolidVolume

        /// <summary>
        /// Computed on every read by GetSolidVolume and only meaningful for the solid type once
        /// both results and a liquid density exist.
        /// </summary>
        public decimal? SolidVolume
        {
            get
            {
                decimal? volume = GetSolidVolume();
                return volume;
            }
        }

        #endregion

        #region SolidInAirWeight

        /// <summary>
        /// For the solid type the first step is the weighing in air, so its net weight is exposed
        /// here.
        /// </summary>
        public ResultWeight SolidInAirWeight
        {
            get
            {
                if (_determinationType != DensityDeterminationType.Solid)
                {
                    return null;
                }

                if (Result == null)
                {
                    return null;
                }

                var weight = Result.NetWeight;
                return weight;
            }
        }

        #endregion SolidInAirWeight

        #region SolidInLiquidWeight

        /// <summary>
        /// For the solid type the second step is the weighing in the auxiliary liquid, so its net
        /// weight is exposed here.
        /// </summary>
        public ResultWeight SolidInLiquidWeight
        {
            get
            {
                if (_determinationType != DensityDeterminationType.Solid)
                {
                    return null;
                }

                if (ResultOfSecondWeighingStep == null)
                {
                    return null;
                }

                var weight = ResultOfSecondWeighingStep.NetWeight;
                return weight;
            }
        }

        #endregion SolidInLiquidWeight

        #region LiquidDisplacedBySinkerWeight

        /// <summary>
        /// The sinker calculation requires a negative net weight (it negates it and rejects
        /// anything not positive), so the displaced liquid weight is shown as the inverted net
        /// weight.
        /// </summary>
        public ResultWeight LiquidDisplacedBySinkerWeight
        {
            get
            {
                if (_determinationType != DensityDeterminationType.Sinker)
                {
                    return null;
                }

                if (Result == null)
                {
                    return null;
                }

                var netWeight = Result.NetWeight;
                var invertedNetWeight = ResultWeight.CreateInvertedFrom(netWeight);
                return invertedNetWeight;
            }
        }

        #endregion LiquidDisplacedBySinkerWeight

        #region PycnometerContentWeight

        /// <summary>
        /// Gross net weight minus the empty pycnometer, both in the pycnometer weight's unit.
        /// Example: a net weight of 60 g with a 35 g pycnometer gives 25 g of content. The Weight
        /// is created without an explicit precision.
        /// </summary>
        public Weight PycnometerContentWeight
        {
            get
            {
                if (_determinationType != DensityDeterminationType.Pycno)
                {
                    return null;
                }

                if (Result == null || PycnometerWeight == null)
                {
                    return null;
                }

                var weightUnit = PycnometerWeight.Unit;
                var netWeightInTargetUnit = Result.NetWeight.ConvertTo(weightUnit);
                var valueInTargetUnit = netWeightInTargetUnit.Value - PycnometerWeight.Value;
                var pyncnometerContentWeight = Weight.Create(valueInTargetUnit, weightUnit);
                return pyncnometerContentWeight;
            }
        }

        #endregion PycnometerContentWeight

        #region Density and SolidVolume

        /// <summary>
        /// Casts the base item template; valid because density items are constructed with or for
        /// density templates and methods.
        /// </summary>
        private IDensityDeterminationItemTemplate DensityDeterminationItemTemplate
        {
            get { return (IDensityDeterminationItemTemplate)ItemTemplate; }
        }

        private IDensityDeterminationMethod DensityDeterminationMethod
        {
            get { return (IDensityDeterminationMethod)DensityDeterminationItemTemplate.Method; }
        }

        /// <summary>
        /// Runs under the service lock so the density is read while results and parameters are not
        /// being changed by another lock holder. A null density (results still missing) counts as
        /// valid; only zero or negative values, including the -1 sentinel, are invalid.
        /// </summary>
        public bool ValidateDensity()
        {
            using (var lockScope = new LockScope(ServiceLock.Instance))
            {
                decimal? density = Density;
                bool isValid = !density.HasValue || density.Value > 0;
                return isValid;
            }
        }

        /// <summary>
        /// Called after every result is set: an implausible density excludes the item and sets its
        /// comment to a braced key, but an item that is already excluded keeps its existing
        /// comment.
        /// </summary>
        private void ValidateDensityAndExcludeItemIfNotPlausible()
        {
            using (var lockScope = new LockScope(ServiceLock.Instance))
            {
                bool isDensityValid = ValidateDensity();
                if (isDensityValid)
                {
                    return;
                }

                if (Excluded)
                {
                    return;
                }

                Excluded = true;
                Comment = "{WeighingItemExclusionCommentDensityOutsidePlausibility}";
            }
        }

        /// <summary>
        /// Writes the entity fields directly instead of going through the setters, so no validation
        /// or change-permission check is applied while the liquid is being switched.
        /// </summary>
        private void ResetCustomAuxiliaryLiquidProperties()
        {
            Entity.String1 = null;
            OnPropertyChanged("AuxiliaryLiquidName");
            Entity.Decimal2 = null;
            OnPropertyChanged("AuxiliaryLiquidDensity");
        }

        /// <summary>
        /// Returns null while the item is disposed or a required result is missing. Otherwise the
        /// type-specific calculator yields g/cm³; values above 21.5 or not above zero become -1,
        /// which is returned unconverted. A valid value is converted to the method's DensityUnit
        /// and passed through EnsurePrecision with the method's DensityValueDecimalPlaces.
        /// </summary>
        private decimal? GetDensity()
        {
            if (IsDisposed)
            {
                return null;
            }

            if (Result == null)
            {
                return null;
            }

            if (IsSecondWeighingStepRequired && ResultOfSecondWeighingStep == null)
            {
                return null;
            }

            decimal density;
            switch (_determinationType)
            {
                case DensityDeterminationType.Pycno:
                    density = CalculateDensityPycnometerInGramPerCubicCentimeter();
                    break;
                case DensityDeterminationType.Sinker:
                    density = CalculateDensitySinkerInGramPerCubicCentimeter();
                    break;
                case DensityDeterminationType.Solid:
                    density = CalculateDensitySolidInGramPerCubicCentimeter();
                    break;
                // Any determination type other than the three handled here is rejected rather than
                // producing a density.
                default:
                    throw new InvalidOperationException("Unknown determination type: " + _determinationType);
            }

            // The calculators also return -1 for bad inputs, which is caught by the not-above-zero
            // test and passed on as -1.
            bool isDensityTooBig = density > MaxExpectedDensityInGramPerCubicCentimeter;
            bool isDensityInvalid = density <= 0;
            if (isDensityTooBig || isDensityInvalid)
            {
                return InvalidDensityValue;
            }

            ValueWithPrecision convertedDensiy = DensityUnit.GramPerCubicCentimeter.ConvertTo(DensityUnit, density);
            int decimalPlaces = DensityDeterminationMethod.DensityValueDecimalPlaces;
            decimal value = convertedDensiy.Value.EnsurePrecision(decimalPlaces);
            return value;
        }

        /// <summary>
        /// Needs a positive pycnometer weight and volume, otherwise returns -1. Density is the
        /// content weight in grams divided by the volume. Example: net weight 60 g, pycnometer 35
        /// g, volume 25 cm³ gives 25 / 25 = 1.0 g/cm³ before any compensation.
        /// </summary>
        private decimal CalculateDensityPycnometerInGramPerCubicCentimeter()
        {
            if (PycnometerWeight == null || PycnometerWeight.Value <= 0 || PycnometerVolume == null || PycnometerVolume.Value <= 0)
            {
                return InvalidDensityValue;
            }

            decimal pycnometerWeightInGram = PycnometerWeight.ConvertTo(WeightUnit.Gram).Value;
            // Uses the unrounded net weight so the subtraction is not affected by display rounding
            // of the result.
            decimal netWeightInGramWithoutRounding = GetNetWeightValueInGramWithoutRounding(Result);
            decimal pycnometerContentWeightInGram = netWeightInGramWithoutRounding - pycnometerWeightInGram;
            // A filled pycnometer that weighs no more than the empty one gives no content, so -1
            // is returned instead of a zero or negative density.
            if (pycnometerContentWeightInGram <= 0)
            {
                return InvalidDensityValue;
            }
            decimal pycnometerVolumeInCubicCentimeter = PycnometerVolume.Value; // PycnometerVolume is already in cm³
            decimal uncorrectedDensity = pycnometerContentWeightInGram / pycnometerVolumeInCubicCentimeter;    // g / cm³

            decimal correctedDensity = ApplyAirDensityCompensationForLiquidIfRequired(uncorrectedDensity);
            return correctedDensity;
        }

        /// <summary>
        /// The net weight of the sinker reading must be negative: it is negated and divided by the
        /// sinker volume. Example: net weight -9.982 g with a 10 cm³ sinker gives 0.9982 g/cm³
        /// before compensation.
        /// </summary>
        private decimal CalculateDensitySinkerInGramPerCubicCentimeter()
        {
            if (SinkerVolume == null || SinkerVolume.Value <= 0)
            {
                return InvalidDensityValue;
            }

            decimal inverseNetWeightInGram = -GetNetWeightValueInGramWithoutRounding(Result);
            if (inverseNetWeightInGram <= 0)
            {
                return InvalidDensityValue;
            }
            decimal sinkerVolumeInCubicCentimeter = SinkerVolume.Value; // Sinker Volume is already in cm³
            decimal uncorrectedDensity = inverseNetWeightInGram / sinkerVolumeInCubicCentimeter;    // g / cm³

            decimal correctedDensity = ApplyAirDensityCompensationForLiquidIfRequired(uncorrectedDensity);
            return correctedDensity;
        }

        /// <summary>
        /// Applies factor times density plus air density when the method enables compensation.
        /// Example: 0.9982 becomes 0.99985 × 0.9982 + 0.0012 = 0.99925027 g/cm³; without
        /// compensation the value is returned unchanged.
        /// </summary>
        private decimal ApplyAirDensityCompensationForLiquidIfRequired(decimal uncompensatedDensity)
        {
            if (!DensityDeterminationMethod.AirDensityCompensation)
            {
                return uncompensatedDensity;
            }

            decimal compensatedDensity = BalanceCorrectionFactor * uncompensatedDensity + AirDensityInGramPerCubicCentimeter;
            return compensatedDensity;
        }

        /// <summary>
        /// Divides the in-air weight by the weight difference between air and liquid and scales by
        /// the liquid density. Example: 10 g in air, 8 g in liquid and liquid density 0.9982 give
        /// 10 / 2 × 0.9982 = 4.991 g/cm³; with compensation 5 × (0.9982 - 0.0012) + 0.0012 = 4.9862
        /// g/cm³.
        /// </summary>
        private decimal CalculateDensitySolidInGramPerCubicCentimeter()
        {
            decimal first = GetNetWeightValueInGramWithoutRounding(Result);
            decimal second = GetNetWeightValueInGramWithoutRounding(ResultOfSecondWeighingStep);
            decimal weightInGram = first - second;
            // A zero difference would divide by zero and a missing liquid density leaves nothing
            // to scale by, so -1 is returned; a negative difference still yields a negative
            // density that GetDensity turns into -1.
            if (weightInGram == 0 || AuxiliaryLiquidDensity == null)
            {
                return InvalidDensityValue;
            }

            decimal solidDensity = first / weightInGram;

            if (!DensityDeterminationMethod.AirDensityCompensation)
            {
                decimal calculatedDensity = solidDensity * AuxiliaryLiquidDensity.Value;
                return calculatedDensity;
            }
            else
            {
                decimal calculatedDensity = solidDensity * (AuxiliaryLiquidDensity.Value - AirDensityInGramPerCubicCentimeter) + AirDensityInGramPerCubicCentimeter;
                return calculatedDensity;
            }
        }

        /// <summary>
        /// Converts the result's net weight into grams, passing false as the last ConvertTo
        /// argument, and returns the raw decimal. The result must not be null; every caller checks
        /// the needed results beforehand.
        /// </summary>
        private static decimal GetNetWeightValueInGramWithoutRounding(IWeighingResult weighingResult)
        {
            var netWeight = weighingResult.NetWeight;
            var valueInGram = netWeight.Unit.ConvertTo(WeightUnit.Gram, netWeight.Value, false).Value;
            return valueInGram;
        }

        #endregion

        #region SolidVolume

        /// <summary>
        /// Returns null for non-solid types, while either result is missing, or while no liquid
        /// density is known; otherwise the volume goes through EnsurePrecision with
        /// SolidVolumePrecision.
        /// </summary>
        private decimal? GetSolidVolume()
        {
            if (_determinationType != DensityDeterminationType.Solid)
            {
                return null;
            }
            if (Result == null || ResultOfSecondWeighingStep == null)
            {
                return null;
            }
            if (AuxiliaryLiquidDensity == null)
            {
                return null;
            }
            decimal volume = CalculateSolidVolumeInCubicCentimeter();
            decimal correctedVolume = volume.EnsurePrecision(SolidVolumePrecision);
            return correctedVolume;
        }

        /// <summary>
        /// Volume is the air-minus-liquid weight divided by the liquid density. Example: a 2 g
        /// difference with 0.9982 g/cm³ gives about 2.00361 cm³; with compensation 0.99985 × 2 /
        /// (0.9982 - 0.0012) gives about 2.00572 cm³. GetSolidVolume guarantees both results and a
        /// liquid density before calling.
        /// </summary>
        private decimal CalculateSolidVolumeInCubicCentimeter()
        {
            decimal first = GetNetWeightValueInGramWithoutRounding(Result);
            decimal second = GetNetWeightValueInGramWithoutRounding(ResultOfSecondWeighingStep);
            decimal weightInGram = first - second;

            if (!DensityDeterminationMethod.AirDensityCompensation)
            {
                decimal calculatedVolume = weightInGram / AuxiliaryLiquidDensity.Value;
                return calculatedVolume;
            }
            else
            {
                decimal calculatedVolume = BalanceCorrectionFactor * weightInGram / (AuxiliaryLiquidDensity.Value - AirDensityInGramPerCubicCentimeter);
                return calculatedVolume;
            }
        }

        #endregion

        #region Overrides of WeighingResultItem

        /// <summary>
        /// Loads all results for all weighing steps.
        /// </summary>
        /// <param name="resultEntities">
        /// A <see cref="IEnumerable{T}"/> object containing all of the item's result entities (see <see cref="ResultEntity"/>).
        /// </param>
        /// <param name="dosingHeadResultEntities">
        /// A <see cref="IEnumerable{T}"/> object containing all of the item's dosing head result entities (see <see cref="DosingHeadResultEntity"/>).
        /// </param>
        public override void LoadResultForAllWeighingSteps(IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
        {
            // Materialized once because the sequence is searched here and then handed on to the
            // base class.
            var resultEntityList = resultEntities.ToList();

            // Only the first entity marked as step 2 becomes the second result, matching the step
            // number stamped by SetResultForSecondWeighingStep.
            ResultEntity resultEntityOfSecondWeighingStep = resultEntityList.FirstOrDefault(entity => entity.WeighingStepNumber == 2);
            if (resultEntityOfSecondWeighingStep != null)
            {
                ResultOfSecondWeighingStep = ItemComponentFactory.CreateResult(this, resultEntityOfSecondWeighingStep);
            }

            // The complete list, including the step 2 entity, is passed to the base class.
            base.LoadResultForAllWeighingSteps(resultEntityList, dosingHeadResultEntities);
        }

        /// <summary>
        /// Change notifications are suspended for the whole update and resumed in finally, so
        /// listeners see the new result, the recomputed density and any exclusion together, even
        /// when a step throws.
        /// </summary>
        public override void SetResultForCurrentWeighingStep(IWeighingResult result)
        {
            SuspendChangedNotifications();

            try
            {
                // The first result of any item goes to the base class; only a solid item that
                // already has its first result sends the next one to the second step.
                if (!IsSecondWeighingStepRequired || Result == null)
                {
                    // Copying the effective parameters before the first result is stored fixes
                    // them in the entity, so later changes to the template no longer alter this
                    // item's density.
                    FreezeSpecificItemParameters();
                    base.SetResultForCurrentWeighingStep(result);
                }
                else
                {
                    SetResultForSecondWeighingStep(result);

                    // The base path handles completion on its own; the second-step path has to
                    // request the completion check itself.
                    CheckAndNotifyItemCompletedDelayedIfSuspended();
                }

                // Runs after either path so the density check always sees the newly stored result.
                ValidateDensityAndExcludeItemIfNotPlausible();
            }
            finally
            {
                ResumeChangedNotificationsBulked();
            }
        }

        /// <summary>
        /// Writes the values seen through the getters, including template fallbacks, directly into
        /// the entity fields without going through the setters. Sinker and pycnometer fields are
        /// only written when their getter returns a value, which excludes types that lack them.
        /// </summary>
        private void FreezeSpecificItemParameters()
        {
            Entity.Decimal5 = Temperature;

            var sinkerVolume = SinkerVolume;
            if (sinkerVolume != null)
            {
                Entity.Decimal1 = sinkerVolume.Value;
                Entity.Int2 = sinkerVolume.Precision;
            }

            Entity.Int1 = (int?)AuxiliaryLiquid;
            Entity.String1 = AuxiliaryLiquidName;
            Entity.Decimal2 = AuxiliaryLiquidDensity;

            var pycnometerVolume = PycnometerVolume;
            if (pycnometerVolume != null)
            {
                Entity.Decimal3 = pycnometerVolume.Value;
                Entity.Int3 = pycnometerVolume.Precision;
            }

            var pycnometerWeight = PycnometerWeight;
            if (pycnometerWeight != null)
            {
                Entity.Decimal4 = pycnometerWeight.Value;
                Entity.Int4 = pycnometerWeight.Precision;
                Entity.Int5 = (int?)pycnometerWeight.Unit;
            }
        }

        /// <summary>
        /// Mirrors the routing of SetResultForCurrentWeighingStep: the second result is returned
        /// only for a solid item that already has its first result, and may be null until the
        /// liquid weighing is done.
        /// </summary>
        public override IWeighingResult GetResultForCurrentWeighingStep()
        {
            if (!IsSecondWeighingStepRequired || Result == null)
            {
                return base.GetResultForCurrentWeighingStep();
            }

            return ResultOfSecondWeighingStep;
        }

        /// <summary>
        /// The explicit cast throws if a non-null result does not implement
        /// IInternalWeighingResult; null passes through and clears the second result.
        /// </summary>
        protected void SetResultForSecondWeighingStep(IWeighingResult result)
        {
            IInternalWeighingResult internalResult = (IInternalWeighingResult)result;
            if (internalResult != null)
            {
                internalResult.SetItem(this);
                // Step number 2 is what LoadResultForAllWeighingSteps looks for when the item is
                // reloaded.
                internalResult.WeighingStepNumber = 2;
            }

            ResultOfSecondWeighingStep = internalResult;

            OnPropertyChanged("ResultOfSecondWeighingStep");

            // Called after the assignment so derived values are recalculated from the new second
            // result.
            UpdateCalculatedProperties();
        }

        protected override void UpdateQuickState()
        {
            if (!IsSecondWeighingStepRequired)
            {
                base.UpdateQuickState();
                return;
            }

            // A bad first-step state takes precedence. Otherwise the second step's state is
            // used.
            var resultQuickState = CalculateQuickState(Result);
            if (resultQuickState != BusinessLogic.Methods.Fundamentals.QuickState.Ok)
            {
                QuickState = resultQuickState;
                return;
            }

            var resultOfSecondWeighingStepQuickState = CalculateQuickState(ResultOfSecondWeighingStep);
            QuickState = resultOfSecondWeighingStepQuickState;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Runs from both constructors; the determination type comes from the task's method, so the
        /// task must already carry an IDensityDeterminationMethod when the item is built.
        /// </summary>
        private void InitializeInstance()
        {
            IDensityDeterminationMethod densityDeterminationMethod = (IDensityDeterminationMethod)Task.Method;
            _determinationType = densityDeterminationMethod.DeterminationType;

            IsSecondWeighingStepRequired = _determinationType == DensityDeterminationType.Solid;
        }

        #endregion

        #region ValidationMethods

        /// <summary>
        /// The active units are materialized once if they are not already a list, because they are
        /// passed to the base class and searched again here.
        /// </summary>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var weightUnits = activeUnits as IList<WeightUnit> ?? activeUnits.ToList();
            bool result = base.ValidateActiveUnits(weightUnits);
            bool isPycnometerWeightDisplayUnitAvailable = true;
            // The item is valid only if the base check passes and, where a pycnometer weight
            // exists, its unit is still among the active units.
            if (PycnometerWeight != null)
            {
                isPycnometerWeightDisplayUnitAvailable = weightUnits.Contains(PycnometerWeight.Unit);
            }
            if (isPycnometerWeightDisplayUnitAvailable)
            {
                return result;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The base resources are released first; the second result is then disposed and cleared so
        /// AllResults and the density calculations no longer see it.
        /// </summary>
        protected override void ReleaseResources()
        {
            base.ReleaseResources();
            if (ResultOfSecondWeighingStep != null)
            {
                ResultOfSecondWeighingStep.Dispose();
                ResultOfSecondWeighingStep = null;
            }
        }
    }
}
