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
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Statistics;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// A task of a piece counting method: counts pieces per item and keeps the task statistics.
    /// </summary>
    internal class PieceCountingTask : WeighingTaskWithResults, IPieceCountingTask
    {
        private readonly IPieceCountingTaskComponentFactory _pieceCountingTaskComponentFactory;
        private readonly ITaskStatisticsCalculatorForPieceCounting _taskStatisticsCalculator;

        /// <summary>
        /// Starts a new task of <paramref name="method"/>. The statistics are calculated once the
        /// fields they read are set.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PieceCountingTask(IPieceCountingMethod method, ITaskStatisticsCalculatorForPieceCounting taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider, IPieceCountingTaskComponentFactory pieceCountingTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer,
            ILoadcell loadcell, ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService, IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler, IQualityStateService qualityStateService, IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService, IUser guiUser)
            : base(CreateTaskEntityAndInitWithBasicValues(method, guiUser), method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService,
                permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");
            _pieceCountingTaskComponentFactory = pieceCountingTaskComponentFactory.ThrowIfNull("pieceCountingTaskComponentFactory");

            UpdateStatistics();
        }

        /// <summary>
        /// Restores a stored task from its entity.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal PieceCountingTask(TaskEntity entity, IPieceCountingMethod method, ITaskStatisticsCalculatorForPieceCounting taskStatisticsCalculator,
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider, IPieceCountingTaskComponentFactory pieceCountingTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer,
            ILoadcell loadcell, ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService, IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler, IQualityStateService qualityStateService, IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService,
                permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            _taskStatisticsCalculator = taskStatisticsCalculator.ThrowIfNull("taskStatisticsCalculator");
            TaskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider.ThrowIfNull("taskStatisticsConfigurationProvider");
            _pieceCountingTaskComponentFactory = pieceCountingTaskComponentFactory.ThrowIfNull("pieceCountingTaskComponentFactory");

            UpdateStatistics();
        }

        public event EventHandler TaskStatisticsHasChanged
        {
            add { TaskStatisticsBaseHasChanged += value; }
            remove { TaskStatisticsBaseHasChanged -= value; }
        }

        public StatisticsData TaskStatistics
        {
            get { return TaskStatisticsBase; }
        }

        protected override ITaskStatisticsCalculator TaskStatisticsCalculator
        {
            get { return _taskStatisticsCalculator; }
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            return _pieceCountingTaskComponentFactory.CreatePieceCountingItemFromEntity(entity, this);
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            return _pieceCountingTaskComponentFactory.CreatePieceCountingItemFromTemplate(this, ((IPieceCountingItemTemplate)template).ThrowIfNull("template"));
        }

        /// <summary>
        /// An ad hoc item is made from the method's first item template.
        /// </summary>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            var firstTemplate = Method.ItemTemplates.Cast<IPieceCountingItemTemplate>().First();
            return _pieceCountingTaskComponentFactory.CreatePieceCountingItemFromTemplate(this, firstTemplate);
        }

        /// <summary>
        /// The next item counts with the reference of the last one, so every weighing of the task
        /// is its net weight over the same average piece weight.
        /// </summary>
        protected override void InitializeNewAdHocItem(IInternalWeighingItem newItem, IInternalWeighingItem lastItem)
        {
            base.InitializeNewAdHocItem(newItem, lastItem);
            var lastCountingItem = lastItem as IPieceCountingItem;
            if (lastCountingItem != null)
            {
                ((IPieceCountingItem)newItem).ReferenceNumberOfPieces = lastCountingItem.ReferenceNumberOfPieces;
                ((IPieceCountingItem)newItem).AverageWeightForOnePiece = lastCountingItem.AverageWeightForOnePiece;
            }
        }

        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            return Method.ToleranceProfile;
        }

        /// <summary>
        /// A new average piece weight (reference) of the current item changes its piece unit, so
        /// the loadcell settings take the new unit; the display unit stays as it is.
        /// </summary>
        protected override void ApplyItemChanges(IWeighingItem weighingItem, string propertyName)
        {
            base.ApplyItemChanges(weighingItem, propertyName);
            if (propertyName == "AverageWeightForOnePiece" && weighingItem == CurrentItem)
            {
                LoadcellSettings.SetCustomUnit(CustomUnit.CustomUnit1, ((IWeighingResultItem)weighingItem).CustomUnit);
            }
        }
    }
}
