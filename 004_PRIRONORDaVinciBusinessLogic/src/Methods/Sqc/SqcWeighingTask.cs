/*
 * Runs a statistical quality control weighing task whose items all come from the method's single
 * SQC item template. Items are created through the component factory, and each result is checked
 * against tolerances using its net weight minus packaging tare. When the template uses the average
 * as nominal, the nominal is recomputed as the mean of all included results, every result is
 * re-evaluated and then saved. After each statistics update the sample series state is rebuilt,
 * and once that series is completed no further results can be added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Helper;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// SQC variant of a weighing task with results. It expects the method to be an
    /// ISqcWeighingMethod that also implements ISampleSeriesConfigurationProvider and has exactly
    /// one SQC item template.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class SqcWeighingTask : WeighingTaskWithResults, ISqcWeighingTask
    {
        /// <summary>
        /// Creates the plausibility checker for the automatic feeder from the current item template
        /// each time one is requested.
        /// </summary>
        private readonly ISqcWeighingTaskPlausibilityCheckerFactory _sqcWeighingPlausibilityCheckerFactory;
        /// <summary>
        /// Kept here as well as given to the base through the override below, so that it can be
        /// reinitialized with a new display unit when the template changes.
        /// </summary>
        private readonly ITaskStatisticsCalculator _taskStatisticsCalculator;
        /// <summary>
        /// Builds SQC items either from the template or from stored item entities.
        /// </summary>
        private readonly ISqcWeighingTaskComponentFactory _sqcWeighingTaskComponentFactory;
        /// <summary>
        /// Supplies a new weighing-in calculator when template changes force all results to be
        /// re-evaluated.
        /// </summary>
        private readonly Factory<IWeighingInCalculator> _weighingInCalculatorFactory;

        #region new Constructors
        /// <summary>
        /// Creates a brand new task, building a fresh task entity from the method and the GUI user
        /// before handing it to the base class.
        /// </summary>
        public SqcWeighingTask(
            ISqcWeighingMethod method,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory,
            ITaskStatisticsCalculator taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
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
            IUser guiUser,
            ISqcWeighingTaskComponentFactory sqcWeighingTaskComponentFactory,
            ISqcWeighingTaskPlausibilityCheckerFactory sqcWeighingPlausibilityCheckerFactory)
            : base(
                WeighingTask.CreateTaskEntityAndInitWithBasicValues(method, guiUser), method,
                weighingInCalculatorFactory,
                adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService,
                lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor,
                routineTestService, permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess,
                blockableBusinessWorker, alibiMemoryService, sqcWeighingPlausibilityCheckerFactory)
        {
            // Each dependency is null-checked and stored before UpdateStatistics runs, because
            // that call reads the statistics calculator and the method's sample series
            // configuration.
            _sqcWeighingPlausibilityCheckerFactory =
                ParameterHelper.ThrowIfNull(sqcWeighingPlausibilityCheckerFactory,
                    "sqcWeighingPlausibilityCheckerFactory");
            _taskStatisticsCalculator = ParameterHelper.ThrowIfNull(taskStatisticsCalculator,
                "taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = ParameterHelper.ThrowIfNull(taskStatisticsConfigurationProvider,
                "taskStatisticsConfigurationProvider");
            _sqcWeighingTaskComponentFactory =
                ParameterHelper.ThrowIfNull(sqcWeighingTaskComponentFactory, "sqcWeighingTaskComponentFactory");
            _weighingInCalculatorFactory = 
                ParameterHelper.ThrowIfNull(weighingInCalculatorFactory, "weighingInCalculatorFactory");

            // Must stay last: the statistics and then the sample series state are computed only
            // once all fields are assigned.
            UpdateStatistics();
        }

        /// <summary>
        /// Restores a task from an existing entity. Apart from the entity source, it performs the
        /// same checks and the same initial statistics update as the first constructor.
        /// </summary>
        public SqcWeighingTask(
            TaskEntity entity,
            ISqcWeighingMethod method,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory,
            ITaskStatisticsCalculator taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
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
            ISqcWeighingTaskComponentFactory sqcWeighingTaskComponentFactory,
            ISqcWeighingTaskPlausibilityCheckerFactory sqcWeighingPlausibilityCheckerFactory)
            : base(
                entity, method,
                weighingInCalculatorFactory,
                adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService,
                lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor,
                routineTestService, permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess,
                blockableBusinessWorker, alibiMemoryService, sqcWeighingPlausibilityCheckerFactory)
        {
            _sqcWeighingPlausibilityCheckerFactory =
                ParameterHelper.ThrowIfNull(sqcWeighingPlausibilityCheckerFactory,
                    "sqcWeighingPlausibilityChecker");
            _taskStatisticsCalculator = ParameterHelper.ThrowIfNull(taskStatisticsCalculator,
                "taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = ParameterHelper.ThrowIfNull(taskStatisticsConfigurationProvider,
                "taskStatisticsConfigurationProvider");
            _sqcWeighingTaskComponentFactory =
                ParameterHelper.ThrowIfNull(sqcWeighingTaskComponentFactory, "sqcWeighingTaskComponentFactory");
            _weighingInCalculatorFactory = 
                ParameterHelper.ThrowIfNull(weighingInCalculatorFactory, "weighingInCalculatorFactory");

            UpdateStatistics();
        }

        #endregion

        #region Statistics
        /// <summary>
        /// Forwards subscriptions to the base statistics event, so subscribers are notified
        /// whenever the base class raises it.
        /// </summary>
        public event EventHandler TaskStatisticsHasChanged
        {
            add { TaskStatisticsBaseHasChanged += value; }
            remove { TaskStatisticsBaseHasChanged -= value; }
        }

        /// <summary>
        /// Statistics that are calculated from any results in the task.
        /// </summary>
        public StatisticsData TaskStatistics { get { return TaskStatisticsBase; } }
        #endregion

        /// <summary>
        /// Always true for SQC tasks.
        /// </summary>
        public override bool PreserveTaskId
        {
            get { return true; }
        }

        /// <summary>
        /// A new checker is built on every get, so it always reflects the current template's
        /// settings.
        /// </summary>
        public override IAutomaticFeederPlausibilityChecker PlausibilityChecker
        {
            get { return _sqcWeighingPlausibilityCheckerFactory.CreatePlausibilityCheckerForAutomaticFeeder(SqcWeighingItemTemplate); }
        }

        /// <summary>
        /// Re-evaluates results only when the nominal depends on the average, because with a fixed
        /// nominal a change in the set of items does not affect the tolerance of the remaining
        /// results.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        protected override void UpdateAllItems(IWeighingInCalculator weighingInCalculator)
        {
            if ((AllItems.Count == 0) || (!SqcWeighingItemTemplate.UsesAverageAsNominal))
            {
                return;
            }

            // Single() throws if the method does not have exactly one item template.
            var newItemTemplate = Method.AllItemTemplates.Cast<ISqcWeighingItemTemplate>().Single();
            UpdateAllItemsBasedOnNewItemTemplate(newItemTemplate, weighingInCalculator);
        }

        /// <summary>
        /// Recomputes the nominal and re-evaluates the tolerance of each included result. When the
        /// template does not use the average, the template's target weight becomes the nominal.
        /// </summary>
        private void UpdateAllItemsBasedOnNewItemTemplate(ISqcWeighingItemTemplate itemTemplate, IWeighingInCalculator weighingInCalculator)
        {
            // Only items that have a result and are not excluded take part, both in computing the
            // average and in being updated.
            var sqcItemsToUpdate = AllItems.Cast<IInternalSqcWeighingItem>().Where(item => item.HasResult && !item.Excluded).ToList();
            if (sqcItemsToUpdate.Count == 0)
            {
                return;
            }

            Weight nominalWeight = itemTemplate.TargetWeight;
            if (SqcWeighingItemTemplate.UsesAverageAsNominal)
            {
                Weight plausbilityReference = itemTemplate.TargetWeight;

                // Each net weight (excluding packaging tare) is converted to the target's unit
                // before averaging. For example, nets of 10.2, 10.4 and 10.0 g give 10.2 g, which
                // is then rounded to the unit's precision.
                var totalAverageNet = sqcItemsToUpdate.Select(item =>
                    {
                        Weight result = ((Weight)item.NetExcludingPackagingTare).ConvertTo(
                            plausbilityReference.Unit, plausbilityReference.CustomUnit);
                        return result.Value;
                    }).Average();

                var precision = plausbilityReference.Unit.GetPrecision(plausbilityReference.CustomUnit);

                nominalWeight = Weight.Create(totalAverageNet.EnsurePrecision(precision), plausbilityReference.Unit, 
                    plausbilityReference.CustomUnit);

            }            
            UpdateQuickStateAndSQCToleranceStateOfItems(sqcItemsToUpdate, weighingInCalculator, nominalWeight);
        }

        /// <summary>
        /// Sets the new nominal on each item, recalculates its tolerance, refreshes its quick state
        /// when the SQC state changed, and then saves items and results in bulk.
        /// </summary>
        private void UpdateQuickStateAndSQCToleranceStateOfItems(IList<IInternalSqcWeighingItem> sqcItemsToUpdate, IWeighingInCalculator weighingInCalculator, Weight nominalWeight)
        {
            var weighingItems = sqcItemsToUpdate.Cast<IInternalWeighingItem>().ToList();
            if (weighingItems.Count == 0)
            {
                return;
            }
            foreach (var weighingItem in weighingItems)
            {
                // Notifications are suspended so that listeners do not see items half-updated. The
                // finally block resumes them even if a save throws.
                weighingItem.SuspendChangedNotifications();
            }

            try
            {
                foreach (var sqcItem in sqcItemsToUpdate)
                {
                    // The previous state is captured so that the quick state is refreshed only
                    // when the tolerance outcome actually changed.
                    var oldSqcToleranceState = sqcItem.SqcToleranceState;

                    sqcItem.SetNewNominal(nominalWeight);
                    // SetInToleranceOnResult reads the item from Configuration, so it has to be
                    // set before the call. It is cleared afterwards so the calculator does not
                    // keep pointing at the last item.
                    weighingInCalculator.Configuration = sqcItem;

                    SetInToleranceOnResult(weighingInCalculator, sqcItem.Result);
                    weighingInCalculator.Configuration = null;

                    if (oldSqcToleranceState != sqcItem.SqcToleranceState)
                    {
                        sqcItem.UpdateSqcQuickState();
                    }
                }

                // Items and results are persisted only after all of them have been recomputed.
                DatabaseObject<IInternalWeighingItem, ItemEntity>.SaveAll(weighingItems, MethodDataAccessLayer.ItemEntityRepository);
                DatabaseObject<IInternalWeighingResult, ResultEntity>.SaveAll(sqcItemsToUpdate.Select(x => x.Result).Cast<IInternalWeighingResult>().ToList(), MethodDataAccessLayer.ResultEntityRepository);
            }
            finally
            {
                foreach (var weighingItem in weighingItems)
                {
                    weighingItem.ResumeChangedNotifications();
                }
            }
        }

        protected override ITaskStatisticsCalculator TaskStatisticsCalculator
        {
            get { return _taskStatisticsCalculator; }
        }

        /// <summary>
        /// Ad hoc items are built from the method's single SQC template.
        /// </summary>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            ISqcWeighingItemTemplate sqcItemTemplate = SqcWeighingItemTemplate;
            IInternalWeighingResultItem result = _sqcWeighingTaskComponentFactory.CreateSqcWeighingItemFromTemplate(this, sqcItemTemplate);
            return result;
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {            
            IInternalWeighingItem result = _sqcWeighingTaskComponentFactory.CreateSqcWeighingItemFromEntity(entity, this);
            return result;
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            // Throws if the template is null. The cast fails if the template is not an SQC
            // template.
            IInternalWeighingResultItem result = _sqcWeighingTaskComponentFactory.CreateSqcWeighingItemFromTemplate(this, ParameterHelper.ThrowIfNull((ISqcWeighingItemTemplate)template, "template"));
            return result;
        }

        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            return Method.ToleranceProfile;
        }

        /// <summary>
        /// Requires the calculator to be an ISqcWeighingInCalculator whose Configuration is the SQC
        /// item being evaluated. Both the item's SQC tolerance state and the result's InTolerance
        /// flag come from the same net weight, which excludes packaging tare and is expressed in
        /// the template's display unit.
        /// </summary>
        protected override void SetInToleranceOnResult(IWeighingInCalculator weighingInCalculator, IWeighingResult result)
        {
            ISqcWeighingInCalculator sqcWeighingInCalculator = (ISqcWeighingInCalculator) weighingInCalculator;
            IInternalSqcWeighingItem item = (IInternalSqcWeighingItem)weighingInCalculator.Configuration;

            Weight calculatedSqcNetWeightExcludeTare = result.NetWeight.CalculateNetExcludingPackagingTare(
                item.ItemTemplate.DisplayUnit, item.CustomUnit, item.PackagingTare);

            item.SqcToleranceState = sqcWeighingInCalculator.CalculateSqcToleranceState(calculatedSqcNetWeightExcludeTare.Value, calculatedSqcNetWeightExcludeTare.Unit);
            result.InTolerance = sqcWeighingInCalculator.IsWeightInTolerance(calculatedSqcNetWeightExcludeTare.Value, calculatedSqcNetWeightExcludeTare.Unit);
        }

        /// <summary>
        /// Sealed, and the order matters: the sample series state reads TaskStatistics, so the
        /// statistics must be recalculated first.
        /// </summary>
        protected sealed override void UpdateStatistics()
        {            
            base.UpdateStatistics();
            UpdateSampleSeriesState();
        }

        /// <summary>
        /// Throws unless the method has exactly one item template.
        /// </summary>
        private ISqcWeighingItemTemplate SqcWeighingItemTemplate
        {
            get
            {
                return (ISqcWeighingItemTemplate)Method.ItemTemplates.Single();
            }
        }

        #region IMethodConfigurationChangedHandler methods

        /// <summary>
        /// Items are re-evaluated only when a value that affects the nominal or the tolerances has
        /// changed. Other template edits leave the stored results alone.
        /// </summary>
        protected override void ApplyItemTemplateChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            base.ApplyItemTemplateChanges(oldMethod, newMethod);

            ISqcWeighingItemTemplate oldItemTemplate = oldMethod.AllItemTemplates.Cast<ISqcWeighingItemTemplate>().First();
            ISqcWeighingItemTemplate newItemTemplate = newMethod.AllItemTemplates.Cast<ISqcWeighingItemTemplate>().First();

            if ((oldItemTemplate.TargetWeight != newItemTemplate.TargetWeight) || 
                (oldItemTemplate.LowerTolerance != newItemTemplate.LowerTolerance) ||
                (oldItemTemplate.UpperTolerance != newItemTemplate.UpperTolerance) ||
                (oldItemTemplate.SecondLowerTolerance != newItemTemplate.SecondLowerTolerance) ||
                (oldItemTemplate.SecondUpperTolerance != newItemTemplate.SecondUpperTolerance) ||
                (oldItemTemplate.UsesAverageAsNominal != newItemTemplate.UsesAverageAsNominal))
            {
                // A fresh calculator is taken from the factory for this re-evaluation.
                UpdateAllItemsBasedOnNewItemTemplate(newItemTemplate, _weighingInCalculatorFactory.Invoke());
                // The calculator is reinitialized with the new display unit before the statistics
                // are recomputed, so that the statistics are expressed in the current unit.
                _taskStatisticsCalculator.ReinitializeTaskStatisticsCalculator(newItemTemplate.DisplayUnit, newItemTemplate.CustomUnit);
                UpdateStatistics();
            }
        }

        #endregion      

        /// <summary>
        /// Returns a new provider on each get while info values are enabled, and null otherwise.
        /// </summary>
        public override IInfoValueProvider GetInfoValueProvider
        {
            get
            {
                if (IsInfoValueEnabled)
                {
                    var sqcInfoVal = new SqcInfoValueProvider(this);
                    return sqcInfoVal;
                }
                return null;
            }
        }

        /// <summary>
        /// Info values are available when the template has packaging tare or when liquid samples
        /// are enabled.
        /// </summary>
        public override bool IsInfoValueEnabled
        {
            get
            {
                var sqcItemTemplate = (ISqcWeighingItemTemplate)Method.ItemTemplates.First();
                var isPakcagingEnabled = sqcItemTemplate.PackagingTare != null;
                var isLiquidEnabled = sqcItemTemplate.IsLiquidSampleEnabled;

                var result = isLiquidEnabled || isPakcagingEnabled;

                return result;
            }
        }

        /// <summary>
        /// The base rules must allow adding a result first. A completed sample series then blocks
        /// it as well, while having no series at all never blocks.
        /// </summary>
        protected override bool CalculateIsAddResultAllowed()
        {

            bool result = base.CalculateIsAddResultAllowed();

            if (result == false)
                return false;

            result = (SampleSeriesState == null || !SampleSeriesState.IsCompleted);

            return result;
        }

        /// <summary>
        /// Method changes can alter the sample series configuration, so the state is rebuilt after
        /// the base has applied them.
        /// </summary>
        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            base.ApplyMethodChanges(oldMethod, newMethod);
            UpdateSampleSeriesState();
        }

        /// <summary>
        /// Builds the state from the configured number of items to feed manually and the number of
        /// items used for statistics. The state is null when the series is not configurable or no
        /// count is set. Permission to add results is refreshed only when the completed flag flips,
        /// for example when a new result completes the series or a configuration change clears it.
        /// </summary>
        private void UpdateSampleSeriesState()
        {
            var methodWithSampleSeriesConfiguration = (ISampleSeriesConfigurationProvider)Method;
            var sampleSeriesConfiguration = methodWithSampleSeriesConfiguration.SampleSeriesConfiguration;
            bool isSampleSeriesConfigurable = methodWithSampleSeriesConfiguration.IsSampleSeriesConfigurable &&
                                              sampleSeriesConfiguration.NumberOfItemsToFeedManually != null;

            var wasSampleSeriesCompleted = SampleSeriesState != null && SampleSeriesState.IsCompleted;
            if (isSampleSeriesConfigurable)
            {
                var numberOfItemsToFeedManually = sampleSeriesConfiguration.NumberOfItemsToFeedManually.Value;
                var numberOfItemsUsedForStatistics = TaskStatistics.NumberOfItemsUsedForStatistics;

                // A new state object is created on every update, so it always carries the current
                // counts.
                SampleSeriesState = new SampleSeriesState(numberOfItemsToFeedManually, numberOfItemsUsedForStatistics);
            }
            else
            {
                SampleSeriesState = null;
            }

            var isSampleSeriesCompleted = SampleSeriesState != null && SampleSeriesState.IsCompleted;
            if (wasSampleSeriesCompleted != isSampleSeriesCompleted)
            {
                UpdateAllowAddResult();
            }
        }

        #region ISampleSeriesStateProvider methods

        /// <summary>
        /// Raised by the SampleSeriesState setter whenever a different state is assigned.
        /// </summary>
        public event EventHandler<EventArgs> SampleSeriesStateChanged;

        private SampleSeriesState _sampleSeriesState;
        public SampleSeriesState SampleSeriesState
        {
            get { return _sampleSeriesState; }
            // Only this class changes the state. Assigning a value that compares equal to the
            // current one raises no event.
            private set
            {
                if (_sampleSeriesState == value)
                {
                    return;
                }

                _sampleSeriesState = value;
                SampleSeriesStateChanged.Raise(this, EventArgs.Empty);
            }
        }

        #endregion

    }
}
