/*
 * Runs the result-producing side of a weighing task. It decides whether a result may be added,
 * starts a main or mean-value capture through the environment-aware weighing service, and turns
 * the finished capture into a stored result on the current item. It also keeps the task-level
 * in-level, min-weigh, GWP and statistics states current. Manual StartAddResult calls and
 * automatic net-weight triggers share one path: guards, suspended change notifications, capture,
 * HandleEnvironmentAwareWeighingProcessFinished, then AddResultAndUpdateStatistics, which persists
 * inside a lock transaction. Automatic triggers are paused while a tare or zero is pending, using
 * suspension ids kept in lists guarded by _suspendLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal abstract class WeighingTaskWithResults : WeighingTask, IInternalWeighingTaskWithResults
    {
        /// <summary>
        /// Values a new ad-hoc item takes over from the previous item. A member left null means the
        /// new item keeps its own value, because InitializeNewAdHocItem applies only non-null
        /// members.
        /// </summary>
        protected class SmartTracValues
        {
            public WeightUnit? DisplayUnit { get; set; }

            public Weight TargetWeight { get; set; }

            public Weight LowerTolerance { get; set; }

            public Weight UpperTolerance { get; set; }
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTaskWithResults));
        private readonly Factory<IWeighingInCalculator> _weighingInCalculatorFactory;
        /// <summary>
        /// Suspension ids handed out by SuspendNetWeightTriggers for each requested tare. They are
        /// used as a stack: a finished tare resumes the most recent id, and deactivation resumes
        /// all of them. Read and written only under _suspendLock.
        /// </summary>
        private readonly List<Guid> _netWeightTriggerSuspendIdsDueToTare = new List<Guid>();
        /// <summary>
        /// Same stack as the tare list, but filled by zero requests from OnZeroActionStateChanged.
        /// It is emptied by OnZeroActionStateChangeHandlingDeactivated.
        /// </summary>
        private readonly List<Guid> _netWeightTriggerSuspendIdsDueToZero = new List<Guid>();
        private readonly IPermissionService _permissionService;
        private readonly IItemChangeFinishedHandler _itemChangeFinishedHandler;
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly IAlibiMemoryService _alibiMemory;
        private readonly IAdjustmentTriggerHandler _adjustmentTriggerHandler;
        /// <summary>
        /// Guards both suspension-id lists and _tareActionStateChangeHandlingActivated, because
        /// tare and zero state events can arrive while the trigger is being activated or
        /// deactivated.
        /// </summary>
        private readonly object _suspendLock = new object();
        /// <summary>
        /// Stays null when no checker factory was passed. In that case AddResultAndUpdateStatistics
        /// skips the plausibility check and never excludes an item on its own.
        /// </summary>
        private readonly IWeighingTaskPlausibilityChecker _plausibilityChecker;
        /// <summary>
        /// Backing value of AllowAddResult. It is only replaced through the private setter so that
        /// a property change is raised once per real change.
        /// </summary>
        private bool _allowAddResult;
        /// <summary>
        /// True from the moment StartAddResult passes its guards until the capture reports its
        /// outcome. UpdateExecutionState reads it to cancel a running capture when the task stops
        /// executing.
        /// </summary>
        private bool _addingResult;
        /// <summary>
        /// Set and cleared by SuspendAutomaticResultTrigger and ResumeAutomaticResultTrigger.
        /// CheckShouldActivateAutomaticResultTrigger refuses activation while it is true.
        /// </summary>
        private bool _automaticResultTriggerSuspended;
        /// <summary>
        /// False only while an add started by the automatic trigger is still open. CancelAddResult
        /// cancels only in that window, so a manual add is never cancelled by the trigger.
        /// </summary>
        private bool _addResultFinished;
        /// <summary>
        /// Public mirror of the add-in-progress state. Every change is announced through
        /// AddResultRunningChanged with the old and new value.
        /// </summary>
        private bool _isAddResultRunning;
        /// <summary>
        /// Lazily built cache for AvailableTargetUnits. UpdateAvailableTargetUnits replaces it when
        /// the method changes.
        /// </summary>
        private IEnumerable<WeightUnit> _availableTargetUnits;
        /// <summary>
        /// Checked inside the tare event handler so that an event arriving after deactivation is
        /// ignored.
        /// </summary>
        private bool _tareActionStateChangeHandlingActivated;
        /// <summary>
        /// Last statistics computed by UpdateStatistics. It is null when statistics are disabled or
        /// no calculator is available.
        /// </summary>
        private StatisticsData _taskStatisticsBase;
        private ITaskStatisticsConfigurationProvider _taskConfigurationProvider;

        /// <summary>
        /// Forwards the shared dependencies to WeighingTask. Most of the others are rejected by
        /// ThrowIfNull when missing; the plausibility checker factory is optional.
        /// </summary>
        protected WeighingTaskWithResults(
            TaskEntity entity,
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
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService,
            IWeighingTaskPlausibilityCheckerFactory plausibilityCheckerFactory = null)
            : base(
                entity,
                method,
                adjustmentService,
                automaticWeighingService,
                environmentAwareWeighingService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                loadcell,
                loadcellSettings,
                levelingMonitor)
        {
            _adjustmentTriggerHandler = adjustmentTriggerHandler;
            RoutineTestService = routineTestService.ThrowIfNull("routineTestService");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _weighingInCalculatorFactory = weighingInCalculatorFactory.ThrowIfNull("weighingInCalculatorFactory");
            _itemChangeFinishedHandler = itemChangeFinishedHandler.ThrowIfNull("itemChangeFinishedHandler");
            QualityStateService = qualityStateService.ThrowIfNull("qualityStateService");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            BlockableBusinessWorker = blockableBusinessWorker.ThrowIfNull("blockableBusinessWorker");
            _alibiMemory = alibiMemoryService.ThrowIfNull("alibiMemoryService");

            // A checker is only created when a factory is given, so tasks built without one run
            // with no plausibility check.
            if (plausibilityCheckerFactory != null)
            {
                _plausibilityChecker = plausibilityCheckerFactory.CreatePlausibilityCheckerForWeighingTask();
            }

            // Starts true so that CancelAddResult does nothing before the first automatic add.
            _addResultFinished = true;
        }

        protected IRoutineTestService RoutineTestService { get; private set; }

        protected IQualityStateService QualityStateService { get; private set; }

        protected IWorker BlockableBusinessWorker { get; private set; }

        public event EventHandler TareStartFailed;

        public event EventHandler<ResultAddedEventArgs> ResultAdded;

        public event EventHandler<ResultDiscardedEventArgs> ResultDiscarded;

        public event EventHandler<WeighingResultAddedEventArgs>AutomaticResultReceived;
       
        public event EventHandler<StateChangedEventArgs<bool>> AddResultRunningChanged;

        /// <summary>
        /// Includes item changes only when items are already loaded, so reading this property never
        /// forces items to load.
        /// </summary>
        public override bool HasRecursiveChanged
        {
            get
            {
                bool itemsHaveRecursiveChanged = ItemsLoaded && Items.Cast<IWeighingResultItem>().Any(item => item.HasRecursiveChanged);
                return base.HasRecursiveChanged || itemsHaveRecursiveChanged;
            }
        }

        protected override void SwitchModelToVersion(IWeighingMethod method)
        {
            // Captured before the base switch because base.SwitchModelToVersion replaces Method.
            var availableToleranceUnitsOld = Method.AvailableToleranceUnits.ToList();

            base.SwitchModelToVersion(method);

            var availableToleranceUnitsNew = method.AvailableToleranceUnits.ToList();

            // Except detects only units that were removed. For example, old {g, mg} and new {g,
            // mg, kg} leave nothing, so items are not touched. Old {g, mg} and new {g} leave mg,
            // so every item gets the new list.
            var isAvailableToleranceUnitListChanged = availableToleranceUnitsOld
                .Except(availableToleranceUnitsNew)
                .Any();

            if (isAvailableToleranceUnitListChanged)
            {
                ApplyToleranceUnitChanges(availableToleranceUnitsNew);
            }
        }

        /// <summary>
        /// Hands the new tolerance unit list to every item, including items that are not loaded as
        /// current ones (AllItems), so each item can adjust tolerances held in units no longer
        /// offered.
        /// </summary>
        protected virtual void ApplyToleranceUnitChanges(IList<WeightUnit> availableToleranceUnits)
        {
            foreach (var item in AllItems.OfType<IInternalWeighingResultItem>())
            {
                item.ApplyToleranceUnitChanges(availableToleranceUnits);
            }
        }

        protected override void SwitchBehaviorToVersion()
        {
            base.SwitchBehaviorToVersion();

            // Runs after the base switch so that the trigger is evaluated against the new method
            // version's configuration.
            UpdateAutomaticResultTrigger();
        }

        /// <summary>
        /// Builds one item per template in template order, preferring a stored item entity over a
        /// fresh item from the template. Items of deleted templates are added after all active
        /// ones, and only if an entity exists for them, so completed data survives template
        /// deletion. Results are attached after AddItems because LoadResultsOfLoadedItems walks
        /// LoadedItems.
        /// </summary>
        protected override void LoadItemsOfPredefinedMethod(
            IEnumerable<ItemEntity> itemsEntities,
            IEnumerable<ResultEntity> resultEntities,
            IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities,
            IEnumerable<ItemTemplateEntity> templateEntities)
        {
            var itemEntities = itemsEntities.ThrowIfNull("itemsEntities").ToList();
            var itemTemplateEntities = templateEntities.ThrowIfNull("templateEntities").ToList();
            var templatesWithoutItemCreated = new List<ItemTemplateEntity>();
            var itemsToAdd = new List<IInternalWeighingItem>(itemTemplateEntities.Count);
            List<IWeighingItemTemplate> weighingMethodItemTemplates = null;

            foreach (var itemTemplateEntity in itemTemplateEntities)
            {
                // Deleted templates are deferred to the second loop rather than dropped.
                if (itemTemplateEntity.Status == (int)ItemTemplateStatus.Deleted)
                {
                    templatesWithoutItemCreated.Add(itemTemplateEntity);
                    continue;
                }

                var itemTemplateId = itemTemplateEntity.EntityId;
                var itemEntity = itemEntities.FirstOrDefault(i => i.ItemTemplateId == itemTemplateId);

                IInternalWeighingItem item;
                if (itemEntity == null)
                {
                    // Method.ItemTemplates is read once, and only when some template has no stored
                    // item.
                    if (weighingMethodItemTemplates == null)
                    {
                        weighingMethodItemTemplates = Method.ItemTemplates;
                    }
                    // First throws when the method has no template with this id, so a template
                    // entity must match a method template.
                    var itemTemplate = weighingMethodItemTemplates.First(it => it.ItemTemplateId == itemTemplateId);
                    item = CreateItemFromTemplate(itemTemplate);
                }
                else
                {
                    item = CreateItemFromEntity(itemEntity);
                }

                InitializeItemFromTemplateOrEntity(item);
                itemsToAdd.Add(item);
            }

            // For a deleted template without a stored item, nothing is created.
            foreach (var itemTemplateEntity in templatesWithoutItemCreated)
            {
                var itemTemplateId = itemTemplateEntity.EntityId;
                var itemEntity = itemEntities.FirstOrDefault(i => i.ItemTemplateId == itemTemplateId);
                if (itemEntity != null)
                {
                    var item = CreateItemFromEntity(itemEntity);
                    InitializeItemFromTemplateOrEntity(item);
                    itemsToAdd.Add(item);
                }
            }

            AddItems(itemsToAdd);
            LoadResultsOfLoadedItems(resultEntities, dosingHeadResultEntities);
        }

        protected override void LoadItemsOfAdHocMethod(
            IEnumerable<ItemEntity> itemsEntities,
            IEnumerable<ResultEntity> resultEntities,
            IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
        {
            // Checked here because the base call runs before any local use of the list.
            itemsEntities.ThrowIfNull("itemsEntities");

            base.LoadItemsOfAdHocMethod(itemsEntities, resultEntities, dosingHeadResultEntities);

            // Results must be loaded first, because IsNewAdHocItemRequired looks at whether the
            // last item already has all its step results.
            LoadResultsOfLoadedItems(resultEntities, dosingHeadResultEntities);

            var requireNewAdHocItem = IsNewAdHocItemRequired();

            if (requireNewAdHocItem)
            {
                AddNewAdHocItem();
            }
        }

        /// <summary>
        /// A new ad-hoc item is needed when there is no item, or the last one is complete for all
        /// weighing steps, or the last one is excluded. An open, non-excluded last item is reused.
        /// </summary>
        protected virtual bool IsNewAdHocItemRequired()
        {
            var lastWeighingItem = (IInternalWeighingResultItem)LoadedItems.LastOrDefault();

            var requireNewAdHocItem = lastWeighingItem == null || lastWeighingItem.HasResultForAllWeighingSteps || lastWeighingItem.Excluded;
            return requireNewAdHocItem;
        }

        private void LoadResultsOfLoadedItems(
            IEnumerable<ResultEntity> resultEntities,
            IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities)
        {
            // Both lists are materialized once, because each loaded item filters them again by
            // ItemId.
            var resultEntitiesList = resultEntities.ThrowIfNull("resultEntities").ToList();
            var dosingHeadResultEntitiesList = dosingHeadResultEntities.ThrowIfNull("dosingHeadResultEntities").ToList();

            var loadedItems = LoadedItems.Cast<IInternalWeighingResultItem>();

            foreach (var loadedItem in loadedItems)
            {
                var itemId = loadedItem.ItemId;
                // Each item receives only the result and dosing-head entities whose ItemId matches
                // its own. An item with none gets empty sequences.
                loadedItem.LoadResultForAllWeighingSteps(resultEntitiesList.Where(s => s.ItemId == itemId), dosingHeadResultEntitiesList.Where(s => s.ItemId == itemId));
            }
        }

        /// <summary>
        /// Only result items carry SmartTrac state; other item kinds pass through unchanged.
        /// </summary>
        private void InitializeItemFromTemplateOrEntity(IInternalWeighingItem item)
        {
            var itemWithResult = item as IInternalWeighingResultItem;
            if (itemWithResult != null)
            {
                var isSmartTracEnabled = Method.IsSmartTracEnabled;
                itemWithResult.ApplyIsSmartTracAvailable(isSmartTracEnabled);
            }
        }

        protected override void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
        {
            base.InitializeNewAdHocItem(newItem, lastItem);

            var newItemAsResult = (IInternalWeighingResultItem)newItem;
            var isSmartTracEnabled = Method.IsSmartTracEnabled;

            // The first ad-hoc item has no predecessor, so it only gets the SmartTrac availability
            // flag below.
            if (lastItem != null)
            {
                // SmartTrac enables the automatic transfer of Target and tolerance values, as well as displayed unit.
                // When SmartTrac is activated, display unit, target and tolerances from the last added result
                // are used for the input fields of the next result (non-predefined sampleModel).
                var smartTracValues = GetSmartTracValuesForNewAdHocItem((IInternalWeighingResultItem)lastItem, newItem, isSmartTracEnabled);
                
                // Only non-null values are applied, so a value the template defines, or that
                // SmartTrac leaves unset, is kept.
                if (smartTracValues.DisplayUnit != null)
                {
                    newItem.DisplayUnit = smartTracValues.DisplayUnit.Value;
                }

                if (smartTracValues.TargetWeight != null)
                {
                    newItemAsResult.TargetWeight = smartTracValues.TargetWeight;
                }

                if (smartTracValues.LowerTolerance != null)
                {
                    newItemAsResult.LowerTolerance = smartTracValues.LowerTolerance;
                }

                if (smartTracValues.UpperTolerance != null)
                {
                    newItemAsResult.UpperTolerance = smartTracValues.UpperTolerance;
                }
            }
            
            // Applied after the copied values so that the item knows whether SmartTrac may carry
            // values forward.
            newItemAsResult.ApplyIsSmartTracAvailable(isSmartTracEnabled);
        }

        /// <summary>
        /// Returns the values a new ad-hoc item should inherit from the last item. A value is only
        /// taken where the new item's template leaves it null. The display unit is copied without
        /// regard to SmartTrac, but only when the template has no target weight and the new item
        /// supports changing units. Target and tolerances are copied only when SmartTrac is on.
        /// </summary>
        protected virtual SmartTracValues GetSmartTracValuesForNewAdHocItem(IWeighingResultItem lastItem, IWeighingItem newItem, bool isSmartTracEnabled)
        {
            var smartTracValues = new SmartTracValues();
            // When the new item has no template, the cast gives null and no value is inherited at
            // all.
            var newItemTemplateWithResult = (IWeighingResultItemTemplate)newItem.ItemTemplate;
            if (newItemTemplateWithResult != null)
            {
                if (newItemTemplateWithResult.TargetWeight == null)
                {
                    if (newItem.IsDisplayUnitChangeSupported)
                    {
                        smartTracValues.DisplayUnit = lastItem.DisplayUnit;
                    }

                    // A last item without target leaves TargetWeight null, so the new item keeps
                    // its own.
                    if (lastItem.TargetWeight != null)
                    {
                        if (isSmartTracEnabled)
                        {
                            smartTracValues.TargetWeight = lastItem.TargetWeight;
                        }
                    }
                }

                // Copied even when the last item's tolerance is null; InitializeNewAdHocItem then
                // ignores it.
                if (newItemTemplateWithResult.LowerTolerance == null)
                {
                    if (isSmartTracEnabled)
                    {
                        smartTracValues.LowerTolerance = lastItem.LowerTolerance;
                    }
                }

                if (newItemTemplateWithResult.UpperTolerance == null)
                {
                    if (isSmartTracEnabled)
                    {
                        smartTracValues.UpperTolerance = lastItem.UpperTolerance;
                    }
                }
            }

            return smartTracValues;
        }

        /// <summary>
        /// Picks the item to work on after the current one.
        /// </summary>
        protected override IWeighingItem GetNextSelectablePredefinedItem(IWeighingItem currentItem)
        {
            var currentResultItem = (IInternalWeighingResultItem)currentItem;
            // IndexOf returns -1 when the current item is not loaded, and Math.Max turns that into
            // a search from the first item.
            var currentIndex = Math.Max(0, LoadedItems.IndexOf(currentResultItem));

            var loadedItems = LoadedItems.Cast<IInternalWeighingResultItem>();
            
            var items = new List<IInternalWeighingResultItem>(loadedItems.Skip(currentIndex));

            // Fallback order: first incomplete, non-excluded item from the current position on;
            // else the current item itself; else the last non-excluded item; else the last item.
            // For items [A done, B done, C excluded] with current A, no incomplete item exists, so
            // A stays current.
            var nextIncompleteItem =
                items.FirstOrDefault(item => !item.HasResultForAllWeighingSteps && !item.Excluded) ??
                currentResultItem ??
                items.LastOrDefault(item => !item.Excluded) ??
                items.LastOrDefault();

            return nextIncompleteItem;
        }

        internal override void MarkAsDeleted()
        {
            base.MarkAsDeleted();

            // Results are marked under AccessLock so that the loaded item list does not change
            // while they are enumerated.
            lock (AccessLock)
            {
                foreach (var result in GetAllResultsOfItems(LoadedItems.OfType<IInternalWeighingResultItem>()))
                {
                    result.MarkAsDeleted();
                }
            }
        }

        protected override void SaveResultsOfItems(IEnumerable<IInternalWeighingItem> items)
        {
            base.SaveResultsOfItems(items);
            
            // Runs after the base saves the items, so each result's parent item is stored first.
            // All results of all given items are then written in one SaveAll call.
            var allResults = GetAllResultsOfItems(items.Cast<IInternalWeighingResultItem>());
            
            DatabaseObject<IInternalWeighingResult, ResultEntity>.SaveAll(allResults, MethodDataAccessLayer.ResultEntityRepository);
        }

        private static IEnumerable<IInternalWeighingResult> GetAllResultsOfItems(IEnumerable<IInternalWeighingResultItem> items)
        {
            // ToArray fixes the set of results before saving or marking, so later changes to the
            // items do not alter what is processed.
            var allResults = items.SelectMany(item => item.AllResults).Cast<IInternalWeighingResult>().ToArray();
            return allResults;
        }

        protected override void UpdateExecutionState()
        {
            base.UpdateExecutionState();
                
            // A capture still running when execution stops is cancelled. Its outcome then reaches
            // HandleEnvironmentAwareWeighingProcessFinished as cancelled or aborted.
            if (!IsExecuting)
            {
                if (_addingResult)
                {
                    EnvironmentAwareWeighingService.CancelEnvironmentAwareWeighing();
                }
            }

            // Handlers are always removed first and re-added only while executing, so repeated
            // calls never leave a handler registered twice.
            Loadcell.MainWeightUpdate -= OnLoadcellMainWeightUpdate;
            Loadcell.PropertyChanged -= OnLoadcellPropertyChanged;
            _permissionService.CurrentPermissionsChanged -= OnPermissionServiceCurrentPermissionsChanged;

            if (IsExecuting)
            {
                Loadcell.PropertyChanged += OnLoadcellPropertyChanged;
                Loadcell.MainWeightUpdate += OnLoadcellMainWeightUpdate;
                _permissionService.CurrentPermissionsChanged += OnPermissionServiceCurrentPermissionsChanged;
            }

            // The trigger depends on IsExecuting, so it is re-evaluated on every execution state
            // change.
            UpdateAutomaticResultTrigger();
        }
        
        protected override void UpdateIsMeasuringAllowed()
        {
            base.UpdateIsMeasuringAllowed();
            
            // AllowAddResult starts with IsMeasuringAllowed, so it must follow every change of it.
            UpdateAllowAddResult();
        }
        
        /// <summary>
        /// Aggregates over non-excluded items. In a predefined method every such item counts; in an
        /// ad-hoc method only items with a result count. With no such item, or items not loaded,
        /// the value is null.
        /// </summary>
        public virtual bool? BelowMinWeigh
        {
            get
            {
                if (!ItemsLoaded)
                {
                    return null;
                }

                var weighingItems = LoadedItems.Cast<IWeighingResultItem>()
                    .Where(item => !item.Excluded && (Method.PredefinedItems || item.HasResult))
                    .ToList();

                // Nullable AND over the negated item values: an item reporting true gives false;
                // otherwise any unknown item gives null; otherwise true. Example: item values
                // false, null give true AND true AND null, so the result is null.
                var result = !weighingItems.Any() ? (bool?)null : !weighingItems.Aggregate((bool?)true, (current, item) => current & !item.BelowMinWeigh);
                return result;
            }
        }

        /// <summary>
        /// Same item selection as BelowMinWeigh, with the same null result when nothing counts.
        /// </summary>
        public virtual bool? GwpApproved
        {
            get
            {
                if (!ItemsLoaded)
                {
                    return null;
                }

                var weighingItems = LoadedItems.Cast<IWeighingResultItem>()
                    .Where(item => !item.Excluded && (Method.PredefinedItems || item.HasResult))
                    .ToList();

                // Nullable AND over item approvals: any false gives false, else any null gives
                // null, else true. Example: true, null, false gives false.
                var result = !weighingItems.Any() ? (bool?)null : weighingItems.Aggregate((bool?)true, (current, item) => current & item.GwpApproved);
                return result;
            }
        }

        public bool IsAddResultRunning
        {
            get { return _isAddResultRunning; }
        }

        protected override void HandleUpdateOfCurrentItem(IWeighingItem newCurrentItem)
        {
            base.HandleUpdateOfCurrentItem(newCurrentItem);
            
            // The current item's exclusion and completion feed CalculateIsAddResultAllowed, so a
            // new current item needs a recomputation.
            UpdateAllowAddResult();
        }

        /// <summary>
        /// Same item selection as BelowMinWeigh, but read from Items. A single out-of-level item
        /// decides false at once, even if earlier items were unknown. Unknown items lead to null
        /// only when none is out of level. Example: null, true, false gives false; null, true gives
        /// null.
        /// </summary>
        public override bool? InLevel
        {
            get
            {
                if (!ItemsLoaded)
                {
                    return null;
                }

                var weighingItems = Items.Where(item => !item.Excluded)
                    .Cast<IWeighingResultItem>();

                var itemsToCheck = Method.PredefinedItems ? weighingItems.ToList() : weighingItems.Where(item => item.HasResult).ToList();

                if (!itemsToCheck.Any())
                {
                    return null;
                }

                bool isAnyNotInLevel = false;
                bool isAnyNull = false;
                foreach (var item in itemsToCheck)
                {
                    if (item.InLevel == null)
                    {
                        isAnyNull = true;
                    }
                    else if (!item.InLevel.Value)
                    {
                        isAnyNotInLevel = true;
                        break;
                    }
                }

                if (isAnyNotInLevel)
                {
                    return false;
                }

                if (isAnyNull)
                { 
                    return null;
                }

                return true;
            }
        }

        public IEnumerable<WeightUnit> AvailableTargetUnits
        {
            // Built on first read from the current method and kept until
            // UpdateAvailableTargetUnits replaces it.
            get { return _availableTargetUnits ?? (_availableTargetUnits = BuildAvailableTargetUnits(Method).ToArray()); }
        }

        /// <summary>
        /// Base tasks expose no feeder plausibility checker; this is separate from the
        /// _plausibilityChecker field used when adding results.
        /// </summary>
        public virtual IAutomaticFeederPlausibilityChecker PlausibilityChecker
        {
            get { return null; }
        }

        protected void UpdateAvailableTargetUnits()
        {
            var method = Method;

            var newAvailableTargetUnits = BuildAvailableTargetUnits(method).ToArray();
            // The freshly built array is never the same reference, so in practice this compares
            // contents. The change is raised only on first build or when the unit sequence
            // differs.
            if (_availableTargetUnits == null
                || !ReferenceEquals(_availableTargetUnits, newAvailableTargetUnits)
                && !_availableTargetUnits.SequenceEqual(newAvailableTargetUnits))
            {
                _availableTargetUnits = newAvailableTargetUnits;
                OnPropertyChanged("AvailableTargetUnits", false);
            }
        }

        protected override void OnMethodChanged()
        {
            base.OnMethodChanged();

            // Target units derive from the method, so they are rebuilt after the base has switched
            // to the new method.
            UpdateAvailableTargetUnits();
        }

        /// <summary>
        /// Latest display weight from the loadcell main weight event. It is null until the first
        /// update and again after disposal.
        /// </summary>
        private FullWeightSample LastDisplayWeight { get; set; }

        public virtual bool AllowAddResult
        {
            get
            {
                return _allowAddResult;
            }

            // Raises the property change only on a real change, so frequent weight updates do not
            // flood listeners.
            private set
            {
                if (value != _allowAddResult)
                {
                    _allowAddResult = value;
                    OnPropertyChanged("AllowAddResult", false);
                }
            }
        }

        protected void UpdateAllowAddResult()
        {
            AllowAddResult = CalculateIsAddResultAllowed();
        }

        /// <summary>
        /// All of these must hold: measuring is allowed, the loadcell is in weighing state with no
        /// main or mean-value result creation running, the last net status is Available or
        /// BelowMinWeight (or no weight has been seen yet), the current item exists and is not
        /// excluded, and the item is still incomplete or the user may overwrite results.
        /// </summary>
        protected virtual bool CalculateIsAddResultAllowed()
        {
            if (!IsMeasuringAllowed)
            {
                return false;
            }

            var loadcell = Loadcell;
            var lastDisplayWeight = LastDisplayWeight;
            var currentItem = (IInternalWeighingResultItem)CurrentItem;

            // The balance counts as stable only if both the main-result and the mean-value
            // creation are off, not just the operating state.
            var isLoadcellStable = loadcell != null
                && loadcell.MainResultCreationState == ResultCreationState.Off
                && loadcell.MeanValueResultCreationState == ResultCreationState.Off
                && loadcell.OperatingState == OperatingState.Weighing;

            // A missing last weight does not block adding. Any net status other than Valid or
            // BelowMinWeight does.
            var isStillInTare = lastDisplayWeight == null
                || lastDisplayWeight.NetValue.Status == WeightStatus.Available
                || lastDisplayWeight.NetValue.Status == WeightStatus.BelowMinWeight;

            // Without a current item, adding is refused, since the result would have no target.
            var isItemNotExcluded = currentItem != null && !currentItem.Excluded;

            // The permission check is repeated on every recomputation;
            // OnPermissionServiceCurrentPermissionsChanged triggers one when permissions change.
            var isPermittedToOverwriteResult = _permissionService.IsPermitted(Operation.ExcludeOverwriteResult);

            var isResultForCurrentItemAvailable = currentItem != null && currentItem.HasResultForAllWeighingSteps;

            // Example: an item with all step results and a user without ExcludeOverwriteResult
            // gives false, which blocks a second result on that item.
            var isResultForCurrentItemMissingOrOverwriteSupported = isPermittedToOverwriteResult || !isResultForCurrentItemAvailable;

            var result = isLoadcellStable
                && isStillInTare
                && isItemNotExcluded
                && isResultForCurrentItemMissingOrOverwriteSupported;

            return result;
        }

        /// <summary>
        /// True only for methods with a capture mode configuration set to TimeInterval. Other
        /// methods always take a single main result.
        /// </summary>
        private bool IsMeanValueResultRequested
        {
            get
            {
                var captureModeConfigurationProvider = Method as ICaptureModeConfigurationProvider;
                if (captureModeConfigurationProvider == null)
                {
                    return false;
                }

                return captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;
            }
        }

        /// <summary>
        /// Chooses mean-value or main capture from the method's capture mode.
        /// </summary>
        public void StartAddResult(IWeighingProcessProgress<AddToProtocolResult> progress, Initiator initiator)
        {
            StartAddResult(progress, initiator, IsMeanValueResultRequested);
        }
        /// <summary>
        /// Always takes a main result, so keepDoorsClosedWhenFinished can never meet the mean-value
        /// combination that the private overload rejects.
        /// </summary>
        public void StartAddMainResult(IWeighingProcessProgress<AddToProtocolResult> progress, Initiator initiator, bool keepDoorsClosedWhenFinished)
        {
            StartAddResult(progress, initiator, isMeanValueResultRequested: false, keepDoorsClosedWhenFinished: keepDoorsClosedWhenFinished);
        }

        /// <summary>
        /// Shared entry point for manual and automatic adds. It checks the arguments, aborts
        /// through the progress when adding is not allowed or the task is not executing, then marks
        /// the add as running and starts the matching capture. From here on, change notifications
        /// stay suspended until the capture's outcome is handled, or until the alibi check fails.
        /// </summary>
        private void StartAddResult(
            IWeighingProcessProgress<AddToProtocolResult> progress,
            Initiator initiator,
            bool isMeanValueResultRequested,
            bool keepDoorsClosedWhenFinished = false)
        {
            // Mean-value captures have no keep-doors-closed variant, so the combination is
            // rejected before anything changes.
            if (isMeanValueResultRequested)
            {
                if (keepDoorsClosedWhenFinished)
                {
                    throw new InvalidOperationException("isMeanValueResultRequested and keepDoorsClosedWhenFinished cannot be true together");
                }
            }

            progress.ThrowIfNull("progress");

            // Aborts report through the progress, not by exception, and happen before any state is
            // changed.
            if (!AllowAddResult)
            {
                progress.NotifyAbort(WeighingProcessAbortReason.AddResultNotAllowed);
                return;
            }

            if (!IsExecuting)
            {
                progress.NotifyAbort(WeighingProcessAbortReason.TaskNotExecuting);
                return;
            }

            // Paired with ResumeChangedNotificationsBulked in StartAddMainResultInternal's alibi
            // failure path or in HandleEnvironmentAwareWeighingProcessFinished.
            SuspendChangedNotifications();

            _addingResult = true;

            // The old value is kept so that the event carries both states, even when it was
            // already true.
            var currentValue = _isAddResultRunning;
            _isAddResultRunning = true;
            FireAddResultRunning(oldState: currentValue, newState: _isAddResultRunning);

            Logger.Info("StartAddResult");

            // The mean-value path skips the alibi memory check done for main results.
            if (isMeanValueResultRequested)
            {
                StartAddMeanValueResult(progress,initiator);
                return;
            }

            StartAddMainResultInternal(progress, initiator, keepDoorsClosedWhenFinished);
        }

        private void StartAddMeanValueResult(
            IWeighingProcessProgress<AddToProtocolResult> addToProtocolProcessProgress,
            Initiator initiator)
        {
            // This cast holds because the mean-value path is only chosen when
            // IsMeanValueResultRequested found Method to be a capture mode provider.
            var captureModeConfigurationProvider = (ICaptureModeConfigurationProvider)Method;
            var environmentAwareWeighingProcessProgress = CreateEnvironmentAwareWeighingProcessProgress(addToProtocolProcessProgress);
            // Delay and duration are nullable; Value requires both to be set for TimeInterval
            // mode, and each is narrowed to ushort.
            EnvironmentAwareWeighingService.CreateMeanValueResultEnvironmentAware(
                        initiator,
                        (ushort)captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDelay.Value,
                        (ushort)captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDuration.Value,
                        environmentAwareWeighingProcessProgress);
        }

        private void StartAddMainResultInternal(
            IWeighingProcessProgress<AddToProtocolResult> addToProtocolProcessProgress,
            Initiator initiator,
            bool keepDoorsClosedWhenFinished)
        {
            // The alibi memory only blocks the add when it is enabled, in error, and not
            // suppressed for this method and unit.
            var isAlibiSuppressed = GetIsAlibiSuppressed();
            if (!isAlibiSuppressed && _alibiMemory.IsEnabled && _alibiMemory.IsInErrorState)
            {
                Logger.InfoFormat("StartAddMainResult failed (AlibiMemory: IsEnabled: {0}, IsInErrorState: {1}", _alibiMemory.IsEnabled, _alibiMemory.IsInErrorState);

                // Undoes everything StartAddResult set before reporting the abort, because no
                // capture will call HandleEnvironmentAwareWeighingProcessFinished.
                _addingResult = false;
                var currentValue = _isAddResultRunning;
                _isAddResultRunning = false;
                FireAddResultRunning(oldState: currentValue, newState: _isAddResultRunning);

                ResumeChangedNotificationsBulked();
                addToProtocolProcessProgress.NotifyAbort(WeighingProcessAbortReason.AlibiFailed);
                return;
            }
            
            // The zero argument and the capture delay are passed the same way to both variants;
            // only door handling differs.
            var environmentAwareWeighingProcessProgress = CreateEnvironmentAwareWeighingProcessProgress(addToProtocolProcessProgress);
            if (keepDoorsClosedWhenFinished)
            {
                EnvironmentAwareWeighingService.CreateMainResultEnvironmentAwareAndKeepDoorsClosedWhenFinished(
                    initiator,
                    0,
                    GetCaptureDelay(),
                    isAlibiSuppressed,
                    environmentAwareWeighingProcessProgress);
            }
            else
            {
                EnvironmentAwareWeighingService.CreateMainResultEnvironmentAware(
                    initiator,
                    0,
                    GetCaptureDelay(),
                    isAlibiSuppressed,
                    environmentAwareWeighingProcessProgress);
            }
        }

        /// <summary>
        /// Alibi storage is skipped when the method's capture mode is anything other than
        /// StableWeight, or when the loadcell shows a customer unit. Example: Immediate mode gives
        /// true even in grams; StableWeight with CustomerUnit also gives true.
        /// </summary>
        protected virtual bool GetIsAlibiSuppressed()
        {
            var captureModeConfigurationProvider = Method as ICaptureModeConfigurationProvider;
            var result = captureModeConfigurationProvider != null && captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode != WeighingCaptureMode.StableWeight;
            result |= (Loadcell.DisplayUnit == WeightUnit.CustomerUnit || Loadcell.DisplayUnit == WeightUnit.CustomerIntegerUnit);

            return result;
        }

        /// <summary>
        /// Wraps the caller's progress in one for the environment-aware service. When the capture
        /// finishes, the outcome is routed to HandleEnvironmentAwareWeighingProcessFinished
        /// together with the caller's progress. The caller's choices to ignore bad or unknown
        /// environments are carried over.
        /// </summary>
        private WeighingProcessProgress<EnvironmentAwareMainResult> CreateEnvironmentAwareWeighingProcessProgress(
            IWeighingProcessProgress<AddToProtocolResult> addToProtocolProcessProgress)
        {
            // Will be notified when the EnvironmentAwareOperation is finished
            var environmentAwareWeighingProcessProgress = new WeighingProcessProgress<EnvironmentAwareMainResult>(
                new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareMainResult, WeighingProcessAbortReason>.ProcessFinishedNotifier(
                    (progress, outcome) => HandleEnvironmentAwareWeighingProcessFinished(outcome, addToProtocolProcessProgress, (IWeighingProcessProgress<EnvironmentAwareMainResult>)progress)),
                addToProtocolProcessProgress.IgnoreBadEnvironment,
                addToProtocolProcessProgress.IgnoreUnknownEnvironment);

            return environmentAwareWeighingProcessProgress;
        }
        /// <summary>
        /// Returns the configured delay only for Immediate capture mode. Otherwise it returns -1;
        /// an Immediate method with no delay set gives 0 through the null coalescing.
        /// </summary>
        private int GetCaptureDelay()
        {
            int? captureDelay = -1;
            var captureModeConfigurationProvider = Method as ICaptureModeConfigurationProvider;
            if (captureModeConfigurationProvider != null && captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.Immediate)
            {
                captureDelay = captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDelay;
            }
            return captureDelay ?? 0;
        }

        /// <summary>
        /// Completes every started add, whatever the outcome. It clears the running flags first,
        /// passes the outcome to the caller's progress (building the result only on success), and
        /// resumes the notifications suspended in StartAddResult last, so listeners see the
        /// finished state in one batch.
        /// </summary>
        private void HandleEnvironmentAwareWeighingProcessFinished(
            ProcessOutcome processOutcome,
            IWeighingProcessProgress<AddToProtocolResult> addToProtocolProcessProgress,
            IWeighingProcessProgress<EnvironmentAwareMainResult> environmentAwareWeighingProcessProgress)
        {
            _addingResult = false;

            var currentValue = _isAddResultRunning;
            _isAddResultRunning = false;
            FireAddResultRunning(oldState: currentValue, newState: _isAddResultRunning);

            Logger.InfoFormat("AddResult finished (not yet persisted): outcome: {0}.", processOutcome);

            // Unknown outcome values are reported as an exception through the caller's progress
            // instead of being thrown here.
            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    AddResultAndUpdateStatistics(addToProtocolProcessProgress, environmentAwareWeighingProcessProgress.ProcessResult);
                    break;
                case ProcessOutcome.Canceled:
                    addToProtocolProcessProgress.NotifyCanceled();

                    break;
                case ProcessOutcome.Abort:
                    // An Abort outcome is expected to carry a reason, since Value is read
                    // directly.
                    addToProtocolProcessProgress.NotifyAbort(environmentAwareWeighingProcessProgress.AbortReason.Value);

                    break;
                case ProcessOutcome.Exception:
                    addToProtocolProcessProgress.NotifyException(environmentAwareWeighingProcessProgress.Exception);
                    break;
                default:
                    addToProtocolProcessProgress.NotifyException(new InvalidOperationException("Progress outcome value is not supported: " + processOutcome));
                    break;
            }
            
            // Runs after every branch; each branch reports through the progress and does not
            // throw.
            ResumeChangedNotificationsBulked();
        }

        /// <summary>
        /// Turns a successful capture into a result on the current item. It runs under ServiceLock.
        /// The result is always built and reported, but persisted only when the capture state is Ok
        /// and leveling allows it. On persistence, the follow-up work (report, event, automatic
        /// tare, item and statistics update) runs through ProcessResult, possibly after an
        /// extension. Otherwise the result is discarded and ResultDiscarded is raised.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        private void AddResultAndUpdateStatistics(
            IWeighingProcessProgress<AddToProtocolResult> addToProtocolProcessProgress,
            EnvironmentAwareMainResult environmentAwareMainResult)
        {
            // It may happen, that the UI is dispatching a "StopTask" command from FullWeightSampleReceived SafeEvent, where our thread is waiting for its delegate handling
            // In this case we cannot count this measurement for the statistics (see Ticket E-95905)
            if (!IsExecuting)
            {
                // Reported as an abort, so the caller's progress still completes.
                addToProtocolProcessProgress.NotifyAbort(WeighingProcessAbortReason.TaskNotExecuting);
                return;
            }

            bool persist;
            bool isInLevel;
            bool isResultStateOk;

            // The service lock keeps current item, leveling state and persistence consistent while
            // the result is built and stored.
            using (new LockScope(ServiceLock.Instance))
            {
                 isResultStateOk = environmentAwareMainResult.MainResult.Properties.State == ResultState.Ok;
                
                // Leveling only blocks the result in ForcedLeveling mode; in other warning modes
                // an out-of-level balance still persists.
                isInLevel = LevelingMonitor.WarningMode != LevelingWarningMode.ForcedLeveling
                    || LevelingMonitor.BalanceInLevel;
                // Example: state Ok with forced leveling and balance out of level gives persist
                // false, which later reports AddResultNotAllowed.
                persist = isResultStateOk && isInLevel;
                var item = (IInternalWeighingResultItem)CurrentItem;

                try
                {
                    // Paired with ResumeChangedNotificationsBulked either in the ProcessResult
                    // callback or in the finally block, depending on persist.
                    item.SuspendChangedNotifications();
                    
                    // A fresh calculator is used for this result and passed on to UpdateAllItems.
                    var weighingInCalculator = _weighingInCalculatorFactory();
                    var weighingResult = CreateOrUpdateResult(
                        item,
                        environmentAwareMainResult.MainResult.DisplayWeight,
                        environmentAwareMainResult.MainResult.InfoWeight,
                        environmentAwareMainResult.MainResult.Properties,
                        environmentAwareMainResult.StaticDetectionResult,
                        weighingInCalculator);
                    // Built before any exclusion, so the protocol result reflects the capture
                    // itself.
                    var addToProtocolResult = CreateAddToProtocolResult(environmentAwareMainResult.MainResult, weighingResult);

                    // An implausible result excludes the item but is still persisted when persist
                    // is true.
                    if (_plausibilityChecker != null)
                    {
                        if (!_plausibilityChecker.CheckPlausibility(item, weighingResult))
                        {
                            ExcludeItem(item);
                        }
                    }

                    if (persist)
                    {
                        // We need to do this in order to make the item immediately available for further operations
                        PersistWeighingResultAndUpdateItem(item, weighingResult);

                        // The callback may run later if ExtensionToProcessResult defers it. Item
                        // notifications stay suspended until then.
                        ProcessResult(
                            Method,
                            item,
                            () =>
                            {
                                // The caller hears about the result before ResultAdded is raised
                                // and before any automatic tare starts.
                                addToProtocolProcessProgress.ReportResult(addToProtocolResult);

                                FireResultAdded(new ResultAddedEventArgs(weighingResult, item.CustomUnit, Method.AutomaticWeightTransfer));

                                // The automatic tare is started with the balance as initiator. Its
                                // outcome only matters when it is an exception; see
                                // HandleStartAutomaticTareAfterResultFinished.
                                var automaticTareAfterResultProvider = Method as IAutomaticTareAfterResultConfigurationProvider;
                                if (automaticTareAfterResultProvider != null && automaticTareAfterResultProvider.AutomaticTareAfterResultConfiguration.IsAutomaticTareAfterResultEnabled)
                                {
                                    var tareProcessProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                                        new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier(
                                            (progress, outcome) => HandleStartAutomaticTareAfterResultFinished(progress, outcome, "AutomaticTareAfterResult")));

                                    EnvironmentAwareWeighingService.StartTareEnvironmentAware(tareProcessProgress, Initiator.Balance);
                                }

                                // Update all items after adding the result but before resuming the changed notification
                                UpdateAllItems(weighingInCalculator);

                                // Statistics are computed after the items have been updated, and
                                // before the item's notifications resume.
                                UpdateStatistics();

                                // Resumes the suspension from the start of this method for the
                                // persisted path.
                                item.ResumeChangedNotificationsBulked();
                            });
                    }
                    else
                    {
                        // A good state that failed leveling is reported as not allowed. A bad
                        // capture state is reported as a result, so the caller sees the state in
                        // the protocol result.
                        if (isResultStateOk)
                        {
                            addToProtocolProcessProgress.NotifyAbort(WeighingProcessAbortReason.AddResultNotAllowed);
                        }
                        else
                        {
                            addToProtocolProcessProgress.ReportResult(addToProtocolResult);
                        }
                    }
                }
                catch (TransactionAbortedException transactionAbortedException)
                {
                    // Clearing persist makes the finally block resume notifications and raise
                    // ResultDiscarded, even if the result was already saved before the failure.
                    persist = false;
                    addToProtocolProcessProgress.NotifyException(transactionAbortedException);
                }
                catch (Exception ex)
                {
                    persist = false;
                    addToProtocolProcessProgress.NotifyException(ex);
                }
                finally
                {
                    // Every path that did not persist resumes the item here, so suspension never
                    // stays open. The discard reason is derived from the capture and the leveling
                    // outcome.
                    if(!persist)
                    {
                        item.ResumeChangedNotificationsBulked();

                        FireResultDiscarded(new ResultDiscardedEventArgs(
                            ResultDiscardedEventArgs.GetResultDiscardedReason(environmentAwareMainResult.MainResult, isInLevel)));
                    }
                }
            }
        }

        /// <summary>
        /// Only exceptions matter: a loadcell refusal is logged and raised as TareStartFailed,
        /// while any other exception is rethrown from the notifier. Success, cancel and abort
        /// outcomes are ignored.
        /// </summary>
        private void HandleStartAutomaticTareAfterResultFinished(
            IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress,
            ProcessOutcome outcome,
            string functionName)
        {
            if (outcome == ProcessOutcome.Exception)
            {
                var loadcellEx = progress.Exception as OperationRefusedException;
                if (loadcellEx != null)
                {
                    Logger.DebugFormat("Loadcell refused start {0} request: {1}", functionName, progress.Exception.Message);
                    var tareStartFailed = TareStartFailed;
                    if (tareStartFailed != null)
                    {
                        tareStartFailed.Invoke(this, new EventArgs());
                    }
                }
                else
                {
                    throw progress.Exception;
                }
            }
        }

        /// <summary>
        /// Used when the plausibility check fails; it marks the item excluded and stores a fixed
        /// exclusion comment.
        /// </summary>
        private static void ExcludeItem(IWeighingItem item)
        {
            item.Excluded = true;
            item.Comment = "{WeighingItemExclusionCommentPlausibility}";
        }

        private void PersistWeighingResultAndUpdateItem(IWeighingItem item, IWeighingResult weighingResult)
        {
            PersistWeighingResultAndUpdateItem(item, weighingResult, null);
        }

        /// <summary>
        /// Assigns the result to the item's current weighing step before saving, so the item's
        /// completion is up to date when the next item is chosen. Moving the current item also
        /// recomputes AllowAddResult through HandleUpdateOfCurrentItem.
        /// </summary>
        protected void PersistWeighingResultAndUpdateItem(IWeighingItem item, IWeighingResult weighingResult, object additionalResultData)
        {
            ((IInternalWeighingResultItem)item).SetResultForCurrentWeighingStep(weighingResult);
            // Saves task, item and result together; additionalResultData, when not null, requires
            // an override of SaveAdditionalResultData.
            SaveResultWithParents((IInternalWeighingResult)weighingResult, additionalResultData);

            // Uses the base selection, which for predefined methods is
            // GetNextSelectablePredefinedItem, so a completed item hands over to the next
            // incomplete one.
            var nextItem = GetNextSelectableItem(item);

            HandleUpdateOfCurrentItem(nextItem);
        }

        /// <summary>
        /// Collects what the caller needs from the capture, tolerating missing parts: each state
        /// stays null when its source is missing. The static detection state is read only when a
        /// main result exists.
        /// </summary>
        private static AddToProtocolResult CreateAddToProtocolResult(MainResult mainResult, IWeighingResult weighingResult)
        {
            ResultState? resultState = null;
            WeightStatus? weightStatus = null;
            StaticDetectionResultState? staticDetectionState = null;

            if (mainResult != null)
            {
                if (mainResult.Properties != null)
                {
                    resultState = mainResult.Properties.State;
                }

                if (mainResult.DisplayWeight != null)
                {
                    weightStatus = mainResult.DisplayWeight.NetValue.Status;
                }

                if (weighingResult != null)
                {
                    staticDetectionState = weighingResult.StaticDetectionState;
                }
            }

            return new AddToProtocolResult(resultState, staticDetectionState, weightStatus);
        }

        private void FireAddResultRunning(bool oldState, bool newState)
        {
            // Raised through the Raise helper with both states, after the backing field has been
            // set.
            AddResultRunningChanged.Raise(this, new StateChangedEventArgs<bool>(oldState, newState));
        }

        protected void FireResultAdded(ResultAddedEventArgs resultAddedEventArgs)
        {
            var handler = ResultAdded;

            if (handler != null)
            {
                handler(this, resultAddedEventArgs);
            }
        }

        private void FireResultDiscarded(ResultDiscardedEventArgs resultDiscardedEventArgs)
        {
            var handler = ResultDiscarded;

            if (handler != null)
            {
                handler(this, resultDiscardedEventArgs);
            }
        }

        /// <summary>
        /// Optional hook that receives the method, the item and the completion callback. It must
        /// invoke the callback, because the callback resumes item notifications and finishes the
        /// add.
        /// </summary>
        public ProcessResultCallback ExtensionToProcessResult { private get; set; }

        protected void ProcessResult(IWeighingMethod weighingMethod, IWeighingResultItem weighingResultItem, Action resultProcessedCallback)
        {
            var extensionToProcessResult = ExtensionToProcessResult;
            // Without an extension the callback runs synchronously, inside the caller's lock.
            if (extensionToProcessResult == null)
            {
                resultProcessedCallback();
            }
            else
            {
                extensionToProcessResult(weighingMethod, weighingResultItem, resultProcessedCallback);
            }
        }

        /// <summary>
        /// Fills the result for the item's current weighing step, reusing an existing one or
        /// creating it. Fields come from the capture properties, leveling, static detection,
        /// display and info weights, quality, adjustment and routine test services. Fields whose
        /// source is missing keep their previous values, except InLevel, which is always set.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        protected IInternalWeighingResult CreateOrUpdateResult(
            IInternalWeighingResultItem item,
            FullWeightSample displayWeight,
            NetWeightSample infoWeight,
            ResultProperties properties, 
            StaticDetectionResult? staticDetectionResult, 
            IWeighingInCalculator weighingInCalculator)
        {
            var result = item.GetResultForCurrentWeighingStep();
            if (result == null)
            {
                result = item.CreateNewResult();
            }

            if (properties != null)
            {
                result.ResultTimestamp = properties.LocalTimestamp;
                // An alibi id of 0 is stored as null, meaning no alibi entry.
                result.AlibiId = properties.AlibiId != 0 ? (int?)properties.AlibiId : null;
            }

            // Without leveling support, in-level is unknown (null) rather than false.
            if (LevelingMonitor != null && LevelingMonitor.IsLevelingAvailable)
            {
                result.InLevel = LevelingMonitor.BalanceInLevel;
            }
            else
            {
                result.InLevel = null;
            }
            

            if (staticDetectionResult != null)
            {
                result.StaticDetectionState = MapStaticDetectionStatusToStaticDetectionResultState(staticDetectionResult.Value.State);
                result.ApproximateWeighingError = staticDetectionResult.Value.ApproximateWeighingError;
            }

            // Weights and all derived checks are only set when a display weight exists.
            if (displayWeight != null)
            {
                // Tare is never a mean value; gross, net and info weight follow the mean-value
                // flag of the method.
                result.TareWeight = ResultWeight.Create(displayWeight, infoWeight, ResultWeightUsage.TareWeight, false, Method.CurrentCustomUnitDefinition);
                result.TareStatus = displayWeight.TareValue.Status;
                result.GrossWeight = ResultWeight.Create(displayWeight, infoWeight, ResultWeightUsage.GrossWeight, IsMeanValueResultRequested, Method.CurrentCustomUnitDefinition);
                result.NetWeight = ResultWeight.Create(displayWeight, infoWeight, ResultWeightUsage.NetWeight, IsMeanValueResultRequested, Method.CurrentCustomUnitDefinition);
                result.WeightUnit = displayWeight.Properties.Unit;
                result.StableWeight = displayWeight.Properties.Stable;
                result.IsMeanValueResult = IsMeanValueResultRequested;
                result.LegalForTrade = displayWeight.Properties.Lft;

                // BelowMinWeigh is only written when the tolerance profile defines a minimum
                // weigh, so otherwise it keeps its previous value.
                var minWeigh = Method.ToleranceProfile.MinWeigh;
                if (minWeigh != null && minWeigh.IsDefined)
                {
                    result.BelowMinWeigh = displayWeight.NetValue.Status == WeightStatus.BelowMinWeight;
                }

                // A Disabled GWP state gives null. Otherwise the result is true only for Approved.
                var resultGwpApprovedState = QualityStateService.GetResultGwpApprovedState(result.InLevel, displayWeight);
                result.GwpApproved = resultGwpApprovedState == GwpApprovedState.Disabled
                    ? (bool?)null 
                    : resultGwpApprovedState == GwpApprovedState.Approved;
                
                // The calculator is configured with this item only for the tolerance check and
                // then cleared, so the shared instance keeps no reference to the item.
                weighingInCalculator.Configuration = item;
                SetInToleranceOnResult(weighingInCalculator, result);
                weighingInCalculator.Configuration = null;
                
                var userAdjustmentResultData = AdjustmentService.LatestNotCanceledUserAdjustmentResultData;
                var adjustmentConfiguration = AdjustmentService.AdjustmentConfiguration;

                // IsAdjusted is left untouched when no adjustment type is configured. Otherwise it
                // requires an adjusted user adjustment and no internal adjustment being due.
                if (adjustmentConfiguration != null && adjustmentConfiguration.AdjustmentType != AdjustmentType.None)
                {
                    result.IsAdjusted = (userAdjustmentResultData != null) && userAdjustmentResultData.Adjusted && !_adjustmentTriggerHandler.IsInternalAdjustmentDue;
                }

                var routineTests = RoutineTestService.RoutineTests.ToList();
                
                // With no routine tests, AreAllTestsPassed is left as it was.
                if (routineTests.Any())
                {
                    // A test counts as passed when its last result is Passed or PassedWithWarning
                    // and it has no due date or a due date after now. Example: a Passed test due
                    // yesterday makes the whole value false.
                    result.AreAllTestsPassed = routineTests.All(test =>
                        test.LastResult != null && (test.LastResult == RoutineTestResult.Passed || test.LastResult == RoutineTestResult.PassedWithWarning)
                    && (test.DueDate == null || test.DueDate > _dateTimeAccess.Now));
                }
            }

            if (infoWeight != null)
            {
                // The info weight is only stored when the method defines an info unit.
                if (Method.InfoUnit != null)
                {
                    result.InfoWeight = ResultWeight.Create(displayWeight, infoWeight, ResultWeightUsage.InfoWeight, IsMeanValueResultRequested, Method.CurrentCustomUnitDefinition);
                }
            }

            return (IInternalWeighingResult)result;
        }

        /// <summary>
        /// The tolerance check uses the net weight in the result's unit, so NetWeight must already
        /// be set; CreateOrUpdateResult calls this only after setting it.
        /// </summary>
        protected virtual void SetInToleranceOnResult(IWeighingInCalculator weighingInCalculator, IWeighingResult result)
        {
            result.InTolerance = weighingInCalculator.IsWeightInTolerance(result.NetWeight.Value, result.WeightUnit);
        }

        /// <summary>
        /// Only BelowThreshold maps to Ok and ThresholdExceeded to NotOk. Every other listed status
        /// means no usable detection, and an unlisted value throws.
        /// </summary>
        private static StaticDetectionResultState MapStaticDetectionStatusToStaticDetectionResultState(DetectionStatus state)
        {
            switch (state)
            {
                case DetectionStatus.BelowThreshold:
                    {
                        return StaticDetectionResultState.Ok;
                    }

                case DetectionStatus.ThresholdExceeded:
                    {
                        return StaticDetectionResultState.NotOk;
                    }

                case DetectionStatus.Unknown:
                case DetectionStatus.Unstable:
                case DetectionStatus.LowerContactsOpen:
                case DetectionStatus.UpperContactsOpen:
                case DetectionStatus.Stopped:
                case DetectionStatus.Running:
                case DetectionStatus.NotAvailable:
                case DetectionStatus.Error:
                    {
                        return StaticDetectionResultState.NotAvailable;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException("Unknown state: " + state);
                    }
            }
        }

        /// <summary>
        /// Parents are saved before the result inside one lock transaction, because SaveResult
        /// reads the item id and task id.
        /// </summary>
        private void SaveResultWithParents(IInternalWeighingResult weighingResult, object additionalResultData)
        {
            DoActionInsideLockTransactionScope(
                () =>
                {
                    SaveTaskIfNew();
                    SaveItemIfNewOrHasChanged((IInternalWeighingItem)weighingResult.Item);
                    SaveResult(weighingResult, additionalResultData);
                });
        }

        /// <summary>
        /// Complete is reached only when the action returns normally; an exception leaves the scope
        /// without completing it.
        /// </summary>
        protected void DoActionInsideLockTransactionScope(Action action)
        {
            using (var scope = LockTransactionScopeFactory.CreateLockTransactionScope())
            {
                action();
                scope.Complete();
            }
        }

        protected void SaveTaskIfNew()
        {
            if (!IsNew)
            {
                return;
            }

            // A new task takes its method id from the current method before the first save.
            Entity.MethodId = Method.MethodId.Value;

            DatabaseObject<IInternalWeighingTask, TaskEntity>.SaveAll(new[] {this}, MethodDataAccessLayer.TaskEntityRepository);
        }
        
        protected void SaveItemIfNewOrHasChanged(IWeighingItem weighingItem)
        {
            if (!weighingItem.IsNew && !weighingItem.HasChanged)
            {
                return;
            }

            var item = (IInternalWeighingItem)weighingItem;

            // The item gets the task id, so the task must already be saved; SaveResultWithParents
            // saves it first.
            item.SetTaskId(TaskId.Value);

            DatabaseObject<IInternalWeighingItem, ItemEntity>.SaveAll(new[] {item}, MethodDataAccessLayer.ItemEntityRepository);
        }
        
        protected void SaveResult(IInternalWeighingResult weighingResult, object additionalResultData)
        {
            // Both ids are read through Value, so item and task must have been saved first.
            weighingResult.ItemId = weighingResult.Item.ItemId.Value;
            weighingResult.TaskId = TaskId.Value;

            DatabaseObject<IInternalWeighingResult, ResultEntity>.SaveAll(new[] { weighingResult}, MethodDataAccessLayer.ResultEntityRepository);

            if (additionalResultData != null)
            { 
                SaveAdditionalResultData(weighingResult, additionalResultData);
            }
        }

        /// <summary>
        /// Base tasks cannot store additional result data; a task that passes such data must
        /// override this method.
        /// </summary>
        protected virtual void SaveAdditionalResultData(IInternalWeighingResult weighingResult, object additionalResultData)
        {
            throw new InvalidOperationException("Task must implement SaveAdditionalResultData method to save additional result data.");
        }

        /// <summary>
        /// The flag alone is not enough; the trigger is re-evaluated at once so that it is
        /// deactivated.
        /// </summary>
        public void SuspendAutomaticResultTrigger()
        {
            _automaticResultTriggerSuspended = true;
            UpdateAutomaticResultTrigger();
        }

        public void ResumeAutomaticResultTrigger()
        {
            _automaticResultTriggerSuspended = false;
            UpdateAutomaticResultTrigger();
        }

        /// <summary>
        /// Activates or deactivates the net-weight trigger to match the method configuration,
        /// execution state and suspension flag. Methods without a trigger configuration are left
        /// alone. Deactivation also drops tare event handling and resumes every tare-caused
        /// suspension.
        /// </summary>
        private void UpdateAutomaticResultTrigger()
        {
            var automaticResultTriggerConfigurationProvider = Method as IAutomaticResultTriggerConfigurationProvider;
            if (automaticResultTriggerConfigurationProvider == null)
            {
                return;
            }

            if (CheckShouldActivateAutomaticResultTrigger(automaticResultTriggerConfigurationProvider))
            {
                Logger.Debug("Automatic result trigger activated");

                ActivateWeightTrigger(automaticResultTriggerConfigurationProvider);
            }
            else
            {
                Logger.Debug("Automatic result trigger deactivated");

                AutomaticWeighingService.DeactivateNetWeightTrigger();
                DeactivateTareActionStateChangeHandler();
            }
        }

        /// <summary>
        /// Enables tare event handling before subscribing, under the same lock the handler takes,
        /// so an event cannot see a half-set state.
        /// </summary>
        private void ActivateTareActionStateChangeHandler()
        {
            lock (_suspendLock) // All operations of _tareActionStateChangeHandlingActivated, _netWeightTriggerSuspendIdsDueToTare are done under _suspendLock
            {
            _tareActionStateChangeHandlingActivated = true;
                EnvironmentAwareWeighingService.TareActionStateChanged += WeighingServiceOnTareActionStateChanged;
            }
        }

        /// <summary>
        /// After unsubscribing, every suspension still held because of a tare is resumed and
        /// forgotten; otherwise triggers would stay suspended with no handler left to resume them.
        /// </summary>
        private void DeactivateTareActionStateChangeHandler()
        {
            lock (_suspendLock) // All operations of _tareActionStateChangeHandlingActivated, _netWeightTriggerSuspendIdsDueToTare are done under _suspendLock
            {
            _tareActionStateChangeHandlingActivated = false;
                EnvironmentAwareWeighingService.TareActionStateChanged -= WeighingServiceOnTareActionStateChanged;

            foreach (var triggerSuspendIdsDueToTare in _netWeightTriggerSuspendIdsDueToTare)
            {
                AutomaticWeighingService.ResumeNetWeightTriggers(triggerSuspendIdsDueToTare);
            }

            _netWeightTriggerSuspendIdsDueToTare.Clear();
        }
        }

        /// <summary>
        /// Active only while executing, not suspended, and configured with a trigger other than
        /// None.
        /// </summary>
        protected virtual bool CheckShouldActivateAutomaticResultTrigger(IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider)
        {
            var shouldActivateAutomaticResultTrigger = IsExecuting
                && !_automaticResultTriggerSuspended
                && automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger != AutomaticResultTrigger.None;
            return shouldActivateAutomaticResultTrigger;
        }

        private void ActivateWeightTrigger(IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider)
        {
            // The threshold value is read through Value, so the configured threshold must be set.
            var weightValue = new WeightValue
            {
                Weight = (double)automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold.Value,
                Unit = automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold.Unit
            };

            // Automatic tare mode is passed on to the weighing service.
            var isAutomaticTareActive = false;
            var automaticZeroTareConfigurationProvider = Method as IAutomaticZeroTareConfigurationProvider;
            if (automaticZeroTareConfigurationProvider != null)
            {
                isAutomaticTareActive = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.AutomaticTare;
            }

            // Only the sample-tare variant listens to tare events. The None value matches no case
            // and activates nothing.
            switch (automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger)
            {
                case AutomaticResultTrigger.WithSampleTare:
                {
                    ActivateTareActionStateChangeHandler();
                    AutomaticWeighingService.ActivateNetWeightTrigger(
                        weightValue,
                        TriggerType.ExceedThreshold,
                        isAutomaticTareActive,
                        AutomaticAddResultFired,
                        CancelAddResultAndDoSampleTare);
                    break;
                }

                case AutomaticResultTrigger.WithoutSampleTareExceedThreshold:
                {
                        AutomaticWeighingService.ActivateNetWeightTrigger(
                        weightValue,
                        TriggerType.ExceedThreshold, 
                        isAutomaticTareActive,
                        AutomaticAddResultFired,
                        CancelAddResult);
                        break;
                }

                // The callbacks are passed in the opposite order to the exceed-threshold cases, so
                // the add runs in the other direction of the threshold.
                case AutomaticResultTrigger.WithoutSampleTareBelowThreshold:
                {
                    AutomaticWeighingService.ActivateNetWeightTrigger(
                        weightValue,
                        TriggerType.FallingBelowThreshold,
                        isAutomaticTareActive, 
                        CancelAddResult,
                        AutomaticAddResultFired);
                    break;
                }
            }
        }

        /// <summary>
        /// Callback of the net-weight trigger. It re-checks configuration and execution because the
        /// trigger can fire after they changed.
        /// </summary>
        private void AutomaticAddResultFired()
        {
            var automaticResultTriggerConfigurationProvider = Method as IAutomaticResultTriggerConfigurationProvider;

            if (automaticResultTriggerConfigurationProvider == null || !IsExecuting || automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.None)
            {
                return;
            }

            // When adding is not allowed at this moment, the trigger event is ignored and not
            // retried.
            if (AllowAddResult)
            {
                // Marks an automatic add as open, so CancelAddResult may cancel it until
                // HandleAddResultFinished runs.
                _addResultFinished = false;

                IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress = new WeighingProcessProgress<AddToProtocolResult>(
                    new ProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason>.ProcessFinishedNotifier(
                        (progress, outcome) => HandleAddResultFinished((IWeighingProcessProgress<AddToProtocolResult>)progress, outcome)));

                // Uses the capture mode of the method, just like a manual add, but with the
                // balance as initiator.
                StartAddResult(weighingProcessProgress, Initiator.Balance);
            }
        }

        /// <summary>
        /// Closes an automatic add. A loadcell refusal is only logged. Other exceptions are
        /// rethrown after the flag is reset. Every other outcome is passed on through
        /// AutomaticResultReceived.
        /// </summary>
        private void HandleAddResultFinished(IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress, ProcessOutcome weighingProgressOutcome)
        {
            if (weighingProgressOutcome == ProcessOutcome.Exception)
            {
                var loadcellEx = weighingProcessProgress.Exception as OperationRefusedException;
                if (loadcellEx != null)
                {
                    Logger.DebugFormat("Loadcell refused create main result request for auto add result: {0}", weighingProcessProgress.Exception.Message);
                    _addResultFinished = true;
                    return;
                }

                // The flag is reset before throwing so that later cancellations are not sent to a
                // finished add.
                _addResultFinished = true;
                throw weighingProcessProgress.Exception;
            }

            FireAutomaticResultReceived(weighingProgressOutcome, weighingProcessProgress);

            _addResultFinished = true;
        }

        private void FireAutomaticResultReceived(ProcessOutcome weighingProcessOutcome, IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress)
        {
            var handler = AutomaticResultReceived;

            if (handler != null)
            {
                var automaticResultReceivedEventArgs = new WeighingResultAddedEventArgs(weighingProcessOutcome, weighingProcessProgress);
                handler(this, automaticResultReceivedEventArgs);
            }
        }

        /// <summary>
        /// Keeps the net-weight trigger from firing while a tare is pending. Requested suspends it
        /// and pushes the id. Succeeded resets the trigger and resumes the latest id. NotExecuted
        /// only resumes. Example: two requests and one success leave one id, which is resumed by
        /// the next finish or by deactivation.
        /// </summary>
        private void WeighingServiceOnTareActionStateChanged(object sender, TareActionStateChangedEventArgs args)
        {
            lock (_suspendLock) // All operations of _tareActionStateChangeHandlingActivated, _netWeightTriggerSuspendIdsDueToTare are done under _suspendLock
            {
                // An event still arriving after deactivation must not suspend triggers that nobody
                // would resume.
                if (!_tareActionStateChangeHandlingActivated)
            {
                return;
            }

            switch (args.State)
            {
                case TareActionState.Requested:
                {
                    var triggerSuspendId = AutomaticWeighingService.SuspendNetWeightTriggers();
                    _netWeightTriggerSuspendIdsDueToTare.Add(triggerSuspendId);

                    break;
                }
                case TareActionState.Succeeded:
                {
                    // The reset comes before resuming, so the trigger starts from the new tared
                    // weight.
                    AutomaticWeighingService.ResetNetWeightTrigger();
                    ResumeNetWeightTriggerDueToTare();

                    break;
                }
                case TareActionState.NotExecuted:
                {
                    ResumeNetWeightTriggerDueToTare();

                    break;
                }

                default:
                {
                    throw new InvalidOperationException("Unknown TareActionState: " + args.State);
                }
                }
            }
        }

        /// <summary>
        /// Resumes the most recent tare suspension, if any. It is called only under _suspendLock.
        /// </summary>
        private void ResumeNetWeightTriggerDueToTare()
        {
            Guid triggerSuspendId;
            if (_netWeightTriggerSuspendIdsDueToTare.TryRemoveLast(out triggerSuspendId))
            {
                AutomaticWeighingService.ResumeNetWeightTriggers(triggerSuspendId);
            }
        }

        /// <summary>
        /// Used by the sample-tare trigger variant: the running capture is cancelled and a sample
        /// tare is started through CancelEnvironmentAwareWeighingAndExecuteWeighingAction.
        /// </summary>
        private void CancelAddResultAndDoSampleTare()
        {
            if (!IsExecuting)
            {
              return;
            }

            CancelEnvironmentAwareWeighingAndExecuteWeighingAction(StartSampleTare);
        }

        /// <summary>
        /// Only an open automatic add is cancelled; a manual add, or no add at all, leaves the flag
        /// true.
        /// </summary>
        private void CancelAddResult()
        {
            if (!_addResultFinished)
            {
                EnvironmentAwareWeighingService.CancelEnvironmentAwareWeighing();
            }
        }

        /// <summary>
        /// Starts a tare with the balance as initiator, only while executing. Its outcome goes to
        /// HandleSampleTareResult.
        /// </summary>
        private void StartSampleTare()
        {
            if (IsExecuting)
            {
                ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier  progressFinishedNotifier = null;
                if (progressFinishedNotifier == null)
                {
                    progressFinishedNotifier = (progress, outcome) => HandleSampleTareResult(outcome, progress);
                }

                var weighingProcessProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                    progressFinishedNotifier);

                EnvironmentAwareWeighingService.StartTareEnvironmentAware(weighingProcessProgress, Initiator.Balance);
            }
        }

        /// <summary>
        /// A refused tare raises TareStartFailed, and any other exception is rethrown. Other
        /// outcomes need no action.
        /// </summary>
        private void HandleSampleTareResult(ProcessOutcome outcome, IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress)
        {
            if (outcome == ProcessOutcome.Exception)
            {
                var loadcellEx = progress.Exception as OperationRefusedException;
                if (loadcellEx != null)
                {
                    var tareStartFailed = TareStartFailed;
                    if (tareStartFailed != null)
                    {
                        tareStartFailed.Invoke(this, new EventArgs());
                    }
                }
                else
                {
                    throw progress.Exception;
                }
            }
        }

        /// <summary>
        /// Resumes every suspension still held for a zero once zero handling is turned off, so none
        /// are left behind.
        /// </summary>
        protected override void OnZeroActionStateChangeHandlingDeactivated()
        {
            base.OnZeroActionStateChangeHandlingDeactivated();

            lock (_suspendLock) // _netWeightTriggerSuspendIdsDueToZero all operations are done under _suspendLock
            {
            foreach (var triggerSuspendIdsDueToZero in _netWeightTriggerSuspendIdsDueToZero)
            {
                AutomaticWeighingService.ResumeNetWeightTriggers(triggerSuspendIdsDueToZero);
            }

            _netWeightTriggerSuspendIdsDueToZero.Clear();
        }
        }

        /// <summary>
        /// Same scheme as the tare handler: a zero request suspends the trigger. Success resets the
        /// trigger and resumes the latest id; NotExecuted only resumes. Unknown states throw.
        /// </summary>
        protected override void OnZeroActionStateChanged(ZeroActionState zeroActionState)
        {
            base.OnZeroActionStateChanged(zeroActionState);

            lock (_suspendLock) // _netWeightTriggerSuspendIdsDueToZero all operations are done under _suspendLock
            {
            switch (zeroActionState)
            {
                case ZeroActionState.Requested:
                {
                    var triggerSuspendId = AutomaticWeighingService.SuspendNetWeightTriggers();
                    _netWeightTriggerSuspendIdsDueToZero.Add(triggerSuspendId);

                    break;
                }
                case ZeroActionState.Succeeded:
                {
                    AutomaticWeighingService.ResetNetWeightTrigger();
                    ResumeNetWeightTriggerDueToZero();

                    break;
                }
                case ZeroActionState.NotExecuted:
                {
                    ResumeNetWeightTriggerDueToZero();

                    break;
                }
                default:
                {
                    throw new InvalidOperationException("Unknown ZeroActionState: " + zeroActionState);
                }
            }
        }
        }

        /// <summary>
        /// Resumes the most recent zero suspension, if any. Callers hold _suspendLock.
        /// </summary>
        private void ResumeNetWeightTriggerDueToZero()
        {
            Guid triggerSuspendId;
            if (_netWeightTriggerSuspendIdsDueToZero.TryRemoveLast(out triggerSuspendId))
            {
                AutomaticWeighingService.ResumeNetWeightTriggers(triggerSuspendId);
            }
        }

        /// <summary>
        /// Subscribed only while executing. Storing the weight and recomputing AllowAddResult are
        /// passed as one action to DoSafeImmediatelyOrDispatch with the blockable worker.
        /// </summary>
        private void OnLoadcellMainWeightUpdate(object sender, MainWeightUpdateEventArgs e)
        {
            ServiceLock.Instance.DoSafeImmediatelyOrDispatch(BlockableBusinessWorker, () =>
            {
                LastDisplayWeight = e.DisplayWeight;
                UpdateAllowAddResult();
            });
        }

        private void OnLoadcellPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts to OperatingState and MainResultCreationState, and to a null or empty name,
            // which means all properties may have changed.
            if (e.PropertyName == "OperatingState" || e.PropertyName == "MainResultCreationState" || string.IsNullOrEmpty(e.PropertyName))
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateAllowAddResult();
                }
            }
        }
        
        /// <summary>
        /// The overwrite permission used by CalculateIsAddResultAllowed can change at any time.
        /// </summary>
        private void OnPermissionServiceCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            UpdateAllowAddResult();
        }
        
        /// <summary>
        /// Each result item reports completion through ItemCompleted. UnregisterItemNotifications
        /// removes the same handler.
        /// </summary>
        protected override void RegisterItemNotifications(IInternalWeighingItem item)
        {
            base.RegisterItemNotifications(item);

            var itemAsResult = (IInternalWeighingResultItem)item;
            itemAsResult.ItemCompleted += OnItemCompleted;
        }

        protected override void UnregisterItemNotifications(IInternalWeighingItem item)
        {
            base.UnregisterItemNotifications(item);

            var itemAsResult = (IInternalWeighingResultItem)item;
            itemAsResult.ItemCompleted -= OnItemCompleted;
        }

        /// <summary>
        /// The completion handling is queued on the blockable worker and runs there under the
        /// service lock, not on the thread that raised the event.
        /// </summary>
        private void OnItemCompleted(object sender, EventArgs eventArgs)
        {
            BlockableBusinessWorker.DoTask(() =>
            {
                 using (new LockScope(ServiceLock.Instance))
                 {
                     _itemChangeFinishedHandler.HandleItemChangeFinished();
                 }
            });
        }

        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            base.ApplyMethodChanges(oldMethod, newMethod);

            // Statistics are only reconsidered when the old method has a statistics configuration.
            // The new method is then cast to the same provider type, so it must implement it.
            var oldMethodConfigurationProvider = oldMethod as ITaskStatisticsConfigurationProvider;
            if (oldMethodConfigurationProvider != null && oldMethodConfigurationProvider.TaskStatisticsConfiguration != null)
            {
                var newConfigurationProvider = (ITaskStatisticsConfigurationProvider)newMethod;
                // Only a change of the enabled flag replaces the provider and recomputes
                // statistics.
                if (oldMethodConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled != newConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled)
                {
                    TaskStatisticsConfigurationProvider = newConfigurationProvider;
                    UpdateStatistics();
                }
            }

            // A SmartTrac switch reaches every item of a predefined method, but in an ad-hoc
            // method only items that do not have a result yet.
            if (oldMethod.IsSmartTracEnabled != newMethod.IsSmartTracEnabled)
            {
                foreach (var item in Items)
                {
                    var itemAsResult = (IInternalWeighingResultItem)item;

                    //Here is the only case where we have to apply changes inside a result item, because there a setting changes that should be transferred that affects the already used items. 
                    //For all other methods settings changes are only effective when the next item is used.
                    if (newMethod.PredefinedItems || !itemAsResult.HasResult)
                    {
                        itemAsResult.ApplyIsSmartTracAvailable(newMethod.IsSmartTracEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// An exclusion change, or a change of all properties on an excluded item, changes both
        /// whether adding is allowed and which items count for statistics.
        /// </summary>
        protected override void ApplyItemChanges(IWeighingItem weighingItem, string propertyName)
        {
            base.ApplyItemChanges(weighingItem, propertyName);

            switch (propertyName)
            {
                case "Excluded":
                    {
                        UpdateAllowAddResult();
                        UpdateStatistics();
                        break;
                    }
                // A null property name means all properties may have changed; it is only acted on
                // when the item is excluded.
                case null:
                    {
                        if (weighingItem.Excluded)
                        {
                            UpdateAllowAddResult();
                            UpdateStatistics();
                        }

                        break;
                    }
            }
        }

        protected ITaskStatisticsConfigurationProvider TaskStatisticsConfigurationProvider
        {
            get
            {
                return _taskConfigurationProvider;
            }

            set
            {
                // The same provider instance is not stored again; nothing else reacts to a change
                // here.
                if (ReferenceEquals(_taskConfigurationProvider, value))
                {
                    return;
                }

                _taskConfigurationProvider = value;
            }
       }

        /// <summary>
        /// The base returns no calculator, so UpdateStatistics keeps TaskStatisticsBase null unless
        /// a derived task supplies one.
        /// </summary>
        protected virtual ITaskStatisticsCalculator TaskStatisticsCalculator
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Raised after every UpdateStatistics, also when the statistics became null.
        /// </summary>
        protected event EventHandler TaskStatisticsBaseHasChanged;

        /// <summary>
        /// Hook run after a result is persisted and before statistics are computed; the base does
        /// nothing.
        /// </summary>
        protected virtual void UpdateAllItems(IWeighingInCalculator weighingInCalculator)
        {
        }

        /// <summary>
        /// Statistics need a provider, a calculator and the enabled flag. All loaded items are
        /// passed; any filtering is up to the calculator. In every other case the statistics are
        /// cleared.
        /// </summary>
        protected virtual void UpdateStatistics()
        {
            if (TaskStatisticsConfigurationProvider != null && TaskStatisticsCalculator != null && TaskStatisticsConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled)
            {
                var loadedItems = LoadedItems.Cast<IWeighingResultItem>().ToList();
                _taskStatisticsBase = TaskStatisticsCalculator.CalculateTaskStatistics(loadedItems);
            }
            else
            {
                _taskStatisticsBase = null;
            }

            // Listeners are notified even when the value did not change, because the event is
            // raised unconditionally.
            TaskStatisticsBaseHasChanged.WhenNotNull(eventHandler => eventHandler(this, EventArgs.Empty));
        }

        protected StatisticsData TaskStatisticsBase
        {
            get
            {
                return _taskStatisticsBase;
            }
        }

        /// <summary>
        /// Base disposal runs first; the last display weight is dropped only on explicit disposal.
        /// </summary>
        protected override void Dispose(
            bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                LastDisplayWeight = null;
            }
        }
    }
}
