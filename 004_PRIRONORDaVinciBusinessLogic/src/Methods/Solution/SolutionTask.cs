/*
 * Prepares solutions as a dosing task, adding solution-specific header data (expiry date,
 * production date, stock-solution concentration and its unit) kept in generic slots of the task
 * entity, and building its items through a solution component factory. For a new task, a static
 * step fills those slots from the method before the base constructor runs; a loaded task keeps its
 * stored entity as is. When the method is edited, ApplyMethodChanges compares old and new settings
 * and re-derives dates, or fills empty concentration values, only for settings that changed. Item
 * selection decides when to reuse the current or last ad-hoc item and when to add a new one, and
 * new ad-hoc items inherit concentration, dilution, target weight, density and molar mass from the
 * previous item. Callers push dosing-head data in to set the current item's RFID ids, purity,
 * molar mass and density.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using ILockTransactionScopeFactory = PRIRONOR.DaVinci.Base.ILockTransactionScopeFactory;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    internal class SolutionTask : DosingTask, ISolutionTask
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SolutionTask));
        /// <summary>
        /// Used for every item creation path: new ad-hoc items, items rebuilt from stored entities
        /// and items built from templates.
        /// </summary>
        private readonly ISolutionTaskComponentFactory _solutionTaskComponentFactory;

        /// <summary>
        /// Constructor for a new task. The entity is created from the method and user, then filled
        /// with solution defaults, all before the base constructor receives it. A static helper is
        /// used because instance members are not available before the base call.
        /// </summary>
        public SolutionTask(ISolutionMethod method, ISolutionTaskComponentFactory solutionTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService,
            IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService, ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer, ILoadcell loadcell, ILoadcellSettings loadcellSettings,
            ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService,
            IPermissionService permissionService, IWeighingTaskLiquidPressureControl liquidPressureControl,
            IItemChangeFinishedHandler itemChangeFinishedHandler, IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService, IGoToHomeProcessFactory moveHomeProcessFactory,
            ISystemMessageService systemMessageService, IUser guiUser, DosingModuleType dosingModuleType)
            : base(InitTaskEntityWithAdditionalValues(CreateTaskEntityAndInitWithBasicValues(method, guiUser), method, dateTimeAccess),
                method, weighingInCalculatorFactory,
                   adjustmentService, adjustmentTriggerHandler, automaticWeighingService, environmentAwareWeighingService, lockTransactionScopeFactory,
                   methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService, permissionService, itemChangeFinishedHandler,
                   qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService,
                   liquidPressureControl, moveHomeProcessFactory, systemMessageService, dosingModuleType)
        {
            _solutionTaskComponentFactory = solutionTaskComponentFactory.ThrowIfNull("solutionTaskComponentFactory");
        }

        /// <summary>
        /// Constructor for an existing task. The given entity goes to the base class unchanged, so
        /// stored dates and concentration are kept and no method defaults are applied.
        /// </summary>
        public SolutionTask(TaskEntity entity, ISolutionMethod method, ISolutionTaskComponentFactory solutionTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService,
            IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer, ILoadcell loadcell,
            ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService,
            IPermissionService permissionService, IWeighingTaskLiquidPressureControl liquidPressureControl,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService, IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService, IGoToHomeProcessFactory moveHomeProcessFactory,
            ISystemMessageService systemMessageService, DosingModuleType dosingModuleType)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings,
                levelingMonitor, routineTestService, permissionService, itemChangeFinishedHandler,
                qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService,
                liquidPressureControl, moveHomeProcessFactory, systemMessageService, dosingModuleType)
        {
            _solutionTaskComponentFactory = solutionTaskComponentFactory.ThrowIfNull("solutionTaskComponentFactory");
        }

        /// <summary>
        /// Stored in Date1 as UTC and exposed in local time. The setter converts with
        /// ToUniversalTime and the getter converts back with ToLocalTime.
        /// </summary>
        public DateTime? ExpiryDate
        {
            get { return Entity.Date1 != null ? Entity.Date1.Value.ToLocalTime() : (DateTime?)null; }

            set
            {
                // Compares against the local-time getter, so assigning the current value does
                // nothing: no mode check and no notification. Assigning null when already null
                // never throws.
                if (ExpiryDate != value)
                {
                    // Only a non-null value is rejected while the mode is Off. Clearing to null is
                    // always allowed, which ApplyExpiryModeAndExpiryDaysChange relies on when the
                    // mode switches to Off.
                    if (value != null && SolutionMethod.ExpiryDateMode == ExpiryMode.Off)
                    {
                        throw new InvalidOperationException("ExpiryDateMode is Off!");
                    }

                    Entity.Date1 = value != null ? value.Value.ToUniversalTime() : (DateTime?)null;
                    OnPropertyChanged("ExpiryDate");
                }
            }
        }

        /// <summary>
        /// Same UTC/local scheme as ExpiryDate, using the Date2 slot.
        /// </summary>
        public DateTime? ProductionDate
        {
            get { return Entity.Date2 != null ? Entity.Date2.Value.ToLocalTime() : (DateTime?)null; }

            set
            {
                if (ProductionDate != value)
                {
                    // Clearing stays allowed here too, so ApplyProductionModeChange can set null
                    // after the mode becomes Off.
                    if (value != null && SolutionMethod.ProductionDateMode == ProductionMode.Off)
                    {
                        throw new InvalidOperationException("ProductionDateMode is Off!");
                    }

                    Entity.Date2 = value != null ? value.Value.ToUniversalTime() : (DateTime?)null;
                    OnPropertyChanged("ProductionDate");
                }
            }
        }

        /// <summary>
        /// The value is kept in Decimal3 and its precision in Int1. Without a stored precision, the
        /// value is rebuilt without one.
        /// </summary>
        public ValueWithPrecision StockSolutionConcentration
        {
            get
            {
                return Entity.Int1 != null
                    ? ValueWithPrecision.Create(Entity.Decimal3, Entity.Int1.Value)
                    : ValueWithPrecision.Create(Entity.Decimal3);
            }
            set
            {
                if (StockSolutionConcentration != value)
                {
                    // The changeability check runs before value validation. So when concentration
                    // settings are locked, any differing value, even a valid one, throws
                    // InvalidOperationException rather than ArgumentOutOfRangeException.
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();

                    var validationErrorMessage = MethodsValidation.ValidateStockSolutionConcentration(value);
                    if (!string.IsNullOrEmpty(validationErrorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", validationErrorMessage);
                    }

                    // Value and precision are written as a pair, and both are cleared on null, so
                    // the getter rebuilds the same pair.
                    Entity.Decimal3 = value != null ? value.Value : (decimal?) null;
                    Entity.Int1 = value != null ? value.Precision : (int?)null;
                    OnPropertyChanged("StockSolutionConcentration");
                }
            }
        }

        /// <summary>
        /// Stored in String1. It is guarded by the same changeability check as the concentration,
        /// then by its own validation.
        /// </summary>
        public string StockSolutionConcentrationUnit
        {
            get { return Entity.String1; }
            set
            {
                if (StockSolutionConcentrationUnit != value)
                {
                    ThrowIfChangingOfConcentrationSettingsIsNotAllowed();

                    var validationErrorMessage = MethodsValidation.ValidateStockSolutionConcentrationUnit(value);
                    if (!string.IsNullOrEmpty(validationErrorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", validationErrorMessage);
                    }

                    Entity.String1 = value;
                    OnPropertyChanged("StockSolutionConcentrationUnit");
                }
            }
        }

        /// <summary>
        /// Base changes are applied first. Then the four solution settings are compared one by one,
        /// and each difference triggers only its own re-derivation. The casts require both methods
        /// to be solution methods.
        /// </summary>
        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            base.ApplyMethodChanges(oldMethod, newMethod);

            var solutionMethodOld = (ISolutionMethod)oldMethod;
            var solutionMethodNew = (ISolutionMethod)newMethod;

            if (solutionMethodOld.ProductionDateMode != solutionMethodNew.ProductionDateMode)
            {
                ApplyProductionModeChange();
            }

            // Expiry is recomputed when either the mode or the day count changes, because the day
            // count feeds the Days calculation.
            if (solutionMethodOld.ExpiryDateMode != solutionMethodNew.ExpiryDateMode ||
                solutionMethodOld.ExpiryDays != solutionMethodNew.ExpiryDays)
            {
                ApplyExpiryModeAndExpiryDaysChange();
            }

            // A changed concentration or unit only fills an empty task value, so values already on
            // the task survive a method edit.
            if (solutionMethodOld.StockSolutionConcentration != solutionMethodNew.StockSolutionConcentration)
            {
                ApplyStockSolutionConcentrationChange();
            }

            if (solutionMethodOld.StockSolutionConcentrationUnit != solutionMethodNew.StockSolutionConcentrationUnit)
            {
                ApplyStockSolutionConcentrationUnitChange();
            }
        }

        /// <summary>
        /// Reads the mode from SolutionMethod, the task's current Method, not from the method
        /// passed to ApplyMethodChanges. Modes other than Off and Today leave the production date
        /// untouched.
        /// </summary>
        private void ApplyProductionModeChange()
        {
            switch (SolutionMethod.ProductionDateMode)
            {
                case ProductionMode.Off:
                    ProductionDate = null;
                    break;

                case ProductionMode.Today:
                {
                    // Uses the task's creation day, not the current day. For example, a task
                    // created at 14:30 gets midnight of that same day. The setter accepts this
                    // because the mode is not Off.
                    ProductionDate = CreatedAt.Date;
                    break;
                }
            }
        }

        /// <summary>
        /// Days mode counts from the creation day. For example, with ExpiryDays 30, a task created
        /// on day D expires at midnight of D+30. Other modes, such as Fixed, keep the existing
        /// expiry date.
        /// </summary>
        private void ApplyExpiryModeAndExpiryDaysChange()
        {
            switch (SolutionMethod.ExpiryDateMode)
            {
                case ExpiryMode.Off:
                    ExpiryDate = null;
                    break;

                case ExpiryMode.Days:
                {
                    ExpiryDate = CreatedAt.Date.AddDays(SolutionMethod.ExpiryDays);
                    break;
                }
            }
        }

        private void ApplyStockSolutionConcentrationUnitChange()
        {
            // only take over the unit of the method, if the task has none yet
            if (StockSolutionConcentrationUnit == null)
            {
                // Assignment goes through the property setter, so the changeability check and unit
                // validation still apply and can throw.
                StockSolutionConcentrationUnit = SolutionMethod.StockSolutionConcentrationUnit;
            }
        }

        private void ApplyStockSolutionConcentrationChange()
        {
            // only take over the concentration of the method, if the task has none yet
            if (StockSolutionConcentration == null)
            {
                // Goes through the setter as well, so a locked configuration or an invalid method
                // value throws here.
                StockSolutionConcentration = SolutionMethod.StockSolutionConcentration;
            }
        }

        /// <summary>
        /// Resumes bulked change notifications on the item first and then on the task itself. The
        /// base implementation is not called.
        /// </summary>
        protected override void ResumeNotificationsAndUpdateStatistics(IInternalWeighingResultItem item)
        {
            item.ResumeChangedNotificationsBulked();
            ResumeChangedNotificationsBulked();
        }

        /// <summary>
        /// Each item's notifications are resumed before the task's, and the task's are resumed once
        /// after all items.
        /// </summary>
        protected override void ResumeNotificationsAndUpdateStatistics(IEnumerable<IInternalWeighingResultItem> items)
        {
            foreach (var item in items)
            {
                item.ResumeChangedNotificationsBulked();
            }
            ResumeChangedNotificationsBulked();
        }

        /// <summary>
        /// Uses the first item template of the method. First throws if there is none, and Cast
        /// throws if a template is not a solution template.
        /// </summary>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            var firstItemTemplate = Method.ItemTemplates.Cast<ISolutionItemTemplate>().First();
            var solutionItem = _solutionTaskComponentFactory.CreateSolutionItemFromTemplate(this, firstItemTemplate);

            return solutionItem;
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            var weighingItem = _solutionTaskComponentFactory.CreateSolutionItemFromEntity(entity, this);
            return weighingItem;
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            // The cast runs before ThrowIfNull, so a non-solution template throws
            // InvalidCastException, while a null template passes the cast and reaches ThrowIfNull.
            var weighingItem = _solutionTaskComponentFactory.CreateSolutionItemFromTemplate(this, ((ISolutionItemTemplate) template).ThrowIfNull("template"));
            return weighingItem;
        }

        protected override IWeighingItem GetNextSelectableAdhocItem(IWeighingItem currentItem)
        {
            // With no current item, the last loaded item decides. An empty list, or a last item
            // that is not a solution item, yields null.
            if (currentItem == null)
            {
                var lastAdhocItem = LoadedItems.LastOrDefault() as ISolutionItem;
                if (lastAdhocItem == null)
                {
                    return null;
                }

                // The last item counts as measured once it has an actual concentration or is
                // excluded. A new item is added only when it is measured and not in the sample
                // changer. An unmeasured item, or one already placed in the sample changer, is
                // reused.
                bool itemHasMeasurements = lastAdhocItem.ActualConcentration != null || lastAdhocItem.Excluded;
                bool alreadyInSampleChanger = lastAdhocItem.SamplePosition.HasValue;
                return itemHasMeasurements && !alreadyInSampleChanger ? AddNewAdHocItem() : lastAdhocItem;
            }

            var currentSolutionItem = (ISolutionItem) currentItem; 
            // The current item is kept while its second weighing step has no result and it is not
            // excluded, or while it holds a sample position. For example, with a second-step
            // result, not excluded and no sample position, a new ad-hoc item is added.
            var noResultYet = currentSolutionItem.ResultOfSecondWeighingStep == null && !currentSolutionItem.Excluded;
            var alreadyInChanger = currentSolutionItem.SamplePosition.HasValue;
            return noResultYet || alreadyInChanger ? currentItem : AddNewAdHocItem();
        }

        protected override IWeighingItem GetNextSelectablePredefinedItem(IWeighingItem currentItem)
        {
            var needNextItemToBeFound = currentItem != null;

            // The && short-circuit keeps a null current item away from the casts. A complete item
            // that sits in the sample changer stays selected; every other case uses the base
            // selection.
            if (needNextItemToBeFound && ((IInternalWeighingResultItem)currentItem).HasResultForAllWeighingSteps &&
                ((ISolutionItem)currentItem).SamplePosition.HasValue)
            {
                return currentItem;
            }

            return base.GetNextSelectablePredefinedItem(currentItem);
        }

        /// <summary>
        /// Base initialization runs first. With no previous item, the cast leaves null and nothing
        /// is inherited. With a sample changer, values are copied from the last item
        /// unconditionally; otherwise they are copied only where the template leaves them empty.
        /// </summary>
        protected override void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
        {
            base.InitializeNewAdHocItem(newItem, lastItem);

            var lastSolutionItem = (ISolutionItem) lastItem;
            if (lastSolutionItem == null)
            {
                return;
            }

            var newSolutionItem = (ISolutionItem) newItem;
            // Assumes the method also implements ISampleChangerSettings; the double cast throws
            // otherwise.
            if (((ISampleChangerSettings)(ISolutionMethod) Method).IsSampleChangerAvailable)
            {
                InitializeNewItemFromLastItem(newSolutionItem, lastSolutionItem);
            }
            else
            {
                InitializeNewItemFromDefaultItem(newItem, newSolutionItem, lastSolutionItem);
            }
        }

        /// <summary>
        /// The solution type decides whether target concentration or dilution factor is carried
        /// over. Density is copied only when it does not come from the dosing head, because
        /// UpdateCurrentItemFromSolventDosingHead supplies it in that case.
        /// </summary>
        private void InitializeNewItemFromLastItem(ISolutionItem newSolutionItem, ISolutionItem lastSolutionItem)
        {
            if (SolutionMethod.SolutionType == SolutionType.Solution)
            {
                newSolutionItem.TargetConcentration = lastSolutionItem.TargetConcentration;
            }
            else
            {
                newSolutionItem.DilutionFactor = lastSolutionItem.DilutionFactor;
            }

            newSolutionItem.SetTargetWeightSolution(lastSolutionItem.TargetWeightSolution);

            if (!SolutionMethod.UseDensityFromDosingHead)
            {
                newSolutionItem.DensityOfSolution = lastSolutionItem.DensityOfSolution;
            }
        }

        private void InitializeNewItemFromDefaultItem(IWeighingItem newItem, ISolutionItem newSolutionItem, ISolutionItem lastSolutionItem)
        {
            // An item without a template inherits nothing, even when a last item exists.
            var itemTemplate = (ISolutionItemTemplate)newItem.ItemTemplate;
            if (itemTemplate == null)
            {
                return;
            }

            // Template values take precedence: each field is copied from the last item only where
            // the template's field is null.
            if (SolutionMethod.SolutionType == SolutionType.Solution)
            {
                if (itemTemplate.TargetConcentration == null)
                {
                    newSolutionItem.TargetConcentration = lastSolutionItem.TargetConcentration;
                }
            }
            else
            {
                if (!itemTemplate.DilutionFactor.HasValue)
                {
                    newSolutionItem.DilutionFactor = lastSolutionItem.DilutionFactor;
                }
            }

            if (itemTemplate.TargetWeightSolution == null)
            {
                newSolutionItem.SetTargetWeightSolution(lastSolutionItem.TargetWeightSolution);
            }

            // Molar mass is carried over only when the solute is dosed manually, the concentration
            // unit is molar and the template has none. With automatic solute dosing,
            // UpdateCurrentItemFromSoluteDosingHead sets it instead.
            if (SolutionMethod.SoluteWeightSource == SoluteWeightSource.Manual
                && SolutionMethod.IsVolumetricConcentrationUnitMolar
                && itemTemplate.MolarMass == null)
            {
                newSolutionItem.MolarMass = lastSolutionItem.MolarMass;
            }
        }

        protected override SmartTracValues GetSmartTracValuesForNewAdHocItem(IWeighingResultItem lastItem,
            IWeighingItem newItem, bool isSmartTracEnabled)
        {
            // Do not copies target to new item as target weigh was calculated from old target concentration.
            // Therefore copy would display the wrong target weight in main screen.
            var values = base.GetSmartTracValuesForNewAdHocItem(lastItem, newItem, isSmartTracEnabled);
            // All other SmartTrac values from the base stay as computed; only the target weight is
            // cleared.
            values.TargetWeight = null;
            return values;

        }

        /// <summary>
        /// Applies the solute dosing head's data to the current item. It expects CurrentItem to be
        /// a solution item.
        /// </summary>
        public void UpdateCurrentItemFromSoluteDosingHead(DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            var method = (ISolutionMethod) Method;
            var methodSoluteIsManuallyDosed = method.SoluteWeightSource == SoluteWeightSource.Manual;
            var currentItem = (IInternalSolutionItem) CurrentItem;
            // Manual solute dosing, or a current item that already has a result, makes the call a
            // no-op apart from a debug log, so a finished item is never rewritten.
            if (methodSoluteIsManuallyDosed || currentItem.HasResult) 
            {
                Logger.Debug("UpdateCurrentItemFromSoluteDosingHead must be called only if result for component 1 still pending and component 1 is dosed automatically.");
                return;
            }

            // set rfid infos of solute
            var newResultIds = new Dictionary<IdentifierRfidTagField, string>
            {
                {IdentifierRfidTagField.SoluteSubstance, dosingHeadSubstanceData.SubstanceName},
                {IdentifierRfidTagField.SoluteLotName, dosingHeadSubstanceData.LotId}
            };

            // Both ids are passed in one dictionary, so substance and lot are updated together.
            UpdateResultIdsOnCurrentItemFromDosingHead(newResultIds);

            // set purity of solute
            if (method.SolutionType == SolutionType.Solution)
            {
                var purity = ValueWithPrecision.Create(dosingHeadSubstanceData.Purity);
                currentItem.SetPurity(purity);
            }

            // set molar mass of solute
            if (method.SolutionType == SolutionType.Solution && method.IsVolumetricConcentrationUnitMolar)
            {
                var soluteMolarMass = ValueWithPrecision.Create(dosingHeadSubstanceData.MolarMass);
                currentItem.SetMolarMass(soluteMolarMass);
            }
        }

        /// <summary>
        /// Applies solvent data from the dosing head to the current item while the second weighing
        /// step is still pending.
        /// </summary>
        public void UpdateCurrentItemFromSolventDosingHead(DosingHeadType dosingHeadType, DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            var currentItem = (IInternalSolutionItem) CurrentItem;
            // Ignores the call, apart from a debug log, when the second step already has a result
            // or the head is not liquid. This guard makes the later cast to
            // LiquidDosingHeadSubstanceData hold.
            if (currentItem.ResultOfSecondWeighingStep != null || dosingHeadType != DosingHeadType.Liquid)
            {
                Logger.Debug("UpdateCurrentItemFromSolventDosingHead must be called only if result for component 2 still pending and only with liquid head data.");
                return;
            }

            // set rfid infos of solvent
            var newResultIds = new Dictionary<IdentifierRfidTagField, string>
            {
                {IdentifierRfidTagField.SolventSubstance, dosingHeadSubstanceData.SubstanceName},
                {IdentifierRfidTagField.SolventLotName, dosingHeadSubstanceData.LotId}
            };

            UpdateResultIdsOnCurrentItemFromDosingHead(newResultIds);

            // Set density of items classic solution if automatic solvent dosing is enabled
            if (((ISolutionMethod) Method).UseDensityFromDosingHead)
            {
                var solventDensity = ValueWithPrecision.Create(((LiquidDosingHeadSubstanceData)dosingHeadSubstanceData).Density);
                currentItem.SetDensityOfSolution(solventDensity);
            }
        }

        /// <summary>
        /// Runs before the base constructor. It copies dosing position and vial detect offset into
        /// Decimal1 and Decimal2, the concentration pair and unit into Decimal3, Int1 and String1,
        /// and derives Date1 and Date2 from the method's modes.
        /// </summary>
        private static TaskEntity InitTaskEntityWithAdditionalValues(TaskEntity taskEntity, ISolutionMethod solutionMethod, IDateTimeAccess dateTimeAccess)
        {
            var dosingPositionConfiguration = ((IDosingPositionConfigurationProvider)solutionMethod).DosingPositionConfiguration;
            taskEntity.Decimal1 = dosingPositionConfiguration.DosingPosition;
            taskEntity.Decimal2 = dosingPositionConfiguration.VialDetectPositionOffset;

            taskEntity.Decimal3 = solutionMethod.StockSolutionConcentration != null ? solutionMethod.StockSolutionConcentration.Value : (decimal?)null;
            taskEntity.Int1 = solutionMethod.StockSolutionConcentration != null ? solutionMethod.StockSolutionConcentration.Precision : (int?)null;
            taskEntity.String1 = solutionMethod.StockSolutionConcentrationUnit;

            switch (solutionMethod.ExpiryDateMode)
            {
                case ExpiryMode.Days:
                    // Counts from today's local date, not from CreatedAt. For example, with
                    // ExpiryDays 7, today's midnight plus 7 days is converted to UTC and stored.
                    taskEntity.Date1 = dateTimeAccess.Now.Date.AddDays(solutionMethod.ExpiryDays).ToUniversalTime();
                    break;

                case ExpiryMode.Fixed:
                    // Fixed mode starts from today's date. Off, and any other mode, leaves Date1
                    // unset.
                    taskEntity.Date1 = dateTimeAccess.Now.Date.ToUniversalTime();
                    break;
            }

            // Every production mode except Off starts with today's date, stored in UTC.
            taskEntity.Date2 = solutionMethod.ProductionDateMode == ProductionMode.Off ? (DateTime?)null : dateTimeAccess.Now.Date.ToUniversalTime();
            return taskEntity;
        }

        /// <summary>
        /// A null or empty message from validation means changes are allowed. Any other message is
        /// thrown as InvalidOperationException and blocks both concentration setters.
        /// </summary>
        private void ThrowIfChangingOfConcentrationSettingsIsNotAllowed()
        {
            var errormessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(SolutionMethod);
            if (!string.IsNullOrEmpty(errormessage))
            {
                throw new InvalidOperationException(errormessage);
            }
        }

        /// <summary>
        /// Casts on every access, so it throws InvalidCastException if Method is not a solution
        /// method.
        /// </summary>
        private ISolutionMethod SolutionMethod
        {
            get { return ((ISolutionMethod) Method); }
        }
    }
}
