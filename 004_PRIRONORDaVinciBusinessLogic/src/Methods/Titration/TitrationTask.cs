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
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// A task of a titration method: weighs the samples of a titration, one item each.
    /// </summary>
    internal class TitrationTask : WeighingTaskWithResults, ITitrationTask
    {
        private readonly ITitrationTaskComponentFactory _titrationTaskComponentFactory;

        /// <summary>
        /// Starts a new task of <paramref name="method"/>.
        /// </summary>
        public TitrationTask(ITitrationMethod method, ITitrationTaskComponentFactory titrationTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer,
            ILoadcell loadcell, ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService, IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler, IQualityStateService qualityStateService, IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService, IUser guiUser)
            : base(CreateTaskEntityAndInitWithBasicValues(method, guiUser), method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService,
                permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            _titrationTaskComponentFactory = titrationTaskComponentFactory.ThrowIfNull("titrationTaskComponentFactory");
        }

        /// <summary>
        /// Restores a stored task from its entity.
        /// </summary>
        internal TitrationTask(TaskEntity entity, ITitrationMethod method, ITitrationTaskComponentFactory titrationTaskComponentFactory,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory, IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler, IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService, ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer,
            ILoadcell loadcell, ILoadcellSettings loadcellSettings, ILevelingMonitor levelingMonitor, IRoutineTestService routineTestService, IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler, IQualityStateService qualityStateService, IDateTimeAccess dateTimeAccess, IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
                environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService,
                permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService)
        {
            _titrationTaskComponentFactory = titrationTaskComponentFactory.ThrowIfNull("titrationTaskComponentFactory");
        }

        protected override IInternalWeighingItem CreateItemFromEntity(ItemEntity entity)
        {
            return _titrationTaskComponentFactory.CreateTitrationItemFromEntity(entity, this);
        }

        protected override IInternalWeighingItem CreateItemFromTemplate(IWeighingItemTemplate template)
        {
            return _titrationTaskComponentFactory.CreateTitrationItemFromTemplate(this, ((ITitrationItemTemplate)template).ThrowIfNull("template"));
        }

        /// <summary>
        /// An ad hoc item is made from the method's first item template.
        /// </summary>
        protected override IInternalWeighingItem CreateNewAdHocItem()
        {
            var firstTemplate = Method.ItemTemplates.Cast<ITitrationItemTemplate>().First();
            return _titrationTaskComponentFactory.CreateTitrationItemFromTemplate(this, firstTemplate);
        }

        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            return Method.ToleranceProfile;
        }
    }
}
