/*
 * Builds the weighing task object that matches a weighing method's stored method type, either as a
 * fresh task or rebuilt around a saved TaskEntity. TaskFactory receives every shared service once
 * through its constructor and hands each task constructor the subset that task type takes. All
 * tasks therefore share the same loadcell and service instances. Per-task helpers such as
 * statistics calculators, plausibility checker factories and liquid pressure controls are created
 * anew on each call. Both creation methods switch on the method type, downcast the method and the
 * single task component factory to that type's interfaces, and throw NotSupportedException for a
 * type they do not list. Only CreateTask populates the task from its item templates and passes the
 * application's GUI user.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;

using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Keeps no per-call state: every field is readonly and set once in the constructor, so one
    /// instance can create any number of tasks. Each call to CreateTask or CreateTaskFromEntity
    /// returns a new task object that shares only the injected services with other tasks.
    /// </summary>
    internal class TaskFactory : ITaskFactory
    {
        /// <summary>
        /// Read only for its GuiUser property, and only in CreateTask; CreateTaskFromEntity hands
        /// no GUI user to the tasks it builds.
        /// </summary>
        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// Used only by the SimpleFormulation case, where it is the first constructor argument of
        /// SimpleFormulationTask in both creation methods.
        /// </summary>
        private readonly SimpleFormulation.IFormulationCalculatorFactory _formulationCalculatorFactory;
        /// <summary>
        /// One object that the creation methods cast to nine different per-type component factory
        /// interfaces, from general weighing to SQC, so it has to implement each of them. A missing
        /// interface does not show here; it surfaces as an InvalidCastException the first time a
        /// task of that type is built.
        /// </summary>
        private readonly ITaskComponentFactory _taskComponentFactory;
        /// <summary>
        /// Shared weighing-in calculator factory given to every task type except IntervalWeighing,
        /// which takes none, and Sqc, which gets its own delegate built around an
        /// SqcWeighingInCalculatorFactory.
        /// </summary>
        private readonly Factory<IWeighingInCalculator> _weighingInCalculatorFactory;
        /// <summary>
        /// Passed to every task type, IntervalWeighing included.
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;
        private readonly IAutomaticWeighingService _automaticWeighingService;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        /// <summary>
        /// Passed to every task type, IntervalWeighing included, along with the method data access
        /// layer, loadcell, loadcell settings and leveling monitor below.
        /// </summary>
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IMethodDal _methodDataAccessLayer;
        private readonly ILoadcell _loadcell;
        /// <summary>
        /// Besides being passed to each task, it is the input to every statistics calculator
        /// created here and to each SqcWeighingInCalculatorFactory.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILevelingMonitor _levelingMonitor;
        /// <summary>
        /// Passed to every task type except IntervalWeighing, as is the permission service below.
        /// </summary>
        private readonly IRoutineTestService _routineTestService;
        private readonly IPermissionService _permissionService;
        /// <summary>
        /// Not passed to any task directly; it is one of the four inputs to the
        /// WeighingTaskLiquidPressureControl built for each AutomatedDosing and Solution task,
        /// together with the pump service, standby service and dosing head data validator.
        /// </summary>
        private readonly ILiquidDosingHeadDataService _liquidDataService;
        private readonly IPumpService _pumpService;
        /// <summary>
        /// Given to every task type except IntervalWeighing, like the date/time access, worker and
        /// alibi memory service fields around it.
        /// </summary>
        private readonly IQualityStateService _qualityStateService;
        private readonly IDateTimeAccess _dateTimeAccess;
        /// <summary>
        /// Handed to every task type except IntervalWeighing; the constructor fills it from the
        /// parameter named blockableBusinessLogicWorker.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly IStandbyService _standbyService;
        /// <summary>
        /// Only the AutomatedDosing and Solution cases pass it on, in both creation methods, as
        /// they do with the system message service.
        /// </summary>
        private readonly IGoToHomeProcessFactory _moveHomeProcessFactory;
        private readonly ISystemMessageService _systemMessageService;
        /// <summary>
        /// Not passed itself: the dosing cases read its ModuleType property at the moment each task
        /// is built and pass the value returned then.
        /// </summary>
        private readonly IDosingModuleService _dosingModuleService;
        /// <summary>
        /// Given to every task type except IntervalWeighing, whose constructors take no adjustment
        /// trigger handler.
        /// </summary>
        private readonly IAdjustmentTriggerHandler _adjustmentTriggerHandler;
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;


        /// <summary>
        /// Takes every dependency any supported task type may need, so a caller creating a task
        /// supplies only the method, the item change handler and, when restoring, the saved entity.
        /// The parameter order differs from the field order, for example the adjustment trigger
        /// handler is the sixth parameter but is assigned right after the adjustment service.
        /// </summary>
        public TaskFactory(IDaVinciApplication daVinciApplication,
                           SimpleFormulation.IFormulationCalculatorFactory formulationCalculatorFactory,
                           ITaskComponentFactory taskComponentFactory,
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
                           ILiquidDosingHeadDataService liquidDataService,
                           IPumpService pumpService,
                           IQualityStateService qualityStateService,
                           IDateTimeAccess dateTimeAccess,
                           IStandbyService standbyService,
                           IWorker blockableBusinessLogicWorker,
                           IAlibiMemoryService alibiMemoryService,
                           IGoToHomeProcessFactory moveHomeProcessFactory,
                           ISystemMessageService systemMessageService,
                           IDosingModuleService dosingModuleService,
                           IDosingHeadDataValidator dosingHeadDataValidator
            )
        {
            // Each dependency goes through ParameterHelper.ThrowIfNull together with its parameter
            // name, and the field stores the value that call returns. The string has to match the
            // parameter name so that whatever the helper reports names the right argument.
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _formulationCalculatorFactory = ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
            _weighingInCalculatorFactory = ParameterHelper.ThrowIfNull(weighingInCalculatorFactory, "weighingInCalculatorFactory");
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            _adjustmentTriggerHandler = ParameterHelper.ThrowIfNull(adjustmentTriggerHandler, "adjustmentTriggerHandler");
            _automaticWeighingService = ParameterHelper.ThrowIfNull(automaticWeighingService, "automaticWeighingService");
            _environmentAwareWeighingService = ParameterHelper.ThrowIfNull(environmentAwareWeighingService, "environmentAwareWeighingService");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _methodDataAccessLayer = ParameterHelper.ThrowIfNull(methodDataAccessLayer, "methodDataAccessLayer");
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _levelingMonitor = ParameterHelper.ThrowIfNull(levelingMonitor, "levelingMonitor");
            _routineTestService = ParameterHelper.ThrowIfNull(routineTestService, "routineTestService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _liquidDataService = ParameterHelper.ThrowIfNull(liquidDataService, "liquidDataService");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _qualityStateService = ParameterHelper.ThrowIfNull(qualityStateService, "qualityStateService");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _standbyService = ParameterHelper.ThrowIfNull(standbyService, "standbyService");
            // The field name differs from the parameter name; the string passed is the parameter's
            // own name, blockableBusinessLogicWorker.
            _blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessLogicWorker, "blockableBusinessLogicWorker");
            _alibiMemoryService = ParameterHelper.ThrowIfNull(alibiMemoryService, "alibiMemoryService");
            _moveHomeProcessFactory = ParameterHelper.ThrowIfNull(moveHomeProcessFactory, "moveHomeProcessFactory");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, "dosingHeadDataValidator");
        }

        /// <summary>
        /// Builds a new task for the given method and populates it from the method's item templates
        /// before returning it. The method type stored on weighingMethod.Entity picks the concrete
        /// task class, and weighingMethod must implement that type's method interface, or the cast
        /// in that case throws InvalidCastException. itemChangeFinishedHandler is forwarded to
        /// every task except IntervalWeighing. The CA1506 suppression silences the class-coupling
        /// warning raised by a switch that touches every task type and its collaborators.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public IInternalWeighingTask CreateTask(IInternalWeighingMethod weighingMethod, IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            // The as-cast yields null instead of throwing when the method does not implement
            // ITaskStatisticsConfigurationProvider. That value, null or not, goes only to the task
            // types that keep statistics (GeneralWeighing, PieceCounting, DensityDetermination,
            // AutomatedDosing and Sqc); the others ignore it.
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider = weighingMethod as ITaskStatisticsConfigurationProvider;

            // Every case either assigns task or throws, which lets the call after the switch use
            // it without a null check.
            IInternalWeighingTask task;
            // The entity's method type is converted with an explicit cast, so a stored value that
            // matches none of the listed members, including one not defined in the enum, reaches
            // the default branch rather than failing here.
            switch ((MethodType)weighingMethod.Entity.MethodType)
            {
                case MethodType.GeneralWeighing:
                    // General weighing gets a statistics calculator built only from the loadcell
                    // settings and, as its last argument, its own new
                    // GeneralWeighingPlausibilityCheckerFactory. It is one of two task types, with
                    // Sqc, that receive a plausibility checker factory.
                    task = new GeneralWeighingTask((IGeneralWeighingMethod)weighingMethod,
                                                   StatisticsCalculator.CreateTaskStatisticsCalculator(_loadcellSettings),
                                                   taskStatisticsConfigurationProvider,
                                                   (IGeneralWeighingTaskComponentFactory)_taskComponentFactory,
                                                   _weighingInCalculatorFactory,
                                                   _adjustmentService,
                                                   _adjustmentTriggerHandler,
                                                   _automaticWeighingService,
                                                   _environmentAwareWeighingService,
                                                   _lockTransactionScopeFactory,
                                                   _methodDataAccessLayer,
                                                   _loadcell,
                                                   _loadcellSettings,
                                                   _levelingMonitor,
                                                   _routineTestService,
                                                   _permissionService,
                                                   itemChangeFinishedHandler,
                                                   _qualityStateService,
                                                   _dateTimeAccess,
                                                   _blockableBusinessWorker,
                                                   _alibiMemoryService,
                                                   _daVinciApplication.GuiUser,
                                                   new GeneralWeighingPlausibilityCheckerFactory());
                    break;

                case MethodType.IntervalWeighing:
                    // Interval weighing takes the smallest set of collaborators. It gets no
                    // statistics calculator or configuration provider, no weighing-in calculator
                    // factory and no adjustment trigger handler. It also gets none of the routine
                    // test, permission, quality state, date/time, worker or alibi memory services,
                    // nor itemChangeFinishedHandler, but it still receives the GUI user.
                    task = new IntervalWeighingTask((IIntervalWeighingMethod)weighingMethod,
                                                    (IIntervalWeighingTaskComponentFactory)_taskComponentFactory,
                                                    _adjustmentService,
                                                    _automaticWeighingService,
                                                    _environmentAwareWeighingService,
                                                    _lockTransactionScopeFactory,
                                                    _methodDataAccessLayer,
                                                    _loadcell,
                                                    _loadcellSettings,
                                                    _levelingMonitor,
                                                    _daVinciApplication.GuiUser);

                    break;

                case MethodType.PieceCounting:
                    // Piece counting uses its own statistics calculator type, created from a fresh
                    // TaskStatisticsDataFactory and the loadcell settings, so no statistics
                    // objects are shared between two tasks.
                    task = new PieceCountingTask((IPieceCountingMethod)weighingMethod,
                                                 TaskStatisticsCalculatorForPieceCounting.CreateTaskStatisticsCalculatorForPieceCounting(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                 taskStatisticsConfigurationProvider,
                                                 (IPieceCountingTaskComponentFactory)_taskComponentFactory,
                                                 _weighingInCalculatorFactory,
                                                 _adjustmentService,
                                                 _adjustmentTriggerHandler,
                                                 _automaticWeighingService,
                                                 _environmentAwareWeighingService,
                                                 _lockTransactionScopeFactory,
                                                 _methodDataAccessLayer,
                                                 _loadcell,
                                                 _loadcellSettings,
                                                 _levelingMonitor,
                                                 _routineTestService,
                                                 _permissionService,
                                                 itemChangeFinishedHandler,
                                                 _qualityStateService,
                                                 _dateTimeAccess,
                                                 _blockableBusinessWorker,
                                                 _alibiMemoryService,
                                                 _daVinciApplication.GuiUser);
                    break;

                case MethodType.SimpleFormulation:
                    // The formulation calculator factory comes first, before the method itself;
                    // formulation tasks take no statistics calculator or configuration provider.
                    task = new SimpleFormulationTask(_formulationCalculatorFactory,
                                                     (ISimpleFormulationMethod)weighingMethod,
                                                     (ISimpleFormulationTaskComponentFactory)_taskComponentFactory,
                                                     _weighingInCalculatorFactory,
                                                     _adjustmentService,
                                                     _adjustmentTriggerHandler,
                                                     _automaticWeighingService,
                                                     _environmentAwareWeighingService,
                                                     _lockTransactionScopeFactory,
                                                     _methodDataAccessLayer,
                                                     _loadcell,
                                                     _loadcellSettings,
                                                     _levelingMonitor,
                                                     _routineTestService,
                                                     _permissionService,
                                                     itemChangeFinishedHandler,
                                                     _qualityStateService, _dateTimeAccess,
                                                     _blockableBusinessWorker,
                                                     _alibiMemoryService,
                                                     _daVinciApplication.GuiUser);
                    break;

                case MethodType.Titration:
                    // Titration receives the standard set of services with the weighing-in
                    // calculator factory, but no statistics or dosing collaborators.
                    task = new TitrationTask((ITitrationMethod)weighingMethod,
                                             (ITitrationTaskComponentFactory)_taskComponentFactory,
                                             _weighingInCalculatorFactory,
                                             _adjustmentService,
                                             _adjustmentTriggerHandler,
                                             _automaticWeighingService,
                                             _environmentAwareWeighingService,
                                             _lockTransactionScopeFactory,
                                             _methodDataAccessLayer,
                                             _loadcell,
                                             _loadcellSettings,
                                             _levelingMonitor,
                                             _routineTestService,
                                             _permissionService,
                                             itemChangeFinishedHandler,
                                             _qualityStateService,
                                             _dateTimeAccess,
                                             _blockableBusinessWorker,
                                             _alibiMemoryService,
                                             _daVinciApplication.GuiUser);

                    break;

                case MethodType.DensityDetermination:
                    // Density determination gets a density-specific statistics calculator from a
                    // fresh data factory, plus the optional configuration provider.
                    task = new DensityDeterminationTask((IDensityDeterminationMethod)weighingMethod,
                                                        TaskStatisticsCalculatorForDensityDetermination.CreateTaskStatisticsCalculatorForDensityDetermination(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                        taskStatisticsConfigurationProvider,
                                                        (IDensityDeterminationTaskComponentFactory)_taskComponentFactory,
                                                        _weighingInCalculatorFactory,
                                                        _adjustmentService,
                                                        _adjustmentTriggerHandler,
                                                        _automaticWeighingService,
                                                        _environmentAwareWeighingService,
                                                        _lockTransactionScopeFactory,
                                                        _methodDataAccessLayer,
                                                        _loadcell,
                                                        _loadcellSettings,
                                                        _levelingMonitor,
                                                        _routineTestService,
                                                        _permissionService,
                                                        itemChangeFinishedHandler,
                                                        _qualityStateService,
                                                        _dateTimeAccess,
                                                        _blockableBusinessWorker,
                                                        _alibiMemoryService,
                                                        _daVinciApplication.GuiUser);

                    break;

                // The braces give this case its own scope, so the Solution case below can declare
                // a local with the same name, dosingControl.
                case MethodType.AutomatedDosing:
                    {
                        // A new liquid pressure control is created for each task from the liquid
                        // dosing head data service, pump service, standby service and dosing head
                        // data validator, so two dosing tasks never hold the same control
                        // instance.
                        WeighingTaskLiquidPressureControl dosingControl = new WeighingTaskLiquidPressureControl(_liquidDataService, _pumpService, _standbyService, _dosingHeadDataValidator);

                        // Besides the standard services and its own statistics calculator,
                        // automated dosing receives that control, the go-to-home process factory
                        // and the system message service. It also gets the value
                        // _dosingModuleService.ModuleType returns at this moment, placed after the
                        // GUI user as the last argument.
                        task = new AutomatedDosingTask((IAutomatedDosingMethod)weighingMethod,
                                                       TaskStatisticsCalculatorForAutomatedDosing.CreateTaskStatisticsCalculatorForAutomatedDosing(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                       taskStatisticsConfigurationProvider,
                                                       (IAutomatedDosingTaskComponentFactory)_taskComponentFactory,
                                                       _weighingInCalculatorFactory,
                                                       _adjustmentService,
                                                       _adjustmentTriggerHandler,
                                                       _automaticWeighingService,
                                                       _environmentAwareWeighingService,
                                                       _lockTransactionScopeFactory,
                                                       _methodDataAccessLayer,
                                                       _loadcell,
                                                       _loadcellSettings,
                                                       _levelingMonitor,
                                                       _routineTestService,
                                                       _permissionService,
                                                       dosingControl,
                                                       itemChangeFinishedHandler,
                                                       _qualityStateService,
                                                       _dateTimeAccess,
                                                       _blockableBusinessWorker,
                                                       _alibiMemoryService,
                                                       _moveHomeProcessFactory,
                                                       _systemMessageService,
                                                       _daVinciApplication.GuiUser,
                                                       _dosingModuleService.ModuleType);
                    }
                    break;

                case MethodType.Solution:
                    {
                        // Solution tasks get their own liquid pressure control built from the same
                        // four services as in the automated dosing case.
                        WeighingTaskLiquidPressureControl dosingControl = new WeighingTaskLiquidPressureControl(_liquidDataService, _pumpService, _standbyService, _dosingHeadDataValidator);

                        // Built like automated dosing, with the control, go-to-home factory,
                        // system message service and module type, but without a statistics
                        // calculator or configuration provider.
                        task = new SolutionTask((ISolutionMethod)weighingMethod,
                                                (ISolutionTaskComponentFactory)_taskComponentFactory,
                                                _weighingInCalculatorFactory,
                                                _adjustmentService,
                                                _adjustmentTriggerHandler,
                                                _automaticWeighingService,
                                                _environmentAwareWeighingService,
                                                _lockTransactionScopeFactory,
                                                _methodDataAccessLayer,
                                                _loadcell,
                                                _loadcellSettings,
                                                _levelingMonitor,
                                                _routineTestService,
                                                _permissionService,
                                                dosingControl,
                                                itemChangeFinishedHandler,
                                                _qualityStateService,
                                                _dateTimeAccess,
                                                _blockableBusinessWorker,
                                                _alibiMemoryService,
                                                _moveHomeProcessFactory,
                                                _systemMessageService,
                                                _daVinciApplication.GuiUser,
                                                _dosingModuleService.ModuleType);
                    }
                    break;

                case MethodType.Sqc:
                    {
                        // An SQC task does not use the shared weighing-in calculator factory. This
                        // SqcWeighingInCalculatorFactory, built from the loadcell settings, serves
                        // both as the task's calculator source and as input to its statistics
                        // calculator, so both create calculators through the same instance.
                        SqcWeighingInCalculatorFactory calculatorFactory = new SqcWeighingInCalculatorFactory(_loadcellSettings);
                        // The display unit and custom unit for the SQC statistics come from the
                        // first item template only. Cast is lazy and First stops after one
                        // element, so only that template is converted. A method with no templates
                        // makes First throw InvalidOperationException, and a first template of
                        // another type makes the cast throw InvalidCastException, both before the
                        // task is constructed.
                        ISqcWeighingItemTemplate template = weighingMethod.ItemTemplates.Cast<ISqcWeighingItemTemplate>().First();
                        // calculatorFactory.Create is wrapped in a Factory<IWeighingInCalculator>
                        // delegate, so each invocation goes to the one
                        // SqcWeighingInCalculatorFactory created above. Unlike the other cases,
                        // the component factory and a new SqcWeighingPlausibilityCheckerFactory
                        // come last in the argument list, after the GUI user.
                        task = new SqcWeighingTask((ISqcWeighingMethod)weighingMethod,
                                                   new Factory<IWeighingInCalculator>(calculatorFactory.Create),
                                                   StatisticsCalculatorForSqc.CreateTaskStatisticsCalculatorForSqc(calculatorFactory,
                                                                                                                   new TaskStatisticsDataFactory(),
                                                                                                                   _loadcellSettings,
                                                                                                                   template.DisplayUnit,
                                                                                                                   template.CustomUnit),
                                                   taskStatisticsConfigurationProvider,
                                                   _adjustmentService,
                                                   _adjustmentTriggerHandler,
                                                   _automaticWeighingService,
                                                   _environmentAwareWeighingService,
                                                   _lockTransactionScopeFactory,
                                                   _methodDataAccessLayer,
                                                   _loadcell,
                                                   _loadcellSettings,
                                                   _levelingMonitor,
                                                   _routineTestService,
                                                   _permissionService,
                                                   itemChangeFinishedHandler,
                                                   _qualityStateService,
                                                   _dateTimeAccess,
                                                   _blockableBusinessWorker,
                                                   _alibiMemoryService,
                                                   _daVinciApplication.GuiUser,
                                                   (ISqcWeighingTaskComponentFactory)_taskComponentFactory,
                                                   new SqcWeighingPlausibilityCheckerFactory());
                    }
                    break;

                default:
                    // Reached for any method type the switch does not list, including values not
                    // defined in MethodType; the message carries the value as stored on the
                    // entity, and nothing has been constructed yet when it throws.
                    throw new NotSupportedException("Unknown method type: " + weighingMethod.Entity.MethodType);
            }

            // Runs on the constructed task, whatever its type, before the caller gets it, so a
            // task from CreateTask is never handed out without this step. CreateTaskFromEntity
            // returns its task without this call.
            task.CreateAndAddItemFromEachTemplateAndSelectDefaultItem();

            return task;
        }

        /// <summary>
        /// Rebuilds a task of the method's type around a saved TaskEntity, passing the entity to
        /// each constructor, usually as the first argument. It uses the same switch as CreateTask
        /// and builds the same per-task helpers, but passes no GUI user to any task and does not
        /// populate items from templates. IntervalWeighing again gets no itemChangeFinishedHandler.
        /// The CA1506 suppression serves the same purpose as on CreateTask.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public IInternalWeighingTask CreateTaskFromEntity(IInternalWeighingMethod weighingMethod, TaskEntity taskEntity, IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            // As in CreateTask, this is null when the method lacks the interface, and only the
            // statistics-keeping task types receive it.
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider = weighingMethod as ITaskStatisticsConfigurationProvider;

            IInternalWeighingTask task;
            // The method's stored type, not the entity, picks the task class, so taskEntity is
            // handed to whichever class the method type selects with no check here that the two
            // agree.
            switch ((MethodType)weighingMethod.Entity.MethodType)
            {
                case MethodType.GeneralWeighing:
                    // Same arguments as the new-task case, with taskEntity first and the GUI user
                    // left out; the statistics calculator and plausibility checker factory are
                    // created new here, exactly as in CreateTask.
                    task = new GeneralWeighingTask(taskEntity,
                                                   (IGeneralWeighingMethod)weighingMethod,
                                                   StatisticsCalculator.CreateTaskStatisticsCalculator(_loadcellSettings),
                                                   taskStatisticsConfigurationProvider,
                                                   (IGeneralWeighingTaskComponentFactory)_taskComponentFactory,
                                                   _weighingInCalculatorFactory,
                                                   _adjustmentService,
                                                   _adjustmentTriggerHandler,
                                                   _automaticWeighingService,
                                                   _environmentAwareWeighingService,
                                                   _lockTransactionScopeFactory,
                                                   _methodDataAccessLayer,
                                                   _loadcell,
                                                   _loadcellSettings,
                                                   _levelingMonitor,
                                                   _routineTestService,
                                                   _permissionService,
                                                   itemChangeFinishedHandler,
                                                   _qualityStateService,
                                                   _dateTimeAccess,
                                                   _blockableBusinessWorker,
                                                   _alibiMemoryService,
                                                   new GeneralWeighingPlausibilityCheckerFactory());
                    break;

                case MethodType.IntervalWeighing:
                    // Besides the entity, interval weighing gets the same reduced set of
                    // collaborators as in CreateTask, minus the GUI user.
                    task = new IntervalWeighingTask(taskEntity,
                                                    (IIntervalWeighingMethod)weighingMethod,
                                                    (IIntervalWeighingTaskComponentFactory)_taskComponentFactory,
                                                    _adjustmentService,
                                                    _automaticWeighingService,
                                                    _environmentAwareWeighingService,
                                                    _lockTransactionScopeFactory,
                                                    _methodDataAccessLayer,
                                                    _loadcell,
                                                    _loadcellSettings,
                                                    _levelingMonitor);

                    break;

                case MethodType.PieceCounting:
                    // A fresh piece counting statistics calculator and data factory are created
                    // here too, so nothing statistical is reused from an earlier task object.
                    task = new PieceCountingTask(taskEntity,
                                                 (IPieceCountingMethod)weighingMethod,
                                                 TaskStatisticsCalculatorForPieceCounting.CreateTaskStatisticsCalculatorForPieceCounting(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                 taskStatisticsConfigurationProvider,
                                                 (IPieceCountingTaskComponentFactory)_taskComponentFactory,
                                                 _weighingInCalculatorFactory,
                                                 _adjustmentService,
                                                 _adjustmentTriggerHandler,
                                                 _automaticWeighingService,
                                                 _environmentAwareWeighingService,
                                                 _lockTransactionScopeFactory,
                                                 _methodDataAccessLayer,
                                                 _loadcell,
                                                 _loadcellSettings,
                                                 _levelingMonitor,
                                                 _routineTestService,
                                                 _permissionService,
                                                 itemChangeFinishedHandler,
                                                 _qualityStateService,
                                                 _dateTimeAccess,
                                                 _blockableBusinessWorker,
                                                 _alibiMemoryService);
                    break;

                case MethodType.SimpleFormulation:
                    // Here taskEntity is the second argument, after the formulation calculator
                    // factory, unlike the other cases where it leads.
                    task = new SimpleFormulationTask(_formulationCalculatorFactory,
                                                     taskEntity,
                                                     (ISimpleFormulationMethod)weighingMethod,
                                                     (ISimpleFormulationTaskComponentFactory)_taskComponentFactory,
                                                     _weighingInCalculatorFactory,
                                                     _adjustmentService,
                                                     _adjustmentTriggerHandler,
                                                     _automaticWeighingService,
                                                     _environmentAwareWeighingService,
                                                     _lockTransactionScopeFactory,
                                                     _methodDataAccessLayer,
                                                     _loadcell,
                                                     _loadcellSettings,
                                                     _levelingMonitor,
                                                     _routineTestService,
                                                     _permissionService,
                                                     itemChangeFinishedHandler,
                                                     _qualityStateService, _dateTimeAccess,
                                                     _blockableBusinessWorker,
                                                     _alibiMemoryService);
                    break;

                case MethodType.Titration:
                    // Same arguments as in CreateTask with taskEntity in front and no GUI user.
                    task = new TitrationTask(taskEntity,
                                             (ITitrationMethod)weighingMethod,
                                             (ITitrationTaskComponentFactory)_taskComponentFactory,
                                             _weighingInCalculatorFactory,
                                             _adjustmentService,
                                             _adjustmentTriggerHandler,
                                             _automaticWeighingService,
                                             _environmentAwareWeighingService,
                                             _lockTransactionScopeFactory,
                                             _methodDataAccessLayer,
                                             _loadcell,
                                             _loadcellSettings,
                                             _levelingMonitor,
                                             _routineTestService,
                                             _permissionService,
                                             itemChangeFinishedHandler,
                                             _qualityStateService,
                                             _dateTimeAccess,
                                             _blockableBusinessWorker,
                                             _alibiMemoryService);

                    break;

                case MethodType.DensityDetermination:
                    // Same as the new density task apart from the leading entity and the missing
                    // GUI user; the density statistics calculator is again built new.
                    task = new DensityDeterminationTask(taskEntity,
                                                        (IDensityDeterminationMethod)weighingMethod,
                                                        TaskStatisticsCalculatorForDensityDetermination.CreateTaskStatisticsCalculatorForDensityDetermination(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                        taskStatisticsConfigurationProvider,
                                                        (IDensityDeterminationTaskComponentFactory)_taskComponentFactory,
                                                        _weighingInCalculatorFactory,
                                                        _adjustmentService,
                                                        _adjustmentTriggerHandler,
                                                        _automaticWeighingService,
                                                        _environmentAwareWeighingService,
                                                        _lockTransactionScopeFactory,
                                                        _methodDataAccessLayer,
                                                        _loadcell,
                                                        _loadcellSettings,
                                                        _levelingMonitor,
                                                        _routineTestService,
                                                        _permissionService,
                                                        itemChangeFinishedHandler,
                                                        _qualityStateService,
                                                        _dateTimeAccess,
                                                        _blockableBusinessWorker,
                                                        _alibiMemoryService);

                    break;

                case MethodType.AutomatedDosing:
                    {
                        // Each restored dosing task again gets a new liquid pressure control of
                        // its own.
                        WeighingTaskLiquidPressureControl dosingControl = new WeighingTaskLiquidPressureControl(_liquidDataService, _pumpService, _standbyService, _dosingHeadDataValidator);

                        // The argument order differs from the new-task constructor: the statistics
                        // calculator, configuration provider and component factory come before the
                        // method. weighingMethod is passed as IInternalWeighingMethod without a
                        // cast to IAutomatedDosingMethod, so no method cast happens in this case.
                        // The module type is the last argument because no GUI user follows it.
                        task = new AutomatedDosingTask(taskEntity,
                                                       TaskStatisticsCalculatorForAutomatedDosing.CreateTaskStatisticsCalculatorForAutomatedDosing(new TaskStatisticsDataFactory(), _loadcellSettings),
                                                       taskStatisticsConfigurationProvider,
                                                       (IAutomatedDosingTaskComponentFactory)_taskComponentFactory,
                                                       weighingMethod,
                                                       _weighingInCalculatorFactory,
                                                       _adjustmentService,
                                                       _adjustmentTriggerHandler,
                                                       _automaticWeighingService,
                                                       _environmentAwareWeighingService,
                                                       _lockTransactionScopeFactory,
                                                       _methodDataAccessLayer,
                                                       _loadcell,
                                                       _loadcellSettings,
                                                       _levelingMonitor,
                                                       _routineTestService,
                                                       _permissionService,
                                                       dosingControl,
                                                       itemChangeFinishedHandler,
                                                       _qualityStateService,
                                                       _dateTimeAccess,
                                                       _blockableBusinessWorker,
                                                       _alibiMemoryService,
                                                       _moveHomeProcessFactory,
                                                       _systemMessageService,
                                                       _dosingModuleService.ModuleType);
                    }
                    break;

                case MethodType.Solution:
                    {
                        // Restored solution tasks get a fresh liquid pressure control built from
                        // the same four services.
                        WeighingTaskLiquidPressureControl dosingControl = new WeighingTaskLiquidPressureControl(_liquidDataService, _pumpService, _standbyService, _dosingHeadDataValidator);

                        // Same collaborators as a new solution task, with taskEntity first and no
                        // GUI user.
                        task = new SolutionTask(taskEntity,
                                                (ISolutionMethod)weighingMethod,
                                                (ISolutionTaskComponentFactory)_taskComponentFactory,
                                                _weighingInCalculatorFactory,
                                                _adjustmentService,
                                                _adjustmentTriggerHandler,
                                                _automaticWeighingService,
                                                _environmentAwareWeighingService,
                                                _lockTransactionScopeFactory,
                                                _methodDataAccessLayer,
                                                _loadcell,
                                                _loadcellSettings,
                                                _levelingMonitor,
                                                _routineTestService,
                                                _permissionService,
                                                dosingControl,
                                                itemChangeFinishedHandler,
                                                _qualityStateService,
                                                _dateTimeAccess,
                                                _blockableBusinessWorker,
                                                _alibiMemoryService,
                                                _moveHomeProcessFactory,
                                                _systemMessageService,
                                                _dosingModuleService.ModuleType);
                    }
                    break;

                case MethodType.Sqc:
                    {
                        // As for a new SQC task, one SqcWeighingInCalculatorFactory feeds both the
                        // weighing-in delegate and the statistics calculator.
                        SqcWeighingInCalculatorFactory calculatorFactory = new SqcWeighingInCalculatorFactory(_loadcellSettings);
                        // The units again come from the method's first item template rather than
                        // from the saved entity, and the same empty-template and cast exceptions
                        // apply.
                        ISqcWeighingItemTemplate template = weighingMethod.ItemTemplates.Cast<ISqcWeighingItemTemplate>().First();
                        // Here the component factory and plausibility checker factory directly
                        // follow the alibi memory service, since there is no GUI user argument.
                        task = new SqcWeighingTask(taskEntity,
                                                   (ISqcWeighingMethod)weighingMethod,
                                                   new Factory<IWeighingInCalculator>(calculatorFactory.Create),
                                                   StatisticsCalculatorForSqc.CreateTaskStatisticsCalculatorForSqc(calculatorFactory, new TaskStatisticsDataFactory(), _loadcellSettings, template.DisplayUnit, template.CustomUnit),
                                                   taskStatisticsConfigurationProvider,
                                                   _adjustmentService,
                                                   _adjustmentTriggerHandler,
                                                   _automaticWeighingService,
                                                   _environmentAwareWeighingService,
                                                   _lockTransactionScopeFactory,
                                                   _methodDataAccessLayer,
                                                   _loadcell,
                                                   _loadcellSettings,
                                                   _levelingMonitor,
                                                   _routineTestService,
                                                   _permissionService,
                                                   itemChangeFinishedHandler,
                                                   _qualityStateService,
                                                   _dateTimeAccess,
                                                   _blockableBusinessWorker,
                                                   _alibiMemoryService,
                                                   (ISqcWeighingTaskComponentFactory)_taskComponentFactory,
                                                   new SqcWeighingPlausibilityCheckerFactory());
                    }
                    break;

                default:
                    // Same fallback as in CreateTask: an unlisted method type ends the call with
                    // NotSupportedException before any task exists.
                    throw new NotSupportedException("Unknown method type: " + weighingMethod.Entity.MethodType);
            }
            // The restored task is returned as constructed, without the template population that
            // CreateTask performs.
            return task;
        }
    }
}
