/*
 * Specializes a dosing task for automated dosing: it builds or wraps a task entity, creates its
 * items through a component factory, and exposes statistics from an automated-dosing calculator.
 * The first constructor creates a fresh entity from the method and user and writes the dosing
 * position and vial detect offset into it. The second constructor wraps an existing entity. Both
 * constructors store the factory, the calculator and the configuration provider before calling
 * UpdateStatistics, so statistics exist once construction finishes. The resume overrides recompute
 * statistics after bulked notifications are released, and the selection overrides keep an item
 * that has a sample position or otherwise append new ad hoc items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Collections;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Statistics;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    /// <summary>
    /// Every item this task creates comes from _automatedDosingTaskComponentFactory, and which item
    /// is selected next depends on whether an item has a result and a sample position.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class AutomatedDosingTask : DosingTask, IAutomatedDosingTask
    {
        /// <summary>
        /// Builds items from templates and from persisted entities; both constructors reject null.
        /// </summary>
        private readonly IAutomatedDosingTaskComponentFactory _automatedDosingTaskComponentFactory;
        /// <summary>
        /// Returned by the TaskStatisticsCalculator override, so statistics computed by the base
        /// class use this calculator.
        /// </summary>
        private readonly ITaskStatisticsCalculatorForAutomatedDosing _taskStatisticsCalculator;

        /// <summary>
        /// Builds a new TaskEntity from the method and guiUser, then stores the method's dosing
        /// position values in it before the base constructor receives it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public AutomatedDosingTask(
            IAutomatedDosingMethod method,
            ITaskStatisticsCalculatorForAutomatedDosing taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
            IAutomatedDosingTaskComponentFactory automatedDosingTaskComponentFactory,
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
            IWeighingTaskLiquidPressureControl liquidPressureControl,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService,
            IGoToHomeProcessFactory moveHomeProcessFactory,
            ISystemMessageService systemMessageService,
            IUser guiUser,
            DosingModuleType dosingModuleType)
            : base(
                InitTaskEntityWithAdditionalValues(CreateTaskEntityAndInitWithBasicValues(method, guiUser), method),
                method,
                weighingInCalculatorFactory,
                adjustmentService,
                adjustmentTriggerHandler,
                automaticWeighingService,
                environmentAwareWeighingService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                loadcell,
                loadcellSettings,
                levelingMonitor,
                routineTestService,
                permissionService,
                itemChangeFinishedHandler,
                qualityStateService,
                dateTimeAccess,
                blockableBusinessWorker,
                alibiMemoryService,
                liquidPressureControl,
                moveHomeProcessFactory,
                systemMessageService,
                dosingModuleType)
        {
            // Set before UpdateStatistics is called at the end of the constructor, because item
            // creation and the TaskStatisticsCalculator override read these fields.
            _automatedDosingTaskComponentFactory =
                ParameterHelper.ThrowIfNull(automatedDosingTaskComponentFactory, "automatedDosingTaskComponentFactory");

            _taskStatisticsCalculator =
                ParameterHelper.ThrowIfNull(taskStatisticsCalculator, "taskStatisticsCalculator");

            // Base-class property; a null provider throws here rather than later during statistics
            // calculation.
            TaskStatisticsConfigurationProvider =
                ParameterHelper.ThrowIfNull(taskStatisticsConfigurationProvider,
                                            "taskStatisticsConfigurationProvider"
                    );

            // Computes the initial statistics once every dependency above is assigned.
            UpdateStatistics();
        }

        /// <summary>
        /// Wraps an existing entity, which is passed to the base unchanged, so any values already
        /// in Decimal1 and Decimal2 are kept; no user is needed because the entity is not created
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public AutomatedDosingTask(
            TaskEntity entity,
            ITaskStatisticsCalculatorForAutomatedDosing taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProviders,
            IAutomatedDosingTaskComponentFactory automatedDosingTaskComponentFactory,
            IWeighingMethod method,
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
            IWeighingTaskLiquidPressureControl liquidPressureControl,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService,
            IGoToHomeProcessFactory moveHomeProcessFactory,
            ISystemMessageService systemMessageService,
            DosingModuleType dosingModuleType)
            : base(
                entity,
                method,
                weighingInCalculatorFactory,
                adjustmentService,
                adjustmentTriggerHandler,
                automaticWeighingService,
                environmentAwareWeighingService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                loadcell,
                loadcellSettings,
                levelingMonitor,
                routineTestService,
                permissionService,
                itemChangeFinishedHandler,
                qualityStateService,
                dateTimeAccess,
                blockableBusinessWorker,
                alibiMemoryService,
                liquidPressureControl,
                moveHomeProcessFactory,
                systemMessageService,
                dosingModuleType
                )
        {
            // Same null checks as the first constructor in a different order, which is harmless
            // because none of these values is used before UpdateStatistics.
            TaskStatisticsConfigurationProvider =
                ParameterHelper.ThrowIfNull(taskStatisticsConfigurationProviders, 
                "taskStatisticsConfigurationProviders");

            _automatedDosingTaskComponentFactory =
                ParameterHelper.ThrowIfNull(automatedDosingTaskComponentFactory, "automatedDosingTaskComponentFactory");

            _taskStatisticsCalculator =
                ParameterHelper.ThrowIfNull(taskStatisticsCalculator, "taskStatisticsCalculator");

            UpdateStatistics();
        }

        /// <summary>
        /// Releases the item's bulked notifications first, then the task's, and only then
        /// recalculates, so statistics reflect the item's changes.
        /// </summary>
        protected override void ResumeNotificationsAndUpdateStatistics(IInternalWeighingResultItem item)
        {
            item.ResumeChangedNotificationsBulked();

            ResumeChangedNotificationsBulked();

            UpdateStatistics();
        }

        protected override void ResumeNotificationsAndUpdateStatistics(
            IEnumerable<IInternalWeighingResultItem> items)
        {
            // An empty sequence skips the loop but still resumes the task's notifications and
            // recomputes statistics.
            foreach (var item in items)
            {
                item.ResumeChangedNotificationsBulked();
            }
            ResumeChangedNotificationsBulked();
            UpdateStatistics();
        }

        /// <summary>
        /// Forwards subscriptions to the base TaskStatisticsBaseHasChanged event, so subscribers
        /// are notified whenever the base raises it.
        /// </summary>
        public event EventHandler TaskStatisticsHasChanged
        {
            add
            {
                TaskStatisticsBaseHasChanged += value;
            }
            remove
            {
                TaskStatisticsBaseHasChanged -= value;
            }
        }

        /// <summary>
        /// Exposes the base statistics, which hold the values from the last UpdateStatistics call.
        /// </summary>
        public StatisticsData TaskStatistics
        {
            get
            {
                return TaskStatisticsBase;
            }
        }

        protected override ITaskStatisticsCalculator TaskStatisticsCalculator
        {
            get
            {
                return _taskStatisticsCalculator;
            }
        }

        /// <summary>
        /// Uses only the method's first item template; First throws if the method has no templates,
        /// and Cast throws if that template is not an IAutomatedDosingItemTemplate.
        /// </summary>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            var template = Method.ItemTemplates.Cast<IAutomatedDosingItemTemplate>().First();

            IInternalWeighingResultItem adHocItem =
                _automatedDosingTaskComponentFactory.CreateAutomatedDosingItemFromTemplate(this,
                                                                                           template);

            return adHocItem;
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            var item = _automatedDosingTaskComponentFactory.CreateAutomatedDosingItemFromEntity(entity, this);

            return item;
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            // A null template survives the cast as null and is then rejected by ThrowIfNull, while
            // a template of another type throws InvalidCastException before the null check.
            IInternalWeighingResultItem newItem =
                _automatedDosingTaskComponentFactory.CreateAutomatedDosingItemFromTemplate(this,
                                                                                           ParameterHelper
                                                                                               .ThrowIfNull((IAutomatedDosingItemTemplate)template,
                                                                                                            "template"));
            return newItem;
        }

        /// <summary>
        /// With no current item, reuses the last loaded item if it is still open, or appends a new
        /// ad hoc item; with a current item, keeps it if it has a sample position, or appends a new
        /// one.
        /// </summary>
        protected override IWeighingItem GetNextSelectableAdhocItem(IWeighingItem currentItem)
        {
            if (currentItem == null)
            {
                // The as cast yields null both for an empty LoadedItems and for a last item that
                // is not an IAutomatedDosingItem, and both cases return null.
                var lastItem = LoadedItems.LastOrDefault() as IAutomatedDosingItem;
                if (lastItem == null)
                {
                    return null;
                }

                IInternalWeighingItem item;
                // Example: if the last item already has a weighing result, a new ad hoc item is
                // appended; if it is still pending and not excluded, it is selected again.
                if (lastItem.HasResult || lastItem.Excluded)
                {
                    item = AddNewAdHocItem();
                }
                else
                {
                    item = (IInternalWeighingItem) lastItem;
                }

                return item;
            }

            // Direct cast, so a current item that is not an IAutomatedDosingItem throws here.
            var automatedDosingItem = (IAutomatedDosingItem) currentItem;

            // An item that already has a sample position stays selected instead of a new item
            // being appended.
            if (automatedDosingItem.SamplePosition.HasValue)
            {
                return currentItem;
            }

            // Each call that reaches this point appends another ad hoc item.
            IInternalWeighingItem newNextItem = AddNewAdHocItem();
            return newNextItem;
        }

        /// <summary>
        /// The current item stays selected only when it has both a result and a sample position;
        /// every other case, including a null current item, is left to the base selection.
        /// </summary>
        protected override IWeighingItem GetNextSelectablePredefinedItem(IWeighingItem currentItem)
        {
            bool currentItemIsNotNull = currentItem != null;

            // The && short-circuit keeps a null current item from being cast and dereferenced.
            bool currentItemHasResult = currentItemIsNotNull && ((IWeighingResultItem) currentItem).HasResult;
            bool currentItemHasSamplePosition = currentItemIsNotNull && ((IAutomatedDosingItem) currentItem).SamplePosition.HasValue;

            if (currentItemHasResult && currentItemHasSamplePosition)
            {
                return currentItem;
            }

            return base.GetNextSelectablePredefinedItem(currentItem);
        }

        /// <summary>
        /// Static because it runs inside the constructor initializer, before the instance exists;
        /// it stores DosingPosition in Decimal1 and VialDetectPositionOffset in Decimal2 and
        /// returns the same entity so the call can be nested in the base arguments.
        /// </summary>
        private static TaskEntity InitTaskEntityWithAdditionalValues(TaskEntity taskEntity, IAutomatedDosingMethod automatedDosingMethod)
        {
            DosingPositionConfiguration dosingPositionConfiguration = automatedDosingMethod.DosingPositionConfiguration;
            taskEntity.Decimal1 = dosingPositionConfiguration.DosingPosition;
            taskEntity.Decimal2 = dosingPositionConfiguration.VialDetectPositionOffset;
            return taskEntity;
        }

        /// <summary>
        /// Copies the dosing head's substance name and lot ID onto the current item's result
        /// identifiers.
        /// </summary>
        public void UpdateCurrentItemFromDosingHead(DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            // An item that already has a result keeps its identifiers, and the dosing head data is
            // ignored.
            if (((IWeighingResultItem) CurrentItem).HasResult)
            {
                // set sample name and sample id only if the item has no result yet
                return;
            }
            // Maps the substance name to the Substance field and the lot ID to the LotName field,
            // the same fields an RFID identifier tag would fill.
            var data = new Dictionary<IdentifierRfidTagField, string>()
                {
                    {IdentifierRfidTagField.Substance, dosingHeadSubstanceData.SubstanceName},
                    {IdentifierRfidTagField.LotName, dosingHeadSubstanceData.LotId}
                };
            UpdateResultIdsOnCurrentItemFromDosingHead(data);
        }
    }
}
