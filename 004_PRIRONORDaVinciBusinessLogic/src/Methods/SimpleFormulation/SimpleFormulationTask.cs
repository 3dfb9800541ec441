/*
 * Runs a formulation weighing task and adds task-level data to the inherited weighing behaviour:
 * flask volume, a reference weight, and expiry and production dates. These values are stored in
 * generic slots of the task entity. Int1 holds the flask volume, Int2 the unit, Int3 the
 * precision, Decimal1 the reference value, and Date1 and Date2 the expiry and production dates in
 * UTC. A new task gets these slots filled from the method before the base constructor runs, while
 * a loaded task keeps its stored entity as it is. The public setters validate input and raise
 * change notifications. The private internal setters skip validation so that method-change
 * handlers can fill in defaults. Items come from the component factory, and a
 * concentration-in-percent target mode switches the info value provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityChecks;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Loadcell.Settings;
#pragma warning disable 618

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Implements a simple formulation task. The user weighs different items in chronological order and the system automatically check the result per item/formulation.
    /// </summary>
    internal class SimpleFormulationTask : WeighingTaskWithResults, ISimpleFormulationTask
    {
        /// <summary>
        /// Used only to create the concentration calculator for the info value provider when target
        /// weights are derived from a percent concentration.
        /// </summary>
        private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;
        /// <summary>
        /// Builds every formulation item, whether it is restored from an entity, created from a
        /// template or created ad hoc.
        /// </summary>
        private readonly ISimpleFormulationTaskComponentFactory _simpleFormulationTaskComponentFactory;

        /// <summary>
        /// Initializes a new instance of <see cref="SimpleFormulationTask"/>
        /// </summary>
        /// <exception cref="ArgumentNullException">A ArgumentNullException is thrown if formulationCalculatorFactory is null.</exception>
        /// <exception cref="ArgumentNullException">A ArgumentNullException is thrown if method is null.</exception>
        /// <exception cref="ArgumentException">A ArgumentException is thrown if method is not a valid method for a simple formulation task.</exception>
        public SimpleFormulationTask(
            IFormulationCalculatorFactory formulationCalculatorFactory,
            ISimpleFormulationMethod method,
            ISimpleFormulationTaskComponentFactory simpleFormulationTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory,
            IAdjustmentService adjustmentService,
            IAdjustmentTriggerHandler adjustmentTriggerHandler,
            IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            ILevelingMonitor levelingMonitor,
            IRoutineTestService routineTestService,
            IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService,
            IUser guiUser)
            : base(InitTaskEntityWithAdditionalValues(WeighingTask.CreateTaskEntityAndInitWithBasicValues(method, guiUser), method), method, weighingInCalculatorFactory, adjustmentService, 
                   adjustmentTriggerHandler, automaticWeighingService, environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer,
                   loadcell, loadcellSettings, levelingMonitor, routineTestService, permissionService, itemChangeFinishedHandler, qualityStateService, 
                   dateTimeAccess, blockableBusinessWorker, alibiMemoryService, null)
        {
            // The base constructor has already received an entity seeded by
            // InitTaskEntityWithAdditionalValues, so these null checks run only after the base has
            // finished.
            _formulationCalculatorFactory = ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");
            _simpleFormulationTaskComponentFactory = ParameterHelper.ThrowIfNull(simpleFormulationTaskComponentFactory, "simpleFormulationTaskComponentFactory");
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SimpleFormulationTask"/> mapped to an already existing task entity.
        /// No new entity will be created but values will always be synced with the entity if the object is being modified.
        /// </summary>
        /// <exception cref="ArgumentNullException">A ArgumentNullException is thrown if entity is null.</exception>
        /// <exception cref="ArgumentNullException">A ArgumentNullException is thrown if formulationCalculatorFactory is null.</exception>
        /// <exception cref="ArgumentNullException">A ArgumentNullException is thrown if method is null.</exception>
        /// <exception cref="ArgumentException">A ArgumentException is thrown if method is not a valid method for a simple formulation task.</exception>
        internal SimpleFormulationTask(
            IFormulationCalculatorFactory formulationCalculatorFactory,
            TaskEntity entity,
            ISimpleFormulationMethod method,
            ISimpleFormulationTaskComponentFactory simpleFormulationTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory,
            IAdjustmentService adjustmentService,
            IAdjustmentTriggerHandler adjustmentTriggerHandler,
            IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            ILevelingMonitor levelingMonitor,
            IRoutineTestService routineTestService,
            IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                    environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, 
                    routineTestService, permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, 
                    alibiMemoryService, null)

        {
            // The entity is passed through unchanged: no method defaults are written into it, so
            // values loaded from storage stay exactly as they were saved.
            _formulationCalculatorFactory = ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");
            _simpleFormulationTaskComponentFactory = ParameterHelper.ThrowIfNull(simpleFormulationTaskComponentFactory, "simpleFormulationTaskComponentFactory");
        }

        /// <summary>
        /// The SimpleFormulationMethod.
        /// </summary>
        private ISimpleFormulationMethod SimpleFormulationMethod
        {
            // The base keeps the method under its general type, and this cast throws
            // InvalidCastException if it holds any other kind of method.
            get { return (ISimpleFormulationMethod)Method; }
        }
  
        /// <summary>
        /// The used flask volume.
        /// </summary>
        public int? FlaskVolume
        {
            // A null in Int1 means that no flask volume is set.
            get { return Entity.Int1; }
            set
            {
                int? currentValue = FlaskVolume;

                // Assigning the current value does nothing, so it neither runs the
                // predefined-result check nor validation and never throws.
                if (currentValue != value)
                {
                    // Throws InvalidOperationException once the method has predefined items and
                    // any item already has a result.
                    AssertNoResultIfPredefined("FlaskVolume");
                	
                    // A null or empty message means the value passed validation; any other message
                    // becomes the text of the ArgumentOutOfRangeException.
                    string validationMessage = MethodsValidation.ValidateFlaskVolume(this, value);
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", validationMessage);
                    }
                    SetFlaskVolumeInternal(value);
                }
            }
        }
        
        /// <summary>
        /// Writes Int1 without validation or the predefined-result check; the method-change handler
        /// uses it to fill in a mandatory default.
        /// </summary>
        private void SetFlaskVolumeInternal(int? newValue)
        {
            int? currentValue = FlaskVolume;
            
            if (currentValue != newValue)
            {
                Entity.Int1 = newValue;
                // The notification is raised only when the stored value actually changed.
                OnPropertyChanged("FlaskVolume");
            }
        }

        /// <summary>
        /// The used reference weight (mass or volume).
        /// </summary>
        public Weight ReferenceWeight
        {
            get
            {
                // Int2 stores the unit as an int, which is narrowed to ushort before the cast to
                // WeightUnit; when Int2 is null, default(WeightUnit) is used instead.
                WeightUnit referenceWeightDisplayUnit = (WeightUnit?)(Entity.Int2 == null ? null : (ushort?)Entity.Int2.Value) ?? default(WeightUnit);
                decimal? weightValue = Entity.Decimal1;
                int? precision = Entity.Int3;

                // Precision in Int3 is optional, and the overload without precision is used when
                // it is missing.
                var weight = precision.HasValue ?
                    Weight.Create(weightValue, precision.Value, referenceWeightDisplayUnit) :
                    Weight.Create(weightValue, referenceWeightDisplayUnit);

                return weight;
            }

            set
            {
                Weight currentValue = ReferenceWeight;

                if (value != currentValue)
                {
                    AssertNoResultIfPredefined("ReferenceWeight");
                	
                    // A null value clears the reference weight without any validation, although
                    // the predefined-result check above still applies.
                    if (value != null)
                    {
                        string validationMessage = MethodsValidation.ValidateReferenceWeight(this, value);
                        if (!string.IsNullOrEmpty(validationMessage))
                        {
                            throw new ArgumentOutOfRangeException("value", validationMessage);
                        }
                    }
                    SetReferenceWeightInternal(value);
                }
            }
        }

        /// <summary>
        /// Bypasses validation and the predefined-result check, as SetFlaskVolumeInternal does for
        /// the flask volume.
        /// </summary>
        private void SetReferenceWeightInternal(Weight newValue)
        {
            Weight currentValue = ReferenceWeight;
            
            if (currentValue != newValue)
            {
                // Value, precision and unit are always written or cleared together, so the getter
                // never combines parts of two different weights.
                if (newValue != null)
                {
                    Entity.Decimal1 = newValue.Value;
                    Entity.Int3 = newValue.Precision;
                    Entity.Int2 = (int)newValue.Unit;
                }
                else
                {
                    Entity.Decimal1 = null;
                    Entity.Int3 = null;
                    Entity.Int2 = null;
                }

                OnPropertyChanged("ReferenceWeight");
            }
        }

        /// <summary>
        /// The expiry date (local).
        /// </summary>
        public DateTime? ExpiryDate
        {
            get
            {
                // Dates are kept in UTC in the entity and converted to local time when read; the
                // setter converts back to UTC.
                var dateTimeUtc = Entity.Date1;
                return dateTimeUtc == null ? (DateTime?)null : Entity.Date1.Value.ToLocalTime();
            }
            set
            {
                DateTime? currentValue = ExpiryDate;

                if (currentValue != value)
                {
                    // Only a non-null date is rejected while expiry is Off, so clearing the date
                    // is allowed in every mode.
                    if (value.HasValue && SimpleFormulationMethod.ExpiryDateMode == ExpiryMode.Off)
                    {
                        throw new InvalidOperationException("ExpiryDateMode is Off!");
                    }
                    // The local value is converted with ToUniversalTime before it is stored,
                    // matching the ToLocalTime conversion in the getter.
                    Entity.Date1 = value == null ? (DateTime?)null : value.Value.ToUniversalTime();
                    OnPropertyChanged("ExpiryDate");
                }
            }
        }

        /// <summary>
        /// The production date (local).
        /// </summary>
        public DateTime? ProductionDate
        {
            get
            {
                var dateTimeUtc = Entity.Date2;
                return dateTimeUtc == null ? (DateTime?)null : Entity.Date2.Value.ToLocalTime();
            }
            set
            {
                DateTime? currentValue = ProductionDate;

                if (currentValue != value)
                {
                    // As with expiry, clearing is always allowed and only a non-null date is
                    // refused while production mode is Off.
                    if (value.HasValue && SimpleFormulationMethod.ProductionDateMode == ProductionMode.Off)
                    {
                        throw new InvalidOperationException("ProductionDateMode is Off!");
                    }
                    Entity.Date2 = value == null ? (DateTime?)null : value.Value.ToUniversalTime();
                    OnPropertyChanged("ProductionDate");
                }
            }
        }

        ///<summary>
        /// Gets the IInfoValueProvider.
        /// </summary>
        public override IInfoValueProvider GetInfoValueProvider
        {
            get
            {
                // A new provider, built with a fresh concentration calculator, is returned on each
                // read in this mode.
                if (TargetWeightIsCalculatedBasedOnTargetConcentrationInPercent)
                {
                    return new ConcentrationInPercentInfoValueProvider(_formulationCalculatorFactory.CreateConcentrationCalculator(), this);
                }

                return base.GetInfoValueProvider;
            }
        }

        ///<summary>
        /// Gets wether IInfoValueProvider is enabled.
        /// </summary>
        public override bool IsInfoValueEnabled
        {
            get
            {
                // In concentration-in-percent mode the info value is enabled whatever the base
                // decides.
                if (TargetWeightIsCalculatedBasedOnTargetConcentrationInPercent)
                {
                    return true;
                }

                return base.IsInfoValueEnabled;
            }
        }

        /// <summary>
        /// True only when a method is present, the target weight mode is TargetConcentrationBased
        /// and the concentration unit is Percent.
        /// </summary>
        private bool TargetWeightIsCalculatedBasedOnTargetConcentrationInPercent
        {
            get
            {
                var result = SimpleFormulationMethod != null &&
                             SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased &&
                             SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.Percent;
                return result;
            }
        }

        /// <summary>
        /// Gets the current profile to check for actual quality.
        /// </summary>
        /// <returns>The current <see cref="IToleranceProfile"/>.</returns>
        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            // The tolerance profile always comes from the method.
            return Method.ToleranceProfile;
        }

        /// <summary>
        /// Static so that it can run inside the base constructor call before the instance exists.
        /// The expiry date is today's local midnight plus ExpiryDays, stored as UTC; for example,
        /// ExpiryDays 30 gives local midnight thirty days from today. The production date is
        /// today's local midnight in UTC. The reference weight slots are filled only when the
        /// reference weight is mandatory, and in that case method.ReferenceWeight is dereferenced.
        /// </summary>
        private static TaskEntity InitTaskEntityWithAdditionalValues(TaskEntity task, ISimpleFormulationMethod method)
        {
            // When the flask volume is not mandatory, Int1 starts null rather than taking the
            // method's volume.
            task.Int1 = method.IsFlaskVolumeMandatory ? method.FlaskVolume : (int?)null;
            task.Int2 = method.IsReferenceWeightMandatory ? (int)method.ReferenceWeight.Unit : (int?)null;
            task.Date1 = method.ExpiryDateMode == ExpiryMode.Off ?
                         (DateTime?)null :
                         DateTime.Now.Date.AddDays(method.ExpiryDays).ToUniversalTime();
            task.Date2 = method.ProductionDateMode == ProductionMode.Off ? (DateTime?)null : DateTime.Now.Date.ToUniversalTime();
            task.Decimal1 = method.IsReferenceWeightMandatory ? method.ReferenceWeight.Value : (decimal?)null;
            task.Int3 = method.IsReferenceWeightMandatory ? method.ReferenceWeight.Precision : (int?)null;

            return task;
        }

        /// <summary>
        /// Creates an item object from a task entity. This is called for items with entities when a formulation task
        /// is loaded from the database.
        /// </summary>
        /// <param name="entity">The item entity.</param>
        /// <returns>The adapted internal weighing item.</returns>
        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            // Called for each stored item when a task is loaded, with this task passed in as the
            // owner.
            var item = _simpleFormulationTaskComponentFactory.CreateSimpleFormulationItemFromEntity(entity, this);
            return item;
        }

        ///<summary>
        /// Creates a new task item from the options given by the template.
        /// </summary>
        /// <param name="template"></param>
        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            // A template of another type throws InvalidCastException at the cast, while a null
            // template passes the cast and is then rejected by ThrowIfNull.
            var typedTemplate = ParameterHelper.ThrowIfNull((ISimpleFormulationItemTemplate)template, "template");
            var item = _simpleFormulationTaskComponentFactory.CreateSimpleFormulationItemFromTemplate(this, typedTemplate);
            return item;
        }

        /// <summary>
        /// Applies method changes to this task.
        /// </summary>
        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            // The base changes are applied first, and then each formulation setting that differs
            // between the old and new method is handled on its own.
            base.ApplyMethodChanges(oldMethod, newMethod);

            var simpleOldMethod = (ISimpleFormulationMethod)oldMethod;
            var simpleNewMethod = (ISimpleFormulationMethod)newMethod;

            if (simpleOldMethod.ProductionDateMode != simpleNewMethod.ProductionDateMode)
            {
                ApplyProductionModeChange();
            }

            if (simpleOldMethod.ExpiryDateMode != simpleNewMethod.ExpiryDateMode)
            {
                ApplyExpiryModeChange();
            }

            // A change in ExpiryDays alone still recomputes the expiry date when the mode is Days.
            if (simpleOldMethod.ExpiryDays != simpleNewMethod.ExpiryDays)
            {
                ApplyExpiryDaysChange();
            }

            if (simpleOldMethod.IsFlaskVolumeMandatory != simpleNewMethod.IsFlaskVolumeMandatory)
            {
                ApplyFlaskVolumeChange();
            }

            if (simpleOldMethod.IsReferenceWeightMandatory != simpleNewMethod.IsReferenceWeightMandatory)
            {
                ApplyReferenceWeightChange();
            }
        }

        /// <summary>
        /// The switch reads the task's current Method, not the newMethod argument. Today resets the
        /// date to the task's creation date, Off clears it, and Fixed leaves the current value
        /// untouched.
        /// </summary>
        private void ApplyProductionModeChange()
        {
            switch (SimpleFormulationMethod.ProductionDateMode)
            {
                case ProductionMode.Off:
                    // Goes through the public setter, and a null value always passes the Off check
                    // there.
                    ProductionDate = (DateTime?)null;
                    break;

                case ProductionMode.Today:
                    // Uses midnight of the creation date, and the setter converts it to UTC.
                    ProductionDate = CreatedAt.Date;
                    break;

                case ProductionMode.Fixed:
                    break;
            }
        }

        /// <summary>
        /// Off clears the date and Fixed keeps the current value; Days recomputes it from the
        /// creation date rather than from today.
        /// </summary>
        private void ApplyExpiryModeChange()
        {
            switch (SimpleFormulationMethod.ExpiryDateMode)
            {
                case ExpiryMode.Off:
                    ExpiryDate = (DateTime?)null;
                    break;

                case ExpiryMode.Days:
                    // For example, a task created on some day with ExpiryDays 14 expires at
                    // midnight fourteen days later.
                    ExpiryDate = CreatedAt.Date.AddDays(SimpleFormulationMethod.ExpiryDays);
                    break;

                case ExpiryMode.Fixed:
                    break;
            }
        }

        /// <summary>
        /// Reuses the mode handler, so the new day count takes effect only under Days mode; under
        /// Off the date stays null and under Fixed it is kept.
        /// </summary>
        private void ApplyExpiryDaysChange()
        {
            ApplyExpiryModeChange();
        }

        /// <summary>
        /// Only fills in a missing volume when the volume becomes mandatory; an existing volume is
        /// kept, and turning the requirement off leaves the value as it is.
        /// </summary>
        private void ApplyFlaskVolumeChange()
        {
            if (SimpleFormulationMethod.IsFlaskVolumeMandatory)
            {
                if (FlaskVolume == null)
                {
                    // The internal setter is used so that neither validation nor the
                    // predefined-result check can block the default.
                    SetFlaskVolumeInternal(SimpleFormulationMethod.FlaskVolume);
                }
            }
        }

        private void ApplyReferenceWeightChange()
        {
            // As with the flask volume, the method's reference weight is copied only when the
            // weight is mandatory and the task has none.
            if (SimpleFormulationMethod.IsReferenceWeightMandatory && ReferenceWeight == null)
            {
                SetReferenceWeightInternal(SimpleFormulationMethod.ReferenceWeight);
            }
        }

        /// <summary>
        /// Writes back to the assigned method that derives from the value transmitted in the eventargs.
        /// </summary>
        protected override void WriteBackToMethod(IWeighingMethod method)
        {
            base.WriteBackToMethod(method);

            ISimpleFormulationMethod mymethod = (ISimpleFormulationMethod)method;
            // A null flask volume is written back to the method as 1.
            mymethod.FlaskVolume = FlaskVolume ?? 1;
        }

        /// <summary>
        /// Creates a new empty ad-hoc item.
        /// </summary>
        /// <returns>A newly created ad-hoc item.</returns>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            // First throws InvalidOperationException when the method has no item templates;
            // because Cast is lazy, only the first template has to be a simple formulation
            // template.
            ISimpleFormulationItemTemplate template = Method.ItemTemplates.Cast<ISimpleFormulationItemTemplate>().First();

            var item = _simpleFormulationTaskComponentFactory.CreateSimpleFormulationItemFromTemplate(this, template);
            return item;
        }

        private void AssertNoResultIfPredefined(string propertyName)
        {
            // Results lock these properties only for predefined items; the cast requires every
            // item checked to be an IWeighingResultItem.
            if (Method.PredefinedItems && Items.Cast<IWeighingResultItem>().Any(item => item.HasResult))
            {
                throw new InvalidOperationException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Task has already at least one result. Changing of {0} is not allowed anymore.", propertyName));
            }
        }

        /// <summary>
        /// After the base changes, a mandatory reference weight whose unit is no longer available
        /// is converted to the lowest unit in the list by enum order, unless results already lock
        /// it. An empty list makes Min throw InvalidOperationException on that path.
        /// </summary>
        protected override void ApplyDisplayUnitChanges(IList<WeightUnit> availableDisplayUnits)
        {
            base.ApplyDisplayUnitChanges(availableDisplayUnits);

            // Same condition that AssertNoResultIfPredefined enforces, evaluated here so the
            // conversion is skipped instead of throwing.
            bool readOnly = Method.PredefinedItems && Items.Cast<IWeighingResultItem>().Any(item => item.HasResult);

            if (SimpleFormulationMethod.IsReferenceWeightMandatory)
            {
                if (ReferenceWeight != null && !availableDisplayUnits.Contains(ReferenceWeight.Unit) && !readOnly)
                {
                    var newUnit = availableDisplayUnits.Min();
                    var convertedWeight = ReferenceWeight.ConvertTo(newUnit);
                    // Assigning through the public setter applies validation, and the
                    // predefined-result check cannot throw here because readOnly is false.
                    ReferenceWeight = Weight.Create(convertedWeight.Value, convertedWeight.Precision, newUnit);
                }   
            }
        }

        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // The units are materialised once because both the base check and Contains below
            // enumerate them.
            var activeUnitsList = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToList();
            var canFulfil = base.ValidateActiveUnits(activeUnitsList);

            var isReferenceUnitFulfilled = true;
            if (SimpleFormulationMethod.IsReferenceWeightMandatory)
            {
                // A missing reference weight puts no demand on the active units, so the check
                // stays fulfilled.
                if (ReferenceWeight != null)
                {
                    isReferenceUnitFulfilled = activeUnitsList.Contains(ReferenceWeight.Unit);
                }
            }

            // True only when both the base units and the reference weight unit can be met.
            return canFulfil ? isReferenceUnitFulfilled : false;
        }
    }
}
