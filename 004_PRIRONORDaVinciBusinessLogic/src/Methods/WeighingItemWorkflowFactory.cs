/*
 * Chooses and builds the per-item workflow that a weighing task needs, based on the task's method
 * type. The public method checks that there is a task with a current item and switches on the
 * method type. General weighing, simple formulation, piece counting, interval weighing and SQC get
 * no workflow. Automated dosing and solution get a fresh dosing-head data provider and dosing step
 * executor built from the injected services on each call. Titration picks a strategy from its RFID
 * mode, and density determination uses its determination type. Any workflow that is built is
 * seeded with the task's current item before it is returned, and null means no item workflow
 * applies.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    internal class WeighingItemWorkflowFactory : IWeighingItemWorkflowFactory
    {
        /// <summary>
        /// Collaborators injected once and shared by every workflow this factory creates; the
        /// dosing-related services are wrapped in new provider and executor objects for each
        /// created workflow.
        /// </summary>
        private readonly IWorker _worker;
        private readonly ITitrationRfidControllerFactory _titrationRfidControllerFactory;
        private readonly IDosingProcessFactory _dosingProcessFactory;
        private readonly ILiquidDosingHeadDataService _liquidDataService;
        private readonly IPowderDosingHeadDataService _powderDataService;
        private readonly IPumpService _pumpService;
        private readonly ISystemMessageService _systemMessageService;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly IConcentrationCalculator _concentrationCalculator;
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;
        private readonly IDateTimeService _dateTimeService;

        public WeighingItemWorkflowFactory(
            IWorker worker,
            ITitrationRfidControllerFactory titrationRfidControllerFactory,
            IPowderDosingHeadDataService powderDataService,
            ILiquidDosingHeadDataService liquidDataService,
            IDosingProcessFactory dosingProcessFactory,
            IPumpService pumpService,
            ISystemMessageService systemMessageService,
            ISampleChangerService sampleChangerService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            IConcentrationCalculator concentrationCalculator,
            IDosingHeadDataValidator dosingHeadDataValidator,
            IDateTimeService dateTimeService)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _titrationRfidControllerFactory = ParameterHelper.ThrowIfNull(titrationRfidControllerFactory, "titrationRfidControllerFactory");
            _liquidDataService = ParameterHelper.ThrowIfNull(liquidDataService, "liquidDataService");
            _powderDataService = ParameterHelper.ThrowIfNull(powderDataService, "powderDataService");
            _dosingProcessFactory = ParameterHelper.ThrowIfNull(dosingProcessFactory, "dosingProcessFactory");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _environmentAwareWeighingService = ParameterHelper.ThrowIfNull(environmentAwareWeighingService, "environmentAwareWeighingService");
            _concentrationCalculator = ParameterHelper.ThrowIfNull(concentrationCalculator, "concentrationCalculator");
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, "dosingHeadDataValidator");
            _dateTimeService = ParameterHelper.ThrowIfNull(dateTimeService, "dateTimeService");
        }

        /// <summary>
        /// Returns null when there is no task or current item, when the method type needs no
        /// workflow, when a sample changer is available for automated dosing or solution, or when
        /// titration RFID is off. An unlisted method type throws InvalidOperationException.
        /// isFirstTaskAfterStartup is passed on only to the solution workflow.
        /// </summary>
        public IInternalWeighingItemWorkflow CreateNewWeighingItemWorkflowIfRequired(IWeighingTask task,
            IItemChangeFinishedHandler itemChangeFinishedHandler, bool isFirstTaskAfterStartup)
        {
            // This guard comes before any use of task.Method, and it ensures the item later passed
            // to UpdateCurrentItem is not null.
            if (task == null || task.CurrentItem == null)
            {
                return null;
            }

            IInternalWeighingItemWorkflow result;
            var methodType = task.Method.MethodType;
            switch (methodType)
            {
                // These types fall through to a null result, so the UpdateCurrentItem step below
                // is skipped.
                case MethodType.GeneralWeighing:
                case MethodType.SimpleFormulation:
                case MethodType.PieceCounting:
                case MethodType.IntervalWeighing:
                case MethodType.Sqc:
                    result = null;
                    break;
                case MethodType.AutomatedDosing:
                    // With a sample changer available this returns at once, so no dosing objects
                    // are built and the current-item step is skipped.
                    if (_sampleChangerService.IsSampleChangerAvailable)
                    {
                        return null;
                    }

                    // The cast throws InvalidCastException if a task with this method type does
                    // not implement IAutomatedDosingTask.
                    result = CreateAutomatedDosingWeighingItemWorkflowIfRequired((IAutomatedDosingTask)task, _dosingHeadDataValidator, _dateTimeService,
                        itemChangeFinishedHandler);
                    break;
                case MethodType.Solution:
                    if (_sampleChangerService.IsSampleChangerAvailable)
                    {
                        return null;
                    }

                    result = CreateSolutionWeighingItemWorkflowIfRequired((ISolutionTask)task, _dosingHeadDataValidator, _dateTimeService,
                        itemChangeFinishedHandler, isFirstTaskAfterStartup);
                    break;
                case MethodType.Titration:
                    // This can be null when the titration method has RFID switched off.
                    result = CreateTitrationWeighingItemWorkflow(task);
                    break;
                case MethodType.DensityDetermination:
                    result = CreateDensityDeterminationWeighingItemWorkflow(task);
                    break;
                default:
                    // Any new MethodType value must get a case here, or every task of that type
                    // throws as soon as a workflow is requested.
                    throw new InvalidOperationException("Unknown method type: " + methodType);
            }

            // Seeds the new workflow with the item the task is on right now, so both start from
            // the same item.
            if (result != null)
            {
                result.UpdateCurrentItem(task.CurrentItem);
            }

            return result;
        }

        /// <summary>
        /// Always builds a workflow, and a new provider and executor are made per call, so no two
        /// workflows share them.
        /// </summary>
        private IInternalWeighingItemWorkflow CreateAutomatedDosingWeighingItemWorkflowIfRequired(IAutomatedDosingTask task,
            IDosingHeadDataValidator dosingHeadDataValidator, IDateTimeService dateTimeService, IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            var dosingHeadDataProvider = new DosingHeadDataProvider(_powderDataService, _liquidDataService);
            var dosingStepExecutor = new DosingStepExecutor(_worker, dosingHeadDataProvider, _dosingProcessFactory, _pumpService);
            // The same executor instance fills both executor parameters of the workflow.
            var result = new AutomatedDosingWeighingItemWorkflow(task, dosingStepExecutor, dosingStepExecutor, dosingHeadDataValidator,
                _systemMessageService, dateTimeService, itemChangeFinishedHandler);

            return result;
        }

        /// <summary>
        /// Wired like the automated dosing workflow, plus the worker, the environment-aware
        /// weighing service, the concentration calculator and the startup flag.
        /// </summary>
        private IInternalWeighingItemWorkflow CreateSolutionWeighingItemWorkflowIfRequired(ISolutionTask task, IDosingHeadDataValidator dosingHeadDataValidator, IDateTimeService dateTimeService, IItemChangeFinishedHandler itemChangeFinishedHandler, bool isFirstTaskAfterStartup)
        {
            var dosingHeadDataProvider = new DosingHeadDataProvider(_powderDataService, _liquidDataService);
            var dosingStepExecutor = new DosingStepExecutor(_worker, dosingHeadDataProvider, _dosingProcessFactory, _pumpService);
            var result = new SolutionWeighingItemWorkflow(task, _worker, dosingStepExecutor, dosingStepExecutor, dosingHeadDataValidator,
                _environmentAwareWeighingService, _systemMessageService, _concentrationCalculator, dateTimeService, itemChangeFinishedHandler, isFirstTaskAfterStartup);

            return result;
        }

        private IInternalWeighingItemWorkflow CreateTitrationWeighingItemWorkflow(IWeighingTask task)
        {
            // The cast assumes every titration task's method implements ITitrationMethod;
            // otherwise InvalidCastException is thrown.
            var titrationMethod = (ITitrationMethod)task.Method;
            var titrationRfidMode = titrationMethod.RfidMode;
            bool doInitialRead;
            switch (titrationRfidMode)
            {
                // RFID off means no item workflow, so the caller receives null and no current item
                // is set.
                case TitrationRfidMode.Off:
                    return null;
                case TitrationRfidMode.OnlyWrite:
                    doInitialRead = false;
                    break;
                case TitrationRfidMode.ReadAndWrite:
                    doInitialRead = true;
                    break;
                default:
                    throw new InvalidOperationException("Unknown RFID mode: " + titrationRfidMode);
            }

            // The task itself must implement IWeighingResultAdder, because the workflow adds its
            // results through it; otherwise the cast throws.
            var resultAdder = (IWeighingResultAdder)task;

            TitrationWeighingItemWorkflowStrategy strategy;
            // OnlyWrite leads here without an initial read, and ReadAndWrite uses the strategy
            // with an initial read.
            if (!doInitialRead)
            {
                strategy = new TitrationWeighingItemWorkflowStrategyWithoutInitialRead();
            }
            else
            {
                strategy = new TitrationWeighingItemWorkflowStrategyWithInitialRead();
            }

            var result = new TitrationWeighingItemWorkflow(_worker, _titrationRfidControllerFactory, resultAdder, strategy);

            return result;
        }

        private IInternalWeighingItemWorkflow CreateDensityDeterminationWeighingItemWorkflow(IWeighingTask task)
        {
            var densityDeterminationMethod = (IDensityDeterminationMethod)task.Method;
            var determinationType = densityDeterminationMethod.DeterminationType;
            var resultAdder = (IWeighingResultAdder)task;
            // Resolved through the default service locator at the time of the call, so the service
            // must already be registered there whenever a density determination workflow is
            // created.
            var environmentAwareWeighingService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<IEnvironmentAwareWeighingService>();
            return new DensityDeterminationWeighingItemWorkflow(determinationType, _worker, environmentAwareWeighingService,
                resultAdder);
        }
    }
}
