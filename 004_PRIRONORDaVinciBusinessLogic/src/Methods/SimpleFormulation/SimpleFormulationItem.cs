/*
 * Models one weighed component of a simple formulation. It stores molar mass, purity and target
 * concentration in generic entity slots and derives the substance amount, the concentration and,
 * in the calculated modes, the target weight. Each of the three substance values is read from its
 * entity slot and falls back to the item template while that slot yields null. The constructors,
 * the molar mass and purity setters, task changes to flask volume or reference weight, and the
 * base update hook all lead into UpdateCalculatedLocalProperties, which reruns the calculators
 * from the injected factory. Recording a result or excluding the item copies the values in effect
 * into the entity.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    internal class SimpleFormulationItem : WeighingResultItem, ISimpleFormulationItem
    {
        /// <summary>
        /// Source of the substance, concentration and target weight calculators; every calculation
        /// in this class gets a fresh calculator from it.
        /// </summary>
        private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;
        /// <summary>
        /// Calculated values held only in memory and refreshed by UpdateCalculatedLocalProperties;
        /// null means no value could be calculated.
        /// </summary>
        private decimal? _substanceAmount;
        private decimal? _concentration;

        /// <summary>
        /// Cached target weight from the last recalculation. It is refreshed only while the item
        /// has no result and the mode is not None, so the value that was in place when the result
        /// was recorded stays afterwards.
        /// </summary>
        private Weight _calculatedTargetWeight;

        /// <summary>
        /// Builds an item for a new, default-initialised entity taken from a template. The factory
        /// must be assigned before the recalculation, because the calculations take their
        /// calculators from it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SimpleFormulationItem(
            IFormulationCalculatorFactory formulationCalculatorFactory,
            ISimpleFormulationTask task, 
            ISimpleFormulationItemTemplate itemTemplate,
            IWeighingItemComponentFactory weighingItemComponentFactory,
            IWeighingMethodService weighingMethodService)
            : base(WeighingItem.CreateAndInitDefaultEntity(), task, itemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _formulationCalculatorFactory = formulationCalculatorFactory;

            UpdateCalculatedLocalProperties();
        }


        /// <summary>
        /// Wraps an existing entity, without a template argument. It follows the same rule as the
        /// other constructor: check and assign the factory first, then recalculate.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal SimpleFormulationItem(IFormulationCalculatorFactory formulationCalculatorFactory, ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _formulationCalculatorFactory = formulationCalculatorFactory;

            UpdateCalculatedLocalProperties();
        }

        public override bool Excluded
        {
            get
            {
                return base.Excluded;
            }
            set
            {
                // Freezing happens only on the change from included to excluded. Setting the same
                // value, or including the item again, leaves the entity untouched.
                if (value != Excluded)
                {
                    if (value)
                    {
                        // Excluded items should not be redisplayed afterwards when the user changes
                        // molar mass or purity. In such case the values have to be constant anymore.
                        FreezeSubstanceInformation();
                    }
                }
                base.Excluded = value;
            }
        }

        /// <summary>
        /// A calculated target weight cannot be entered by hand, so the base permission is also
        /// denied whenever IsTargetWeightCalculated holds.
        /// </summary>
        public override bool CanTargetWeightBeSet
        {
            get
            {
                return base.CanTargetWeightBeSet && !IsTargetWeightCalculated;
            }
        }

        /// <summary>
        /// True in every case in target-concentration mode. In flask-volume mode it is true only
        /// under the conditions checked in CalculateTargetWeightBasedOnFlaskVolume.
        /// </summary>
        public bool IsTargetWeightCalculated
        {
            get
            {
                bool isDifferentToTargetWeightCalculationModeReferenceBased = CalculateTargetWeightBasedOnFlaskVolume();
                
                bool isWeightCalculatedBasedOnTargetConcentration = (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased);

                return isDifferentToTargetWeightCalculationModeReferenceBased || isWeightCalculatedBasedOnTargetConcentration;
            }
        }

        /// <summary>
        /// Holds only in flask-volume mode, with a nonzero method flask volume, a task flask volume
        /// set, a template target weight present and no result yet. Once a result exists this turns
        /// false, and TargetWeight falls back to the stored base value.
        /// </summary>
        private bool CalculateTargetWeightBasedOnFlaskVolume()
        {
            if( (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.FlaskVolumeBased) && (decimal)SimpleFormulationMethod.FlaskVolume != 0m )
            {
                if (SimpleFormulationTask.FlaskVolume.HasValue && SimpleFormulationItemTemplate.TargetWeight != null)
                {
                    return !HasResult;
                }
            }

            return false;
        }

        public override Weight TargetWeight
        {
            get
            {
                // For a calculated weight the cached value is returned instead of the stored one,
                // so readers see the derived value without a recalculation on each read.
                if (IsTargetWeightCalculated)
                {
                    return _calculatedTargetWeight;
                }
                return base.TargetWeight;
            }

            set
            {
                // SaveProperty receives two actions: one that checks and writes the entity, and
                // one that writes the template.
                SaveProperty(() => AssertThatTargetWeightIsNotCalculatedAndSetTargetWeightOnEntity(value), (template) => ((IWeighingResultItemTemplate)template).TargetWeight = value);
            }
        }

        private void AssertThatTargetWeightIsNotCalculatedAndSetTargetWeightOnEntity(Weight newTargetWeight)
        {
            // Null is still accepted while the weight is calculated, so the stored target weight
            // can be cleared; only a non-null value is refused.
            if(IsTargetWeightCalculated && newTargetWeight != null)
            {
                throw new InvalidOperationException("Calculated value cannot be set!");
            }

            SetTargetWeightOnEntity(newTargetWeight);
        }

        public ValueWithPrecision TargetConcentration
        {
            get
            {
                var dbValue = GetTargetConcentrationFromEntity();

                // The value in entity slot Decimal3/Int3 takes priority; otherwise the template's
                // target concentration applies.
                return (dbValue != null) ? dbValue : SimpleFormulationItemTemplate.TargetConcentration;
            }

            set
            {
                // The entity action is empty, so this setter changes only the template;
                // Decimal3/Int3 are written only by FreezeSubstanceInformation.
                SaveProperty(() => { }, (template) => ((ISimpleFormulationItemTemplate)template).TargetConcentration = value);
            }
        }

        private ValueWithPrecision GetTargetConcentrationFromEntity()
        {
 
            // Slot 3 holds the target concentration value and its decimal count.
            decimal? target = Entity.Decimal3;
            int? decimals = Entity.Int3;

            return CreateValueWithPrecision(target, decimals);
        }

        public ValueWithPrecision MolarMass
        {
            get
            {
                var dbValue = GetMolarMassFromEntity();

                return (dbValue != null) ? dbValue : SimpleFormulationItemTemplate.MolarMass;
            }

            set
            {
                SaveProperty(() => SetMolarMassOnEntity(value), (template) => ((ISimpleFormulationItemTemplate)template).MolarMass = value);
            }
        }

        private ValueWithPrecision GetMolarMassFromEntity()
        {
            // Slot 1 holds the molar mass value and its decimal count.
            decimal? molarMass = Entity.Decimal1;
            int? decimals = Entity.Int1;
          
            return CreateValueWithPrecision(molarMass, decimals);
        }

        private static ValueWithPrecision CreateValueWithPrecision(decimal? value, int? precision)
        {
            // Without a stored decimal count, the value is wrapped without an explicit precision.
            return (precision != null) ? ValueWithPrecision.Create(value, precision.Value) : ValueWithPrecision.Create(value);
        }

        private void SetMolarMassOnEntity(ValueWithPrecision newMolarMass)
        {
            ValueWithPrecision originalMolarMass = GetMolarMassFromEntity();

            // Setting the value already stored returns early: no permission check, no validation,
            // no notification and no recalculation.
            if (newMolarMass == originalMolarMass) //this call also checks for null!
            {
                return;
            }

            // Permission is checked before validation, so a blocked change throws from here even
            // when the value would be valid.
            ThrowIfChangingIsNotAllowed();

            // Check if new value may be set
            string error = MethodsValidation.ValidateMolarMass(this, newMolarMass);

            // A non-empty validation message becomes the message of the thrown exception, and the
            // entity stays unchanged.
            if (!string.IsNullOrEmpty(error))
            {
                throw new ArgumentOutOfRangeException("newMolarMass", error);
            }

            Entity.Decimal1 = newMolarMass.Value;
            Entity.Int1 = newMolarMass.Precision;

            OnPropertyChanged("MolarMass");

            // Molar mass feeds the substance amount, the mol-based concentration and the target
            // weight, so all of them are recalculated.
            UpdateCalculatedLocalProperties();
        }

        public ValueWithPrecision Purity
        {
            get
            {
                var dbValue = GetPurityFromEntity();

                return (dbValue != null) ? dbValue : SimpleFormulationItemTemplate.Purity;
            }

            set
            {
                SaveProperty(() => SetPurityOnEntity(value), (template) => ((ISimpleFormulationItemTemplate)template).Purity = value);
            }
        }

        private ValueWithPrecision GetPurityFromEntity()
        {
            // Slot 2 holds the purity value and its decimal count.
            decimal? purity = Entity.Decimal2;
            int? decimals = Entity.Int2;

            return CreateValueWithPrecision(purity, decimals);
        }

        /// <summary>
        /// Follows the same order as SetMolarMassOnEntity: skip when equal, check permission,
        /// validate, write both slots, notify, then recalculate.
        /// </summary>
        private void SetPurityOnEntity(ValueWithPrecision newPurity)
        {
            ValueWithPrecision originalPurity = GetPurityFromEntity();

            if (newPurity == originalPurity) //this call also checks for null!
            {
                return;
            }

            ThrowIfChangingIsNotAllowed();

            // Check if new value may be set
            string error = MethodsValidation.ValidatePurity(this, newPurity);

            if (!string.IsNullOrEmpty(error))
            {
                throw new ArgumentOutOfRangeException("newPurity", error);
            }

            Entity.Decimal2 = newPurity.Value;
            Entity.Int2 = newPurity.Precision;

            OnPropertyChanged("Purity");

            UpdateCalculatedLocalProperties();
        }

        public decimal? SubstanceAmount
        {
            get { return _substanceAmount; }
            private set
            {
                decimal? oldSubstanceAmount = SubstanceAmount;

                // Notifies only when the value really changes; setChanged is passed as false, as
                // for the other calculated values.
                if ((value != oldSubstanceAmount) || ((value != null) && (oldSubstanceAmount == null)))
                {
                    _substanceAmount = value;

                    OnPropertyChanged("SubstanceAmount", false);
                }
            }
        }

        public decimal? Concentration
        {
            get { return _concentration; }
            private set
            {
                decimal? oldConcentration = Concentration;

                if ((value != oldConcentration) || ((value != null) && (oldConcentration == null)))
                {
                    _concentration = value;

                    OnPropertyChanged("Concentration", false);
                }
            }
        }

        /// <summary>
        /// These three casts assume that the method, the task and the template passed to the base
        /// are the simple-formulation variants; any other type throws InvalidCastException.
        /// </summary>
        private ISimpleFormulationMethod SimpleFormulationMethod
        {
            get
            {
                return (ISimpleFormulationMethod)ItemTemplate.Method;
            }
        }

        private ISimpleFormulationTask SimpleFormulationTask
        {
            get
            {
                return (ISimpleFormulationTask)Task;
            }
        }

        private ISimpleFormulationItemTemplate SimpleFormulationItemTemplate
        {
            get
            {
                return (ISimpleFormulationItemTemplate)ItemTemplate;
            }
        }

        public override void SetResultForCurrentWeighingStep(IWeighingResult result)
        {
            // The substance values are frozen before the base stores the result, so the entity
            // already holds the values used for this weighing.
            FreezeSubstanceInformation();

            base.SetResultForCurrentWeighingStep(result);
        }

        /// <summary>
        /// Copies the effective molar mass and purity into the entity, taking the template fallback
        /// where a slot was empty. Target concentration is frozen only in target-concentration
        /// mode, the only mode that reads it for the target weight.
        /// </summary>
        protected virtual void FreezeSubstanceInformation()
        {
            Entity.Decimal1 = MolarMass.Value;
            Entity.Int1 = MolarMass.Precision;

            Entity.Decimal2 = Purity.Value;
            Entity.Int2 = Purity.Precision;

            if( SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
            {
                Entity.Decimal3 = TargetConcentration.Value;
                Entity.Int3 = TargetConcentration.Precision;
            }
        }

        protected override void ApplyItemTemplateChanges(IWeighingItemTemplate oldTemplate, IWeighingItemTemplate newTemplate)
        {
            base.ApplyItemTemplateChanges(oldTemplate, newTemplate);

            var oldSimpleFormulationItemTemplate = (ISimpleFormulationItemTemplate)oldTemplate;
            var newSimpleFormulationItemTemplate = (ISimpleFormulationItemTemplate)newTemplate;

            // The flag is true when the old template's method does not have PredefinedItems set.
            // In that case a changed molar mass or purity clears the entity slot, so the new
            // template value shows through the fallback.
            var methodHasPredefinedItems = !oldTemplate.Method.PredefinedItems;

            if (oldSimpleFormulationItemTemplate.MolarMass != newSimpleFormulationItemTemplate.MolarMass)
            {                
                if (methodHasPredefinedItems)
                {
                    Entity.Decimal1 = null;
                    Entity.Int1 = null;
                }
                OnPropertyChanged("MolarMass");
            }

            if (oldSimpleFormulationItemTemplate.Purity != newSimpleFormulationItemTemplate.Purity)
            {
                if (methodHasPredefinedItems)
                {
                    Entity.Decimal2 = null;
                    Entity.Int2 = null;
                }
                OnPropertyChanged("Purity");
            }

            // Target concentration is only announced, because the setter never writes slot 3; the
            // getter already falls back to the new template.
            if (oldSimpleFormulationItemTemplate.TargetConcentration != newSimpleFormulationItemTemplate.TargetConcentration)
            {
                OnPropertyChanged("TargetConcentration");
            }
        }

        protected override void ApplyTaskChanges(IWeighingTask task, string propertyName)
        {
            base.ApplyTaskChanges(task, propertyName);

            switch (propertyName)
            {
                case "FlaskVolume":
                case "ReferenceWeight":
                    // Flask volume and reference weight enter the concentration and target weight
                    // calculations, and they also affect the target unit, so both are refreshed.
                    OnPropertyChanged("TargetUnit", setChanged: false);
                    UpdateCalculatedLocalProperties();
                    break;
            }
        }

        public override void WriteBackToItemTemplate(IInternalWeighingItemTemplate template)
        {
            base.WriteBackToItemTemplate(ParameterHelper.ThrowIfNull(template, "template"));
            // The template is cast after the base call, so a template of the wrong type fails only
            // after the base has written its part.
            var simpleFormulationItemTemplate = (ISimpleFormulationItemTemplate)ParameterHelper.ThrowIfNull(template, "template");

            // These are the effective values, entity slot or template fallback, so writing them
            // back leaves the template unchanged where no slot was set.
            simpleFormulationItemTemplate.TargetConcentration = TargetConcentration;
            simpleFormulationItemTemplate.MolarMass = MolarMass;
            simpleFormulationItemTemplate.Purity = Purity;
        }

        protected override bool HasTargetWeightToBeWrittenBackToTemplate
        {
            get
            {
                // In target-concentration mode the target weight is derived, so it is not copied
                // back to the template.
                return !(SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased);
            }
        }

        private decimal? CalculateSubstanceAmount(bool forceCalculation)
        {
            // Returns null unless the method asks for substance amounts or the caller forces it,
            // and also when the molar mass is zero or no result exists; forceCalculation is passed
            // as false here.
            if (((!SimpleFormulationMethod.CalculateSubstanceAmount) && !forceCalculation) || (MolarMass.Value == 0) || (Result == null))
            {
                return null;
            }

            var substanceCalculator = _formulationCalculatorFactory.CreateSubstanceCalculator();
            // Uses the measured net weight in the item's display unit, with molar mass and purity.
            var amount = substanceCalculator.CalculateAmountOfSubstance(Result.NetWeight.Value, DisplayUnit, MolarMass.Value, Purity.Value);
            return amount;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Mainly caused by nested switches. However they make sense here.")]
        private decimal? CalculateConcentration()
        {
            // The task flask volume overrides the method flask volume. A resulting 0 means no
            // flask, and then no concentration is calculated.
            int flaskVolume = SimpleFormulationTask.FlaskVolume ?? SimpleFormulationMethod.FlaskVolume;

            if( !SimpleFormulationMethod.CalculateConcentrationPerComponent || (flaskVolume == 0) || (Result == null) )
            {
                return null;
            }

            var concentrationCalculator = _formulationCalculatorFactory.CreateConcentrationCalculator();

            decimal concentration;
            // Mol-based units need the molar mass; percent uses the reference weight instead of
            // the flask volume; every other unit is treated as weight per volume.
            if (SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MillimolPerLiter || SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MolPerLiter)
            {
                concentration = concentrationCalculator.CalculateConcentrationInAmountOfSubstance(SimpleFormulationMethod.ConcentrationUnit, Result.NetWeight.Value, DisplayUnit,
                                                                                                   flaskVolume, MolarMass.Value, Purity.Value);
            }
            else if(SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.Percent)
            {
                // The task reference weight overrides the method reference weight.
                var referenceWeight = SimpleFormulationTask.ReferenceWeight ?? SimpleFormulationMethod.ReferenceWeight;
                concentration = concentrationCalculator.CalculateConcentrationInPercent(Result.NetWeight.Value, DisplayUnit, referenceWeight, Purity.Value);
            }
            else
            {
                concentration = concentrationCalculator.CalculateConcentrationInWeight(SimpleFormulationMethod.ConcentrationUnit, Result.NetWeight.Value, DisplayUnit, flaskVolume, Purity.Value);                                                               
            }

            return concentration;
        }

        private Weight CalculateTargetWeight()
        {
            Weight calculatedTargetWeight = null;
            // In flask-volume mode the template target weight is scaled by task flask volume over
            // method flask volume. Example: a target of 10 with a task flask of 250 and a method
            // flask of 100 gives 10 × 250 / 100 = 25. With no task flask volume or no template
            // weight, the lifted arithmetic yields null.
            if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.FlaskVolumeBased)
            {
                // A calculated weight takes the template's display unit; otherwise the item's own
                // display unit is used.
                WeightUnit targetWeightUnit = IsTargetWeightCalculated ? SimpleFormulationItemTemplate.DisplayUnit : DisplayUnit;

                var referenceWeight = SimpleFormulationItemTemplate.TargetWeight != null ? (decimal?)SimpleFormulationItemTemplate.TargetWeight.Value : null;
                decimal? weightConcentration = referenceWeight * SimpleFormulationTask.FlaskVolume;
                var convertedWeightConcentration = weightConcentration / SimpleFormulationMethod.FlaskVolume;
                // The value is converted to its own unit with round set, so only the rounding
                // applies.
                var convertedWeight = targetWeightUnit.ConvertTo(targetWeightUnit, convertedWeightConcentration, round: true);
                calculatedTargetWeight = Weight.Create(convertedWeight, targetWeightUnit);
            }
            else if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
            {
                // Any other mode leaves the result null.
                calculatedTargetWeight = CalculateTargetWeightBasedOnConcentration();
            }

            return calculatedTargetWeight;
        }


        private Weight CalculateTargetWeightBasedOnConcentration()
        {
            var targetWeightCalculator = _formulationCalculatorFactory.CreateTargetWeightCalculator();

            Weight calcultedTargetWeight;
            var unit = DisplayUnit;
            // Uses the same unit split as CalculateConcentration, in reverse: the calculator works
            // out the weight needed to reach TargetConcentration in the flask, reference or
            // amount-of-substance terms.
            if (SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MolPerLiter || SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MillimolPerLiter)
            {
                calcultedTargetWeight = targetWeightCalculator.CalculateTargetWeightFromConcentrationInAmountOfSubstance(TargetConcentration.Value, SimpleFormulationMethod.ConcentrationUnit, SimpleFormulationTask.FlaskVolume ?? SimpleFormulationMethod.FlaskVolume,
                                                                                                                           MolarMass.Value, Purity.Value, unit);
            }
            else if(SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.Percent)
            {
                // Only the task's reference weight is passed here, without the method fallback
                // used in CalculateConcentration.
                calcultedTargetWeight = targetWeightCalculator.CalculateTargetWeightFromConcentrationInPercent(TargetConcentration.Value, SimpleFormulationTask.ReferenceWeight,
                                                                                                                Purity.Value, unit);
            }
            else
            {
                calcultedTargetWeight = targetWeightCalculator.CalculateTargetWeightFromConcentrationInWeight(TargetConcentration.Value, SimpleFormulationMethod.ConcentrationUnit, SimpleFormulationTask.FlaskVolume ?? SimpleFormulationMethod.FlaskVolume,
                                                                                                              Purity.Value, unit);
            }

            return calcultedTargetWeight;
        }

        /// <summary>
        /// The base values are updated first, then the formulation values that depend on the
        /// result.
        /// </summary>
        protected override void UpdateCalculatedProperties()
        {
            base.UpdateCalculatedProperties();
            UpdateCalculatedLocalProperties();
        }

        private void UpdateCalculatedLocalProperties()
        {
            SubstanceAmount = CalculateSubstanceAmount(false);
            Concentration = CalculateConcentration();

            // The target weight is recalculated only before a result exists, and its change is
            // announced without setChanged. After that the cached value stays as it was when
            // weighing took place.
            if( !HasResult && SimpleFormulationMethod.TargetWeightCalculationMode != TargetWeightCalculationMode.None)
            {
                _calculatedTargetWeight = CalculateTargetWeight();
                OnPropertyChanged("TargetWeight", setChanged: false );
            }
        }

        /// <summary>
        /// Explicit interface implementation for the weighing configuration. It reads TargetWeight
        /// under ServiceLock and returns null once the item is disposed, instead of reading a
        /// disposed item.
        /// </summary>
        Weight IWeighingInConfiguration.TargetWeight
        {
            get
            {
                var weighingInDrawer = ServiceLock.Instance.DoSafe(() =>
                {
                    if (IsDisposed)
                    {
                        return null;
                    }

                    return TargetWeight;
                });

                return weighingInDrawer;
            }
        }
    }
}
