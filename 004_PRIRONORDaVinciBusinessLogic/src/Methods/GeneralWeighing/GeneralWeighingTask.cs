/*
 * Runs a general-weighing task on top of the shared results-capable weighing task. Items are built
 * by the component factory, either from stored entities, from a template, or, for ad-hoc items,
 * from the method's first template, and each item gets this task as its owner. The tolerance
 * profile and the plausibility checker both come from the current method. When a method change
 * alters the custom unit, custom-unit values are stripped from every item, and items that already
 * had a result are excluded. Statistics are computed once at construction, after all dependencies
 * are stored, and are then read through the base class.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// Adds general-weighing item creation, custom-unit handling, statistics access and
    /// automatic-feeder rules to the base task; most overrides cast Method to
    /// IGeneralWeighingMethod and throw if it is another kind.
    /// </summary>
    internal class GeneralWeighingTask : WeighingTaskWithResults, IGeneralWeighingTask
    {
        /// <summary>
        /// Used on every read of PlausibilityChecker, so each read gets a checker built for the
        /// method current at that moment.
        /// </summary>
        private readonly IGeneralWeighingPlausibilityCheckerFactory _generalWeighingPlausibilityCheckerFactory;
        /// <summary>
        /// Builds every item of this task, whether it comes from an entity, from a template or is
        /// ad hoc.
        /// </summary>
        private readonly IGeneralWeighingTaskComponentFactory _generalWeighingTaskComponentFactory;

        /// <summary>
        /// Returned through the TaskStatisticsCalculator override, so the base class uses it when
        /// statistics are updated.
        /// </summary>
        private readonly ITaskStatisticsCalculator _taskStatisticsCalculator;

        /// <summary>
        /// Creates a new task entity from the method and the GUI user, which may be null. The
        /// constructor ends with a statistics update, which the analyzer attribute permits despite
        /// the overridable-call rule.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GeneralWeighingTask([NotNull] IGeneralWeighingMethod method, [NotNull] ITaskStatisticsCalculator taskStatisticsCalculator, [NotNull] ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
            [NotNull] IGeneralWeighingTaskComponentFactory generalWeighingTaskComponentFactory, [NotNull] Factory<IWeighingInCalculator> weighingInCalculatorFactory, [NotNull] IAdjustmentService adjustmentService,
            [NotNull] IAdjustmentTriggerHandler adjustmentTriggerHandler, [NotNull] IAutomaticWeighingService automaticWeighingService, [NotNull] IEnvironmentAwareWeighingService environmentAwareWeighingService,
            [NotNull] ILockTransactionScopeFactory lockTransactionScopeFactory, [NotNull] IMethodDal methodDataAccessLayer, [NotNull] ILoadcell loadcell, [NotNull] ILoadcellSettings loadcellSettings,
            [NotNull] ILevelingMonitor levelingMonitor, [NotNull] IRoutineTestService routineTestService, [NotNull] IPermissionService permissionService, [NotNull] IItemChangeFinishedHandler itemChangeFinishedHandler,
            [NotNull] IQualityStateService qualityStateService, [NotNull] IDateTimeAccess dateTimeAccess, [NotNull] IWorker blockableBusinessWorker, [NotNull] IAlibiMemoryService alibiMemoryService, IUser guiUser,
            IGeneralWeighingPlausibilityCheckerFactory generalWeighingPlausibilityCheckerFactory)
            : base(WeighingTask.CreateTaskEntityAndInitWithBasicValues(method, guiUser), method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService, permissionService,
                itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            // This parameter lacks [NotNull], but ThrowIfNull still rejects null, as it does for
            // the other three dependencies stored here.
            _generalWeighingPlausibilityCheckerFactory = generalWeighingPlausibilityCheckerFactory.ThrowIfNull("generalWeighingPlausibilityCheckerFactory");
            _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");
            _generalWeighingTaskComponentFactory = generalWeighingTaskComponentFactory.ThrowIfNull("generalWeighingTaskComponentFactory");

            // Runs last because the statistics update needs the calculator and configuration
            // provider assigned just above.
            InitalizeStatistics();
        }

        /// <summary>
        /// Rebuilds a task around an existing entity instead of creating one, and needs no GUI
        /// user; otherwise it sets up the same state as the public constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal GeneralWeighingTask([NotNull] TaskEntity entity, [NotNull] IGeneralWeighingMethod method, [NotNull] ITaskStatisticsCalculator taskStatisticsCalculator, [NotNull] ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider,
            [NotNull] IGeneralWeighingTaskComponentFactory generalWeighingTaskComponentFactory, [NotNull] Factory<IWeighingInCalculator> weighingInCalculatorFactory, [NotNull] IAdjustmentService adjustmentService,
            [NotNull] IAdjustmentTriggerHandler adjustmentTriggerHandler, [NotNull] IAutomaticWeighingService automaticWeighingService, [NotNull] IEnvironmentAwareWeighingService environmentAwareWeighingService,
            [NotNull] ILockTransactionScopeFactory lockTransactionScopeFactory, [NotNull] IMethodDal methodDataAccessLayer, [NotNull] ILoadcell loadcell, [NotNull] ILoadcellSettings loadcellSettings,
            [NotNull] ILevelingMonitor levelingMonitor, [NotNull] IRoutineTestService routineTestService, [NotNull] IPermissionService permissionService, [NotNull] IItemChangeFinishedHandler itemChangeFinishedHandler,
            [NotNull] IQualityStateService qualityStateService, [NotNull] IDateTimeAccess dateTimeAccess, [NotNull] IWorker blockableBusinessWorker, [NotNull] IAlibiMemoryService alibiMemoryService,
            IGeneralWeighingPlausibilityCheckerFactory generalWeighingPlausibilityCheckerFactory)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService, permissionService,
                itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            _generalWeighingPlausibilityCheckerFactory = generalWeighingPlausibilityCheckerFactory.ThrowIfNull("generalWeighingPlausibilityCheckerFactory");
            _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");
            _generalWeighingTaskComponentFactory = generalWeighingTaskComponentFactory.ThrowIfNull("generalWeighingTaskComponentFactory");

            InitalizeStatistics();
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            var item = _generalWeighingTaskComponentFactory.CreateGeneralWeighingItemFromEntity(entity, this);
            return item;
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            // A template of another type throws InvalidCastException at the cast, and a null
            // template passes the cast and is then rejected by ThrowIfNull.
            var item = _generalWeighingTaskComponentFactory.CreateGeneralWeighingItemFromTemplate(this, ((IGeneralWeighingItemTemplate)template).ThrowIfNull("template"));
            return item;
        }

        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            return Method.ToleranceProfile;
        }

        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            // Ad-hoc items always copy the first template. First throws if the method has no
            // templates, and Cast throws on reaching a template that is not a general-weighing
            // one.
            var firstTemplate = Method.ItemTemplates.Cast<IGeneralWeighingItemTemplate>().First();
            var item = _generalWeighingTaskComponentFactory.CreateGeneralWeighingItemFromTemplate(this, firstTemplate);
            return item;
        }

        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            // The base changes run first; the custom-unit check below only adds to them.
            base.ApplyMethodChanges(oldMethod, newMethod);

            // The "as" casts give null for other method kinds, in which case the unit comparison
            // is skipped.
            var oldGeneralWeighingMethod = oldMethod as IGeneralWeighingMethod;
            var newGeneralWeighingMethod = newMethod as IGeneralWeighingMethod;

            if (oldGeneralWeighingMethod != null && newGeneralWeighingMethod != null && !oldGeneralWeighingMethod.CustomUnit.Equals(newGeneralWeighingMethod.CustomUnit))
            {
                RemoveCustomUnitValues();
            }
        }

        /// <summary>
        /// Subscribers are attached to the base event, so they are raised whenever the base reports
        /// a statistics change.
        /// </summary>
        public event EventHandler TaskStatisticsHasChanged
        {
            add { TaskStatisticsBaseHasChanged += value; }
            remove { TaskStatisticsBaseHasChanged -= value; }
        }

        public StatisticsData TaskStatistics
        {
            get { return TaskStatisticsBase; }
        }

        public override IAutomaticFeederPlausibilityChecker PlausibilityChecker
        {
            // Creates a new checker on every get; callers that hold one keep the method state it
            // was built with.
            get { return _generalWeighingPlausibilityCheckerFactory.Create((IGeneralWeighingMethod)Method); }
        }

        protected override ITaskStatisticsCalculator TaskStatisticsCalculator
        {
            get { return _taskStatisticsCalculator; }
        }


        /// <summary>
        /// Visits every item, not only those with results, and assumes each is a general-weighing
        /// item.
        /// </summary>
        protected virtual void RemoveCustomUnitValues()
        {
            foreach (var weighingItem in AllItems.Cast<IInternalGeneralWeighingItem>())
            {
                var actionTaken = weighingItem.RemoveCustomUnitValues();
                // Excludes only items where something was actually removed and a result already
                // existed; items without a result are just cleared. The comment is stored as the
                // literal braced text.
                if (actionTaken && weighingItem.HasResult)
                {
                    weighingItem.Excluded = true;
                    weighingItem.Comment = "{WeighingItemExclusionCommentDefault}";
                }
            }
        }

        protected override bool CheckShouldActivateAutomaticResultTrigger(IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider)
        {
            var generalWeighingMethod = (IGeneralWeighingMethod)Method;
            // Automatic result triggering needs both the base conditions and disabled automatic
            // feeder support; with feeder support on it is never activated.
            var shouldActivateAutomaticResultTrigger = base.CheckShouldActivateAutomaticResultTrigger(automaticResultTriggerConfigurationProvider)
                                                       //keine Nachspeisung
                                                       && !generalWeighingMethod.AutomaticFeederConfiguration.AutomaticFeederSupport;
            return shouldActivateAutomaticResultTrigger;
        }

        private void InitalizeStatistics()
        {
            UpdateStatistics();
        }
    }
}
