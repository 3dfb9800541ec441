/*
 * Builds the sample-changer workflow that matches a weighing task's method type, or returns null
 * when no workflow applies. The constructor null-checks and stores every service.
 * CreateNewSampleChangerWorkflowIfRequired first creates a new substance processor and dosing-head
 * data provider for automated dosing and solution tasks, then passes them with the stored services
 * to the matching workflow constructor. Those two fields are state shared between the two switches
 * and the private create methods. The create methods therefore read valid instances only after the
 * first switch has filled the fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class SampleChangerWorkflowFactory : ISampleChangerWorkflowFactory
	{
		private readonly ISampleChangerService _sampleChangerService;
		private readonly IDosingProcessFactory _dosingProcessFactory;
		private readonly IGoToHomeProcessFactory _gotoHomeProcessFactory;
		private readonly IModulesDosingSettings _moduleDosingSettings;

		private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
		private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
		private readonly IPumpService _pumpService;
		private readonly ISystemMessageService _systemMessageService;

		private readonly IAdjustmentLauncher _adjustmentLauncher;
		private readonly IAdjustmentTriggerHandler _adjustmentTriggerHandler;

		private readonly IOperationController _operationController;
		private readonly IDosingLiftService _dosingLiftService;
		private readonly IConcentrationCalculator _concentrationCalculator;

		/// <summary>
		/// These are not readonly because each automated dosing or solution call replaces them. A
		/// workflow created earlier keeps the instances it received in its constructor.
		/// </summary>
		private SampleChangerSubstanceProcessor _substanceProcessor;
		private DosingHeadDataProvider _dosingHeadDataProvider;

		private readonly IDateTimeService _dateTimeService;

		/// <summary>
		/// A null argument throws here through ThrowIfNull, so later methods use the fields without
		/// checking them.
		/// </summary>
		public SampleChangerWorkflowFactory(ISampleChangerService sampleChangerService, IDosingProcessFactory dosingProcessFactory, IGoToHomeProcessFactory gotoHomeProcessFactory, IModulesDosingSettings moduleDosingSettings, ILiquidDosingHeadDataService liquidDosingHeadDataService, IPowderDosingHeadDataService powderDosingHeadDataService, IPumpService pumpService, ISystemMessageService systemMessageService, IAdjustmentLauncher adjustmentLauncher, IAdjustmentTriggerHandler adjustmentTriggerHandler, IOperationController operationController, IDosingLiftService dosingLiftService, IConcentrationCalculator concentrationCalculator, IDateTimeService dateTimeService)
		{
			_sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
			_dosingProcessFactory = dosingProcessFactory.ThrowIfNull("dosingProcessFactory");
			_gotoHomeProcessFactory = gotoHomeProcessFactory.ThrowIfNull("gotoHomeProcessFactory");
			_moduleDosingSettings = moduleDosingSettings.ThrowIfNull("moduleDosingSettings");

			_liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
			_powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
			_pumpService = pumpService.ThrowIfNull("pumpService");
			_systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");

			_adjustmentLauncher = adjustmentLauncher.ThrowIfNull("adjustmentLauncher");
			_adjustmentTriggerHandler = adjustmentTriggerHandler.ThrowIfNull("adjustmentTriggerHandler");
			_operationController = operationController.ThrowIfNull("operationController");
			_dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
			_concentrationCalculator = concentrationCalculator.ThrowIfNull("concentrationCalculator");
			_dateTimeService = dateTimeService.ThrowIfNull("dateTimeService");
		}

		public ISampleChangerWorkflow CreateNewSampleChangerWorkflowIfRequired(IWeighingTask task, IItemChangeFinishedHandler itemChangeFinishedHandler)
		{
			// Null means no sample-changer workflow: the changer is unavailable, there is no task,
			// or the task has no current item.
			if (!_sampleChangerService.IsSampleChangerAvailable || task == null || task.CurrentItem == null)
			{
				return null;
			}

			ISampleChangerWorkflow result;
			// Only automated dosing and solution need a processor and a data provider, and
			// withMeasurement is true only for solution. Other method types leave both fields
			// unchanged.
			switch (task.Method.MethodType)
			{
				case MethodType.AutomatedDosing:
				case MethodType.Solution:
					var withMeasurement = task.Method.MethodType == MethodType.Solution;
					_substanceProcessor = new SampleChangerSubstanceProcessor(
						_sampleChangerService,
						_dosingProcessFactory,
						_gotoHomeProcessFactory,
						_adjustmentLauncher,
						_adjustmentTriggerHandler,
						withMeasurement);
					_dosingHeadDataProvider = new DosingHeadDataProvider(
						_powderDosingHeadDataService,
						_liquidDosingHeadDataService);
					break;
			}
			
			// The listed method types get no workflow. Any type not listed throws, so each new
			// MethodType needs a case here.
			switch (task.Method.MethodType)
			{
				case MethodType.GeneralWeighing:
				case MethodType.SimpleFormulation:
				case MethodType.PieceCounting:
				case MethodType.IntervalWeighing:
				case MethodType.Titration:
				case MethodType.DensityDetermination:
				case MethodType.Sqc:
					result = null;
					break;

				case MethodType.AutomatedDosing:
					// The cast requires an automated dosing task to implement
					// IAutomatedDosingTask; otherwise it throws InvalidCastException.
					result = CreateAutomatedDosingWorkflow((IAutomatedDosingTask)task, _dateTimeService, itemChangeFinishedHandler);
					break;

				case MethodType.Solution:
					result = CreateSolutionWorkflow((ISolutionTask)task, _dateTimeService, itemChangeFinishedHandler);
					break;

				default:
					throw new InvalidOperationException("Unknown method type: " + task.Method.MethodType);
			}

			return result;
		}

		/// <summary>
		/// Uses the processor and provider built in the first switch of the calling method.
		/// </summary>
		private ISampleChangerWorkflow CreateAutomatedDosingWorkflow(IAutomatedDosingTask automatedDosingTask, IDateTimeService dateTimeService, IItemChangeFinishedHandler itemChangeFinishedHandler)
		{
			var workflow = new AutomatedDosingWorkflow(automatedDosingTask, _substanceProcessor, _dosingHeadDataProvider, _sampleChangerService, _moduleDosingSettings, _pumpService, _systemMessageService, _operationController, _dosingLiftService, dateTimeService, itemChangeFinishedHandler);


			return workflow;
		}

		/// <summary>
		/// Unlike the automated dosing variant, this one also receives the concentration
		/// calculator.
		/// </summary>
		private ISampleChangerWorkflow CreateSolutionWorkflow(ISolutionTask task, IDateTimeService dateTimeService, IItemChangeFinishedHandler itemChangeFinishedHandler)
		{
			var workflow = new SolutionWorkflow(task, _substanceProcessor, _dosingHeadDataProvider, _sampleChangerService, _moduleDosingSettings, _pumpService, _systemMessageService, _operationController, _dosingLiftService, _concentrationCalculator, dateTimeService, itemChangeFinishedHandler);
			return workflow;
		}
	}
}
