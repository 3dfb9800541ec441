/*
 * Drives the screen for one routine test step. On navigation entry it resolves its services from
 * the service locator, creates or reuses the weighing and tolerance indicator child view models,
 * and subscribes to change notifications from the routine test service, the executing test and the
 * executing step. Those notifications are moved onto the dispatcher thread and run under
 * ServiceLock, where they refresh the tracked test and step, recompute IsStepExecutable and call
 * the abstract hooks that derived classes implement. Leaving the context deactivates the children
 * and drops every subscription, and Dispose also disposes the children.
 */
using System;
using System.Linq;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public abstract partial class RoutineTestStepViewModelBase<T> : NavigatableViewModel where T : BaseRoutineTestStep
	{
		IGuiWeightStream _weightStream;
		string _instruction;
		string _instructionComment;
		IRoutineTestService _routineTestService;
		ILoadcellSettings _loadcellSettings;
		IWorker _guiWorker;
		IDaVinciWeighingService _weighingService;
		IRoutineTestGuiService _routineTestGuiService;
		IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		IOperationController _operationController;
		IDaVinciApplication _application;
		BaseRoutineTest _executingRoutineTest;
		T _executingRoutineTestStep;
		bool _isStepExecutable;
		bool _isCompleteButtonVisible;
		bool _testStepHasTareContainer;
		bool _isFirstTareStep;
		bool _isAutomatedRoutineTestWithDosing;
		bool _isCancelButtonVisible;

		/// <summary>
		/// Created once in the constructor, but their handlers use services that are only resolved
		/// in OnEnterContext.
		/// </summary>
		public ICommand ExecuteStepCommand { get; private set; }
		public ICommand CompleteTestCommand { get; private set; }

		public ICommand CancelCommand { get; private set; }

		public bool IsStepExecutable
		{
			get
			{
				return _isStepExecutable;
			}
			private set
			{
				if (_isStepExecutable != value)
				{
					_isStepExecutable = value;
					OnPropertyChanged("IsStepExecutable");
				}
			}
		}

		public bool IsConfirmButtonVisible
		{
			// Read straight from the terminal type settings on each get and never raised through
			// OnPropertyChanged.
			get { return TypeDataSettings.IsXsrTerminal; }
		}

		public string Instruction
		{
			get
			{
				return _instruction;
			}
			protected set
			{
				if (_instruction != value)
				{
					_instruction = value;
					OnPropertyChanged("Instruction");
				}
			}
		}

		public string InstructionComment
		{
			get
			{
				return _instructionComment;
			}
			protected set
			{
				if (_instructionComment != value)
				{
					_instructionComment = value;
					OnPropertyChanged("InstructionComment");
				}
			}
		}

		public bool TestStepHasTareContainer
		{
			get
			{
				return _testStepHasTareContainer;
			}
			set
			{
				if (_testStepHasTareContainer != value)
				{
					_testStepHasTareContainer = value;
					OnPropertyChanged("TestStepHasTareContainer");
				}
			}
		}

		public string TestStepTitle
		{
			get
			{
				// The index counts only the WeightTestStep entries, so steps of other types are
				// skipped. For example, with steps [X, W1, W2] where X is not a WeightTestStep and
				// W2 is executing, the index passed to the GUI service is 1. The title is
				// announced once per entry in OnEnterContext.
				using (new LockScope(ServiceLock.Instance))
				{
					var weigthTestSteps = _executingRoutineTest.TestSteps.OfType<WeightTestStep>();
					var testStepIndex = weigthTestSteps.IndexOf(step => step == _executingRoutineTestStep);
					var testStepTitle = _routineTestGuiService.GetRoutineTestStepName(_executingRoutineTest, testStepIndex);
					return testStepTitle;
				}
			}
		}

		public bool IsAutomatedRoutineTestWithDosing
		{
			get
			{
				return _isAutomatedRoutineTestWithDosing;
			}
			private set
			{
				if (_isAutomatedRoutineTestWithDosing != value)
				{
					_isAutomatedRoutineTestWithDosing = value;
					OnPropertyChanged("IsAutomatedRoutineTestWithDosing");
				}
			}
		}
		public bool IsCancelButtonVisible
		{
			get { return _isCancelButtonVisible; }
		}

		public WeighingViewModel WeighingViewModel { get; private set; }
		public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; private set; }

		protected IRoutineTestGuiService RoutineTestGuiService
		{
			get
			{
				return _routineTestGuiService;
			}
		}

		protected Dispatcher Dispatcher { get; private set; }
		protected BaseRoutineTest ExecutingRoutineTest
		{
			get
			{
				return _executingRoutineTest;
			}
		}
		protected T ExecutingRoutineTestStep
		{
			get
			{
				return _executingRoutineTestStep;
			}
		}

		protected abstract void OnExecutingTestChanged();
		protected abstract void OnExecutingStepChanged(T executingStep);
		protected abstract void OnAutoStepActiveChanged(bool? isAutoStepActive);
		protected abstract void OnExecutingStepPropertyChanged();

		/// <summary>
		/// Detaches the handler from the previous test before replacing it, so a test that is no
		/// longer executing cannot keep posting updates into this view model. It then calls the
		/// hook and refreshes the step for the new test, or for null when no service or test is
		/// available.
		/// </summary>
		void UpdateExecutingTest()
		{
			if (_executingRoutineTest != null)
			{
				_executingRoutineTest.PropertyChanged -= ExecutingRoutineTestOnPropertyChanged;
			}

			_executingRoutineTest = _routineTestService != null ? _routineTestService.ExecutingTest : null;

			if (_executingRoutineTest != null)
			{
				_executingRoutineTest.PropertyChanged += ExecutingRoutineTestOnPropertyChanged;
			}
			OnExecutingTestChanged();
			UpdateExecutingStep();
		}

		/// <summary>
		/// A step is executable only when a step exists, the step reports itself executable, and
		/// its test exists and is not processing. A null at either level gives false.
		/// </summary>
		void UpdateIsStepExecutable()
		{
			IsStepExecutable = _executingRoutineTestStep != null
				&& _executingRoutineTestStep.IsExecutable
				&& _executingRoutineTest != null
				&& !_executingRoutineTest.IsProcessing;
		}

		public bool IsCompleteButtonVisible
		{
			get
			{
				return _isCompleteButtonVisible;
			}
			set
			{
				if (_isCompleteButtonVisible == value)
				{
					return;
				}
				_isCompleteButtonVisible = value;
				OnPropertyChanged("IsCompleteButtonVisible");
			}
		}

		public bool IsFirstTareStep
		{
			get
			{
				return _isFirstTareStep;
			}
			set
			{
				if (_isFirstTareStep == value)
				{
					return;
				}
				_isFirstTareStep = value;
				OnPropertyChanged("IsFirstTareStep");
			}
		}

		/// <summary>
		/// Registers the bindable properties under string names. Each name must match the name that
		/// is raised through OnPropertyChanged, or the bound view will not refresh.
		/// </summary>
		protected static void MapProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor)
			where TDescribed : RoutineTestStepViewModelBase<T>
		{
			typeDescriptor
				.MapProperty("Instruction", (TDescribed model) => model.Instruction);
			typeDescriptor
				.MapProperty("InstructionComment", (TDescribed model) => model.InstructionComment);
			typeDescriptor
				.MapProperty("WeighingViewModel", (TDescribed model) => model.WeighingViewModel);
			typeDescriptor
				.MapProperty("ToleranceProfileIndicatorViewModel", (TDescribed model) => model.ToleranceProfileIndicatorViewModel);
			typeDescriptor
				.MapProperty("ExecuteStepCommand", (TDescribed model) => model.ExecuteStepCommand);
			typeDescriptor
				.MapProperty("CompleteTestCommand", (TDescribed model) => model.CompleteTestCommand);
			typeDescriptor
				.MapProperty("CancelCommand", (TDescribed model) => model.CancelCommand);
			typeDescriptor
				.MapProperty("IsAutomatedRoutineTestWithDosing", (TDescribed model) => model.IsAutomatedRoutineTestWithDosing);
			typeDescriptor
				.MapProperty("IsCancelButtonVisible", (TDescribed model) => model.IsCancelButtonVisible);
		}

		protected RoutineTestStepViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
			: base(typeDescriptor, context, navigationRoot)
		{
			ExecuteStepCommand = new RelayCommand(HandleExecuteStepCommand);
			CompleteTestCommand = new RelayCommand(HandleCompleteTestCommand);
			CancelCommand = new RelayCommand(HandleCancelCommand);
		}

		/// <summary>
		/// When called off the dispatcher thread it re-posts itself with the same arguments and
		/// returns, so the update always runs on the GUI thread. A null or empty property name
		/// means "all properties changed" and is treated like ExecutingTest.
		/// </summary>
		void RoutineTestServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (Dispatcher.CheckAccess())
			{
				if (args.PropertyName == "ExecutingTest" || string.IsNullOrEmpty(args.PropertyName))
				{
					ServiceLock.Instance.DoSafe(UpdateExecutingTest);
				}
			}
			else
			{
				Dispatcher.BeginInvoke(() => RoutineTestServiceOnPropertyChanged(sender, args));
			}
		}

		void ExecutingRoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Each relevant property posts its own dispatcher work item, so an empty name queues
			// all three updates.
			if (args.PropertyName == "IsAutoStepActive" || string.IsNullOrEmpty(args.PropertyName))
			{
				// Must be run in gui thread
				Dispatcher.BeginInvoke(() =>
				{
					ServiceLock.Instance.DoSafe(() =>
						{
							// Checked again inside the posted work because the test may have been
							// replaced or released between posting and running.
							if (_executingRoutineTest != null)
							{
								OnAutoStepActiveChanged(_executingRoutineTest.IsAutoStepActive);
							}
						});
				});
			}

			if (args.PropertyName == "ExecutingStep" || string.IsNullOrEmpty(args.PropertyName))
			{
				// Must be run in gui thread
				Dispatcher.BeginInvoke(() => ServiceLock.Instance.DoSafe(UpdateExecutingStep));
			}

			if (args.PropertyName == "IsProcessing" || string.IsNullOrEmpty(args.PropertyName))
			{
				// Must be run in gui thread
				Dispatcher.BeginInvoke(() => ServiceLock.Instance.DoSafe(UpdateIsStepExecutable));
			}
		}

		/// <summary>
		/// Uses the same self re-posting pattern as the service handler. The lock covers both the
		/// derived hook and the executability recompute, so they see the same step state.
		/// </summary>
		void ExecutingRoutineTestStepOnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Must be run in gui thread
			if (Dispatcher.CheckAccess())
			{
				using (new LockScope(ServiceLock.Instance))
				{
					OnExecutingStepPropertyChanged();

					UpdateIsStepExecutable();
				}
			}
			else
			{
				Dispatcher.BeginInvoke(() => ExecutingRoutineTestStepOnPropertyChanged(sender, args));
			}
		}

		/// <summary>
		/// Unsubscribes from all three notification sources and clears them. Because
		/// _routineTestService is nulled, the next OnEnterContext resolves it again through its ??
		/// check, while the other services are kept.
		/// </summary>
		void ReleaseResources()
		{
			if (_executingRoutineTest != null)
			{
				_executingRoutineTest.PropertyChanged -= ExecutingRoutineTestOnPropertyChanged;
			}

			_executingRoutineTest = null;

			if (_executingRoutineTestStep != null)
			{
				_executingRoutineTestStep.PropertyChanged -= ExecutingRoutineTestStepOnPropertyChanged;
			}

			_executingRoutineTestStep = null;

			if (_routineTestService != null)
			{
				_routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChanged;
			}

			_routineTestService = null;
		}

		void HandleExecuteStepCommand()
		{
			_routineTestGuiService.ExecuteStep();
		}

		void HandleCompleteTestCommand()
		{
			_routineTestGuiService.ExecuteTestCompletion();
		}

		void HandleCancelCommand()
		{
			// Forwards to the operation controller. Whether the button is shown is decided
			// separately by IsCancelButtonVisible.
			_operationController.Cancel(null, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Subscriptions are released before the children are disposed, so no queued
				// notification handler reaches a disposed child through this object's references.
				ReleaseResources();

				_executingRoutineTest = null;

				if (WeighingViewModel != null)
					WeighingViewModel.Dispose();

				if (ToleranceProfileIndicatorViewModel != null)
					ToleranceProfileIndicatorViewModel.Dispose();

				_weighingTaskApplicationFacade = null;
			}

			base.Dispose(disposing);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// get the current routine test service that contains the information about the ExecutionRoutineTest
			_routineTestService = _routineTestService ?? ServiceLocator.Default.GetInstance<IRoutineTestService>();

			_weightStream = _weightStream ?? ServiceLocator.Default.GetInstance<IGuiWeightStream>();
			_loadcellSettings = _loadcellSettings ?? ServiceLocator.Default.GetInstance<ILoadcellSettings>();
			_weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
			_guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
			_routineTestGuiService = _routineTestGuiService ?? ServiceLocator.Default.GetInstance<IRoutineTestGuiService>();
			_weighingTaskApplicationFacade = _weighingTaskApplicationFacade ?? ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
			_operationController = _operationController ?? ServiceLocator.Default.GetInstance<IOperationController>();
			_application = _application ?? ServiceLocator.Default.GetInstance<IDaVinciApplication>();
			Dispatcher = Dispatcher ?? Application.Current.Dispatcher;

			// Child view models are built once and only activated on each entry. OnLeaveContext
			// deactivates them rather than disposing them, so they survive re-entry.
			WeighingViewModel = WeighingViewModel ??
				new WeighingViewModel(_weightStream, _loadcellSettings, _weighingService, _weighingTaskApplicationFacade, () => new GwpIconStatusHidden(), true, _guiWorker);
			WeighingViewModel.Activate();

			if (ToleranceProfileIndicatorViewModel == null)
			{
				ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(_weighingService, _guiWorker);
			}
			ToleranceProfileIndicatorViewModel.Activate();

			// Subscribes before reading the test state under the lock, so a change made after the
			// read still arrives as a notification.
			_routineTestService.PropertyChanged += RoutineTestServiceOnPropertyChanged;

			using (new LockScope(ServiceLock.Instance))
			{
				// Expects ExecutingTest to be set when the screen is entered; it is dereferenced
				// here without a null check.
				IsAutomatedRoutineTestWithDosing = _routineTestService.ExecutingTest.Automation == RoutineTestAutomation.WithDosing;

				// check if first step tare, for center of zero dialog
				if (_routineTestService.ExecutingTest.ExecutingStep != null)
				{
					// get all steps before the selected one
					var stepsBefore = _routineTestService.ExecutingTest.TestSteps.TakeWhile(step =>
						step != _routineTestService.ExecutingTest.ExecutingStep);

					// skip all completed steps (reverse so we can stop when hitting a non-completed)
					//    list all non-completed steps
					var notCompletedSteps = stepsBefore.Reverse().TakeWhile(step =>
																		 step.StepType != RoutineTestStepType.WeightTestStepCompleted);

					// after completed steps were stripped, check if there are any tares before
					if (notCompletedSteps.All(step => step.StepType != RoutineTestStepType.WeightTestStepTare)
						&& _routineTestService.ExecutingTest.ExecutingStep.StepType == RoutineTestStepType.WeightTestStepTare)
					{
						// Counts as the first tare when no tare appears after the most recent
						// completed step. Example with step types [Tare, Weight, Completed,
						// Tare*]: the steps before Tare* reversed are [Completed, Weight, Tare].
						// TakeWhile stops at Completed and leaves an empty list, so All is true
						// and the result is true. With [Tare, Weight, Tare*], the reversed list
						// [Weight, Tare] contains a tare, so the result is false.
						IsFirstTareStep = true;
					}
					else
					{
						IsFirstTareStep = false;
					}
				}
				else
				{
					IsFirstTareStep = false;
				}

				// True only for ShowLoading tests that contain at least one TareTestStep anywhere
				// in their step list.
				TestStepHasTareContainer = _routineTestService.ExecutingTest.TestType == RoutineTestType.ShowLoading &&
											 _routineTestService.ExecutingTest.TestSteps.Any(
											 s => s is TareTestStep);

				// Picks up the current test and step. The derived hooks are then called explicitly
				// with the current step, so the view initialises even when nothing has changed
				// since the last entry.
				UpdateExecutingTest();
				OnExecutingTestChanged();

				OnExecutingStepChanged(_executingRoutineTestStep);
			}

			// The property has no setter, so the field is written directly and the change is
			// raised by hand. Cancel is hidden only while the application is in the
			// RoutineTestDialogForeground operation state.
			_isCancelButtonVisible = _application.OperationState != OperationState.RoutineTestDialogForeground;
			OnPropertyChanged("IsCancelButtonVisible");

			OnPropertyChanged("TestStepTitle");
		}

		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
			// Deactivates the children without disposing them, so the next OnEnterContext reuses
			// them. Subscriptions are dropped so that a screen that is not shown receives no
			// further test or step updates.
			WeighingViewModel.Deactivate();
			ToleranceProfileIndicatorViewModel.Deactivate();
			ReleaseResources();
		}
	}
}
