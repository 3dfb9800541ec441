/*
 * Runs a list of dosing jobs on a sample changer: it moves to each job's vial, runs a dosing
 * process there, and reports each result or exclusion through delegates supplied by the caller. A
 * Stateless state machine holds the internal state. Public calls and every asynchronous callback
 * hand their work to the business worker and then fire triggers there. Start is accepted only in
 * Initial, and Resume only while waiting between vials. All mutable fields are guarded by _lock. A
 * round ends in CallOnFinished, which releases the reservations, returns the machine to Initial,
 * and invokes the finished callback once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using Stateless;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using ReservationHandlers = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.ReservationHandlers;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
	/// <summary>
	/// Coordinates the sample changer, dosing processes, internal adjustments and resource
	/// reservations for one round of jobs, and publishes both a coarse processor status and a
	/// detailed dosing step.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class SampleChangerSubstanceProcessor : ISampleChangerSubstanceProcessor, IDosingProcessStateProvider, IDisposable
	{
		[NotNull]
		private static readonly ILog Logger = LogManager.GetLogger(typeof(SampleChangerSubstanceProcessor));

		/// <summary>
		/// Wraps the dosing process factory and builds both the reservation handlers and the dosing
		/// process for each job.
		/// </summary>
		[NotNull]
		private readonly DosingProcessCreator _dosingProcessCreator;

		[NotNull]
		private readonly IGoToHomeProcessFactory _gotoHomeProcessFactory;

		[NotNull]
		private readonly ISampleChangerService _sampleChangerService;

		[NotNull]
		private readonly IAdjustmentLauncher _adjustmentLauncher;

		[NotNull]
		private readonly IAdjustmentTriggerHandler _adjustmentTriggerHandler;

		/// <summary>
		/// Built from the sample changer service in the constructor and part of both composite
		/// reservers. Its Reservation must be set before any sample changer move is started.
		/// </summary>
		[NotNull]
		private readonly IReservableResourceReserver<Guid> _sampleChangerReserver;

		/// <summary>
		/// Fallback returned by CurrentJob once the index is past the end, so status updates never
		/// need a null check.
		/// </summary>
		[NotNull]
		private readonly SubstanceProcessorJob _noSubstanceProcessorJob = new SubstanceProcessorJob(Guid.Empty, null, null, null);

		/// <summary>
		/// When true, a round whose last job ended canceled or aborted moves the dosing lift home
		/// before reporting completion.
		/// </summary>
		private readonly bool _moveLiftToHomeIfAllJobsCompletedAfterDosingWasCanceledOrAborted;

		/// <summary>
		/// Guards every mutable field below. Callbacks and events are invoked after the lock is
		/// released.
		/// </summary>
		[NotNull]
		private readonly object _lock = new object();

		private volatile bool _disposed;

		/// <summary>
		/// Set to the start position by Start, and to the current sample changer position whenever
		/// a job is persisted or excluded. Resume uses it to restore the search position.
		/// </summary>
		private int _lastProcessedVialPosition;

		/// <summary>
		/// Immutable snapshot that is replaced as a whole. Every replacement raises
		/// SubstanceProcessorStatusChanged.
		/// </summary>
		private SampleChangerSubstanceProcessorStatus _substanceProcessorStatus;

		/// <summary>
		/// Written only through UpdateSubstanceProcessorState, which the state machine uses as its
		/// state mutator.
		/// </summary>
		private InternalSubstanceProcessorState _internalState;

		/// <summary>
		/// Stays null until the first dosing step is reported.
		/// </summary>
		private DosingProcessState _dosingProcessState;

		#region State machine
		private readonly StateMachine<InternalSubstanceProcessorState, Trigger> _stateMachine;

		/// <summary>
		/// The two ReserveResources states are transient: they wait for an asynchronous reservation
		/// before the move or adjustment they lead to.
		/// </summary>
		private enum InternalSubstanceProcessorState
		{
			Initial,
			ReserveResourcesBeforeMovingToVial,
			MovingToVial,
			Dosing,
			PausePendingAfterMove,
			PausePendingAfterDosing,
			WaitingForResumeBeforeMovingToNextVial,
			ExecutingInternalAdjustmentBeforeMovingToNextVial,
			ReserveResourcesBeforeExecutingInternalAdjustmentWhileWaitingToMoveToNextVial,
			ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial,
		}

		private enum Trigger
		{
			Start,
			VialFound,
			NotAllSamplesFinished,
			AllSamplesFinished,
			Cancel,
			Pause,
			Resume,
			MovingToVialAfterPauseFinished,
			MovingToVialAfterItemExcluded,
			InternalAdjustmentDue,
			InternalAdjustmentFinished,
			ReserveResourcesFinished,
		}

		/// <summary>
		/// Carries the AdjustmentOutcome into the dynamic transition that chooses what follows an
		/// adjustment started before moving.
		/// </summary>
		private readonly StateMachine<InternalSubstanceProcessorState, Trigger>.TriggerWithParameters<AdjustmentOutcome> _internalAdjustmentFinishedTrigger;
		#endregion

		/// <summary>
		/// The dosing process for the current job. It is replaced each time Dosing is entered, and
		/// the cancel action reads it at the moment of cancellation.
		/// </summary>
		private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _process;

		private DosingHeadType _dosingHeadType;

		private Guid _dosingHeadId;

		private SubstanceProcessConfiguration _substanceProcessConfiguration;

		/// <summary>
		/// A private copy of the caller's jobs. Resume replaces it with the jobs still to do.
		/// </summary>
		private IList<SubstanceProcessorJob> _jobs;

		private Action<Guid, DosingProcessResult, int, AsyncCallback> _persistJobResult;

		private Action<Guid, string, int, AsyncCallback> _excludeJob;

		/// <summary>
		/// Moves forward when a job succeeds, when it has already persisted or excluded substance,
		/// or when it is excluded because no vial was found. It is reset to 0 on entering Initial
		/// and on Resume.
		/// </summary>
		private int _indexOfCurrentJob;

		/// <summary>
		/// True once any dosing process in this round has finished. It decides whether the lift
		/// must go home when the round ends without a further dose.
		/// </summary>
		private bool _hasAlreadyBeenDosed;

		/// <summary>
		/// Set when the current job has persisted a result or been excluded during dosing. The
		/// index then advances even if the process was canceled, so the job is not dosed again.
		/// </summary>
		private bool _hasCurrentJobAlreadyDosedSubstance;

		/// <summary>
		/// ByUser after a pause and AdjustmentFailed after an adjustment that did not succeed.
		/// Start and Resume reset it to None.
		/// </summary>
		private SubstanceProcessorPausedReason _substanceProcessorPausedReason;

		/// <summary>
		/// Taken and cleared under the lock when the round finishes, so it is invoked at most once
		/// per Start.
		/// </summary>
		private AsyncCallback<SubstanceProcessingOutcome> _onFinished;

		/// <summary>
		/// Interrupts the current move or dosing process. Cancel and Pause take it and clear it
		/// under the lock, so the same action never runs twice.
		/// </summary>
		private Action _cancelAction;

		/// <summary>
		/// Multicast of callbacks deferred by Cancel. They run when the reservations are released.
		/// </summary>
		private Action _onCanceled;

		/// <summary>
		/// Null until Start or Resume calls InitializeReservers.
		/// </summary>
		[CanBeNull]
		private ReservationHandlers _reservationHandlers;

		[CanBeNull]
		private IResourcesReserver _processResourcesReserver;

		[NotNull]
		private IResourcesReserver _adjustmentPreparationResourcesReserver;

		/// <summary>
		/// Counts the attempts left for an adjustment started before moving, when its start
		/// conditions were not met.
		/// </summary>
		private int _remainingTriesToStartInternalAdjustment;

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "goto")]
		public SampleChangerSubstanceProcessor(
			[NotNull] ISampleChangerService sampleChangerService,
			[NotNull] IDosingProcessFactory dosingProcessFactory,
			[NotNull] IGoToHomeProcessFactory gotoHomeProcessFactory,
			[NotNull] IAdjustmentLauncher adjustmentLauncher,
			[NotNull] IAdjustmentTriggerHandler adjustmentTriggerHandler,
			bool moveLiftToHomeIfAllJobsCompletedAfterDosingWasCanceledOrAborted)
		{
			// Each dependency is null-checked here. The trigger handler subscription is removed
			// again in Dispose.
			_sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
			_dosingProcessCreator = new DosingProcessCreator(ParameterHelper.ThrowIfNull(dosingProcessFactory, "dosingProcessFactory"));
			_sampleChangerReserver = BlUtilities.Resources.CreateReserver(_sampleChangerService);
			_gotoHomeProcessFactory = ParameterHelper.ThrowIfNull(gotoHomeProcessFactory, "gotoHomeProcessFactory");
			_adjustmentLauncher = ParameterHelper.ThrowIfNull(adjustmentLauncher, "adjustmentLauncher");
			_adjustmentTriggerHandler = ParameterHelper.ThrowIfNull(adjustmentTriggerHandler, "adjustmentTriggerHandler");
			_adjustmentTriggerHandler.PropertyChanged += OnAdjustmentTriggerHandlerPropertyChanged;
			_moveLiftToHomeIfAllJobsCompletedAfterDosingWasCanceledOrAborted = moveLiftToHomeIfAllJobsCompletedAfterDosingWasCanceledOrAborted;
			_internalState = InternalSubstanceProcessorState.Initial;

			// The status is built before the machine exists, with position 0 and the default
			// paused reason.
			var internalSubstanceProcessorState = DetermineSubstanceProcessorState(_internalState);
			_substanceProcessorStatus = new SampleChangerSubstanceProcessorStatus(internalSubstanceProcessorState, 0, Guid.Empty, _substanceProcessorPausedReason);

			// Uses external state storage: the machine reads InternalState and writes through
			// UpdateSubstanceProcessorState, so every transition refreshes the published status.
			_stateMachine = new StateMachine<InternalSubstanceProcessorState, Trigger>(() => InternalState, UpdateSubstanceProcessorState);
			_internalAdjustmentFinishedTrigger = new StateMachine<InternalSubstanceProcessorState, Trigger>.TriggerWithParameters<AdjustmentOutcome>(Trigger.InternalAdjustmentFinished);
			InitStateMachine();
		}

		/// <summary>
		/// Allows three attempts. The count is decremented once per outcome: 3→2 retry, 2→1 retry,
		/// 1→0 stop and wait.
		/// </summary>
		private void InititialzeRemainingTriesToStartInternalAdjustment()
		{
			_remainingTriesToStartInternalAdjustment = 3;
		}

		/// <summary>
		/// Re-queues itself onto the business worker when it is raised on another thread. It reacts
		/// only while the processor waits between vials, because OnMovingToVial checks the due flag
		/// itself on entry.
		/// </summary>
		private void OnAdjustmentTriggerHandlerPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (!BlUtilities.Task.IsExecutionOnBusinessWorker())
			{
				BlUtilities.Task.QueueBusinessTask(() => OnAdjustmentTriggerHandlerPropertyChanged(sender, propertyChangedEventArgs), "OnAdjustmentTriggerHandlerPropertyChanged");
				return;
			}

			if (propertyChangedEventArgs.PropertyName == "IsInternalAdjustmentDue" && _adjustmentTriggerHandler.IsInternalAdjustmentDue)
			{
				if (InternalState == InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial)
				{
					_stateMachine.Fire(Trigger.InternalAdjustmentDue);
				}
			}
		}

		/// <summary>
		/// Queued onto the business worker and ignored unless the state is Initial, so a repeated
		/// Start during a round has no effect.
		/// </summary>
		public void Start(DosingHeadType dosingHeadType, Guid dosingHeadId, SubstanceProcessConfiguration substanceProcessConfiguration, IEnumerable<SubstanceProcessorJob> jobs, Action<Guid, DosingProcessResult, int, AsyncCallback> persistJobResult, Action<Guid, string, int, AsyncCallback> excludeJob, AsyncCallback<SubstanceProcessingOutcome> onFinished)
		{
			BlUtilities.Task.QueueBusinessTask(
				() =>
				{
					if (InternalState == InternalSubstanceProcessorState.Initial)
					{
						lock(_lock)
						{
							_lastProcessedVialPosition = substanceProcessConfiguration.StartPosition;
							_substanceProcessConfiguration = substanceProcessConfiguration;
							_jobs = jobs.ToList();
							_persistJobResult = ParameterHelper.ThrowIfNull(persistJobResult, "persistJobResult");
							_excludeJob = ParameterHelper.ThrowIfNull(excludeJob, "excludeJob");
							_onFinished = onFinished;

							// Reservers are rebuilt for this head on every Start and Resume.
							InitializeReservers(dosingHeadType, dosingHeadId);
						}

						// The status position is set before firing Start, so a search without
						// fixed positions begins at StartPosition.
						UpdateSampleChangerPosition(substanceProcessConfiguration.StartPosition);
						InititialzeRemainingTriesToStartInternalAdjustment();

						_substanceProcessorPausedReason = SubstanceProcessorPausedReason.None;
						// Start leads to ReserveResourcesBeforeMovingToVial, whose entry action
						// reserves the resources.
						_stateMachine.Fire(Trigger.Start);
					}
				},
				"SampleChangerSubstanceProcessor.Start");
		}

		/// <summary>
		/// The process reserver combines the sample changer with every reserver of the dosing
		/// reservation handlers. The adjustment preparation reserver covers the sample changer
		/// alone.
		/// </summary>
		private void InitializeReservers(DosingHeadType dosingHeadType, Guid dosingHeadId)
		{
			_dosingHeadType = dosingHeadType;
			_dosingHeadId = dosingHeadId;
			_reservationHandlers = _dosingProcessCreator.CreateReservationHandlers(dosingHeadType, dosingHeadId);

			var processReservers = new List<IReserver> { _sampleChangerReserver };
			processReservers.AddRange(_reservationHandlers.Reservers);

			_processResourcesReserver = BlUtilities.Resources.CreateResourcesReserverForUserProcess(processReservers.ToArray());
			_adjustmentPreparationResourcesReserver = BlUtilities.Resources.CreateResourcesReserverForUserProcess(_sampleChangerReserver);
		}

		/// <summary>
		/// Only MovingToVial and Dosing can be canceled. In those states onCanceled is deferred
		/// until the reservations are released. In every other state it runs immediately.
		/// </summary>
		public void Cancel(Action onCanceled)
		{
			BlUtilities.Task.QueueBusinessTask(
				() =>
				{
					Action cancelAction;
					bool isCancelablePhase;
					lock (_lock)
					{
						cancelAction = _cancelAction;
						_cancelAction = null;
						isCancelablePhase = (_internalState == InternalSubstanceProcessorState.MovingToVial) || (_internalState == InternalSubstanceProcessorState.Dosing);
						if (isCancelablePhase)
						{
							_onCanceled += onCanceled;
							onCanceled = null;
						}
					}

					if (isCancelablePhase)
					{
						// Fired before the cancel action runs, so the machine is already in a
						// PausePending state when the interrupted move or process reports back.
						// The Canceled move result is permitted only there.
						_stateMachine.Fire(Trigger.Cancel);
					}

					cancelAction.InvokeIfNotNull();
					onCanceled.InvokeIfNotNull();
				},
				"SampleChangerSubstanceProcessor.Cancel");
		}

		/// <summary>
		/// In Dosing the running process is left to finish, and the pause takes effect afterwards.
		/// In MovingToVial the move is canceled first, and the machine pauses only if the sample
		/// changer accepted the cancel.
		/// </summary>
		public void Pause()
		{
			BlUtilities.Task.QueueBusinessTask(
				() =>
				{
					if (InternalState == InternalSubstanceProcessorState.Dosing)
					{
						_substanceProcessorPausedReason = SubstanceProcessorPausedReason.ByUser;
						_stateMachine.Fire(Trigger.Pause);
					}
					else if (InternalState == InternalSubstanceProcessorState.MovingToVial)
					{
						Action cancelAction;
						lock (_lock)
						{
							cancelAction = _cancelAction;
							_cancelAction = null;
						}

						if (cancelAction != null)
						{
							try
							{
								cancelAction();

								_substanceProcessorPausedReason = SubstanceProcessorPausedReason.ByUser;
								_stateMachine.Fire(Trigger.Pause);
							}
							catch (SpectraOperationRefusedException exception)
							{
								Logger.Debug(StringHelper.Format("Cancel operation on sample changer refused."), exception);
							}
						}
					}
				},
				"SampleChangerSubstanceProcessor.Pause"
			);
		}

		/// <summary>
		/// Acts only in WaitingForResumeBeforeMovingToNextVial, and may switch to a different
		/// dosing head.
		/// </summary>
		public void Resume(DosingHeadType dosingHeadType, Guid dosingHeadId, IEnumerable<Guid> excludedJobs)
		{
			BlUtilities.Task.QueueBusinessTask(
				() =>
				{
					if (InternalState == InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial)
					{
						lock (_lock)
						{
							// Drops the jobs already done and removes the excluded ids. For
							// example, jobs [A,B,C,D] at index 2 with D excluded become [C] at
							// index 0.
							var jobsAfterCurrentOne = _jobs.Skip(_indexOfCurrentJob);
							List<SubstanceProcessorJob> newJobList = jobsAfterCurrentOne.Where(job => excludedJobs.All(excludedJob => job.Id != excludedJob)).ToList();
							_jobs = newJobList;
							_indexOfCurrentJob = 0;
						}

						// If no job remains, the round completes without reserving anything.
						if (AreAllJobsFinished)
						{
							CallOnFinished(SubstanceProcessorRoundOutcome.AllJobsCompleted);
							return;
						}

						InitializeReservers(dosingHeadType, dosingHeadId);

						// A job without a fixed position triggers a search, so the status position
						// is set back to the last processed vial and the search starts from there.
						if (!NextSamplePosition.HasValue)
						{
							UpdateSampleChangerPosition(_lastProcessedVialPosition);
						}

						InititialzeRemainingTriesToStartInternalAdjustment();

						_substanceProcessorPausedReason = SubstanceProcessorPausedReason.None;
						_stateMachine.Fire(Trigger.Resume);
					}
				},
				"SampleChangerSubstanceProcessor.Resume"
			);
		}

		public SampleChangerSubstanceProcessorStatus SubstanceProcessorStatus
		{
			get
			{
				SampleChangerSubstanceProcessorStatus substanceProcessorStatus;
				lock (_lock)
				{
					substanceProcessorStatus = _substanceProcessorStatus;
				}

				return substanceProcessorStatus;
			}
		}

		private InternalSubstanceProcessorState InternalState
		{
			get
			{
				InternalSubstanceProcessorState internalState;
				lock (_lock)
				{
					internalState = _internalState;
				}

				return internalState;
			}
		}

		public event EventHandler<DataEventArgs<SampleChangerSubstanceProcessorStatus>> SubstanceProcessorStatusChanged;

		private void FireSubstanceProcessorStatusChanged(SampleChangerSubstanceProcessorStatus substanceProcessorStatus)
		{
			var eventArgs = new DataEventArgs<SampleChangerSubstanceProcessorStatus>(substanceProcessorStatus);
			SubstanceProcessorStatusChanged.WhenNotNull(eventHandler => eventHandler(this, eventArgs));
		}

		/// <summary>
		/// Acts as the state mutator for the machine. A transition into the same state, such as the
		/// reentry after an exclusion, changes nothing and raises no event.
		/// </summary>
		private void UpdateSubstanceProcessorState(InternalSubstanceProcessorState internalState)
		{
			SampleChangerSubstanceProcessorStatus newSubstanceProcessorStatus;
			SubstanceProcessorState substanceProcessorState;
			lock (_lock)
			{
				if (_internalState == internalState)
				{
					return;
				}

				_internalState = internalState;
				substanceProcessorState = DetermineSubstanceProcessorState(_internalState);

				newSubstanceProcessorStatus = new SampleChangerSubstanceProcessorStatus(substanceProcessorState, _substanceProcessorStatus.SampleChangerPosition, CurrentJob.Id, _substanceProcessorPausedReason);
				_substanceProcessorStatus = newSubstanceProcessorStatus;
			}

			FireSubstanceProcessorStatusChanged(newSubstanceProcessorStatus);
		}

		/// <summary>
		/// Maps internal states onto public ones. Each ReserveResources state is reported as the
		/// state it leads to. An unmapped value throws.
		/// </summary>
		[NotNull]
		private static SubstanceProcessorState DetermineSubstanceProcessorState(InternalSubstanceProcessorState internalSubstanceProcessorState)
		{
			switch (internalSubstanceProcessorState)
			{
				case InternalSubstanceProcessorState.Initial:
					return SubstanceProcessorState.Initial;
				case InternalSubstanceProcessorState.ReserveResourcesBeforeMovingToVial:
				case InternalSubstanceProcessorState.MovingToVial:
					return SubstanceProcessorState.MovingToVial;
				case InternalSubstanceProcessorState.Dosing:
					return SubstanceProcessorState.Dosing;
				case InternalSubstanceProcessorState.PausePendingAfterMove:
					return SubstanceProcessorState.PausePendingAfterMove;
				case InternalSubstanceProcessorState.PausePendingAfterDosing:
					return SubstanceProcessorState.PausePendingAfterDosing;
				case InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial:
					return SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial;
				case InternalSubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial:
					return SubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial;
				case InternalSubstanceProcessorState.ReserveResourcesBeforeExecutingInternalAdjustmentWhileWaitingToMoveToNextVial:
				case InternalSubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial:
					return SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial;
			}

			throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "internalSubstanceProcessorState: {0}", internalSubstanceProcessorState.ToString()));
		}

		/// <summary>
		/// Keeps the current public state and job id, and raises the event only when the position
		/// really changes.
		/// </summary>
		private void UpdateSampleChangerPosition(int position)
		{
			SampleChangerSubstanceProcessorStatus newSampleChangerSubstanceProcessorStatus;
			lock (_lock)
			{
				if (_substanceProcessorStatus.SampleChangerPosition == position)
				{
					return;
				}

				newSampleChangerSubstanceProcessorStatus = new SampleChangerSubstanceProcessorStatus(_substanceProcessorStatus.State, position, CurrentJob.Id, _substanceProcessorPausedReason);
				_substanceProcessorStatus = newSampleChangerSubstanceProcessorStatus;
			}

			FireSubstanceProcessorStatusChanged(newSampleChangerSubstanceProcessorStatus);
		}

		public event EventHandler<StateChangedEventArgs<DosingProcessState>> DosingProcessStateChanged;

		public DosingProcessState DosingProcessState
		{
			get
			{
				DosingProcessState dosingProcessState;
				lock (_lock)
				{
					dosingProcessState = _dosingProcessState;
				}

				return dosingProcessState;
			}
			// Skips the update when both the step and the abort reason are unchanged. The very
			// first value always raises the event, because the field starts out null.
			private set
			{
				StateChangedEventArgs<DosingProcessState> eventArgs;
				EventHandler<StateChangedEventArgs<DosingProcessState>> eventHandler;

				lock (_lock)
				{
					if (_dosingProcessState != null && _dosingProcessState.DosingProcessStep == value.DosingProcessStep &&
						_dosingProcessState.DosingProcessAbortReason == value.DosingProcessAbortReason)
					{
						return;
					}

					eventArgs = new StateChangedEventArgs<DosingProcessState>(_dosingProcessState, value);
					_dosingProcessState = value;

					Logger.DebugFormat("SampleChangerSubstanceProcessor.DosingProcessState changed: Step {0}, AbortReason {1}",
						_dosingProcessState.DosingProcessStep, _dosingProcessState.DosingProcessAbortReason);
				}

				eventHandler = DosingProcessStateChanged;
				eventHandler.WhenNotNull(eh => eh(this, eventArgs));
			}
		}

		/// <summary>
		/// Transitions and unhandled triggers are only logged, so a trigger fired in a state
		/// without a rule, such as AllSamplesFinished in a reservation state, does not throw.
		/// </summary>
		private void InitStateMachine()
		{
			_stateMachine.OnTransitioned(StateMachineOnTransitioned);
			_stateMachine.OnUnhandledTrigger(StateMachineOnUnhandledTrigger);

			_stateMachine.Configure(InternalSubstanceProcessorState.Initial)
				.OnEntry(OnInitial)
				.Permit(Trigger.Start, InternalSubstanceProcessorState.ReserveResourcesBeforeMovingToVial);

			_stateMachine.Configure(InternalSubstanceProcessorState.ReserveResourcesBeforeMovingToVial)
				.OnEntry(OnReserveResourcesForProcess)
				.Permit(Trigger.ReserveResourcesFinished, InternalSubstanceProcessorState.MovingToVial)
				.Ignore(Trigger.Pause)
				.Ignore(Trigger.Cancel);

			// Cancel and Pause both lead to PausePendingAfterMove. Reentry after an exclusion
			// re-runs OnMovingToVial for the next job.
			_stateMachine.Configure(InternalSubstanceProcessorState.MovingToVial)
				.OnEntry(OnMovingToVial)
				.Permit(Trigger.VialFound, InternalSubstanceProcessorState.Dosing)
				.Permit(Trigger.AllSamplesFinished, InternalSubstanceProcessorState.Initial)
				.Permit(Trigger.Pause, InternalSubstanceProcessorState.PausePendingAfterMove)
				.Permit(Trigger.Cancel, InternalSubstanceProcessorState.PausePendingAfterMove)
				.PermitReentry(Trigger.MovingToVialAfterItemExcluded)
				.Permit(Trigger.InternalAdjustmentDue, InternalSubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial);

			_stateMachine.Configure(InternalSubstanceProcessorState.Dosing)
				.OnEntry(OnDosing)
				.Permit(Trigger.NotAllSamplesFinished, InternalSubstanceProcessorState.MovingToVial)
				.Permit(Trigger.AllSamplesFinished, InternalSubstanceProcessorState.Initial)
				.Permit(Trigger.Pause, InternalSubstanceProcessorState.PausePendingAfterDosing)
				.Permit(Trigger.Cancel, InternalSubstanceProcessorState.PausePendingAfterDosing);

			// Waits for the interrupted move to report Canceled, or for the round to end.
			_stateMachine.Configure(InternalSubstanceProcessorState.PausePendingAfterMove)
				.Permit(Trigger.MovingToVialAfterPauseFinished, InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial)
				.Permit(Trigger.AllSamplesFinished, InternalSubstanceProcessorState.Initial);

			_stateMachine.Configure(InternalSubstanceProcessorState.PausePendingAfterDosing)
				.Permit(Trigger.AllSamplesFinished, InternalSubstanceProcessorState.Initial)
				.Permit(Trigger.NotAllSamplesFinished, InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial);

			// The release callback is hooked to this state, so reservations are given up and
			// deferred cancel callbacks run while the processor waits.
			_stateMachine.Configure(InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial)
				.OnTransition(ReleaseResourcesAndInvokeOnCanceledCallback)
				.Permit(Trigger.AllSamplesFinished, InternalSubstanceProcessorState.Initial)
				.Permit(Trigger.Resume, InternalSubstanceProcessorState.ReserveResourcesBeforeMovingToVial)
				.Permit(Trigger.InternalAdjustmentDue, InternalSubstanceProcessorState.ReserveResourcesBeforeExecutingInternalAdjustmentWhileWaitingToMoveToNextVial);

			// Entry moves the sample changer and starts the adjustment. The outcome chooses the
			// next state in
			// DetermineNextStateAfterExecutingInternalAdjustmentBeforeMovingToNextVial.
			_stateMachine.Configure(InternalSubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial)
				.OnEntry(OnExecutingInternalAdjustment)
				.PermitDynamic(_internalAdjustmentFinishedTrigger, DetermineNextStateAfterExecutingInternalAdjustmentBeforeMovingToNextVial);

			_stateMachine.Configure(InternalSubstanceProcessorState.ReserveResourcesBeforeExecutingInternalAdjustmentWhileWaitingToMoveToNextVial)
				.OnEntry(OnReserveResourcesToPrepareInternalAdjustment)
				.Permit(Trigger.ReserveResourcesFinished, InternalSubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial)
				.Ignore(Trigger.Pause)
				.Ignore(Trigger.Cancel);

			// An adjustment started while waiting always returns to waiting, whatever its outcome.
			_stateMachine.Configure(InternalSubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial)
				.OnEntry(OnExecutingInternalAdjustment)
				.Permit(Trigger.InternalAdjustmentFinished, InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial);
		}

		/// <summary>
		/// Runs when a round ends, so the next Start begins at the first job with clean flags.
		/// </summary>
		private void OnInitial()
		{
			lock (_lock)
			{
				_indexOfCurrentJob = 0;
				_hasAlreadyBeenDosed = false;
				_hasCurrentJobAlreadyDosedSubstance = false;
			}
		}

		/// <summary>
		/// A due adjustment takes priority over the move. The trigger is queued through
		/// FireTrigger, so it is handled after the current entry action has finished.
		/// </summary>
		private void OnMovingToVial()
		{
			if (_adjustmentTriggerHandler.IsInternalAdjustmentDue)
			{
				FireTrigger(Trigger.InternalAdjustmentDue);
				return;
			}

			Guid sampleChangerReservationId;
			lock (_lock)
			{
				// A move needs the reservation made in ReserveResourcesBeforeMovingToVial.
				if (_sampleChangerReserver.Reservation == Guid.Empty)
				{
					throw new InvalidOperationException("No sample changer reservation id");
				}

				sampleChangerReservationId = _sampleChangerReserver.Reservation;
			}

			int? nextSamplePosition = NextSamplePosition;
			// A job with a fixed position gets an absolute move with vial detection. Otherwise the
			// sample changer searches for the next vial, starting from the current status
			// position.
			if (nextSamplePosition.HasValue)
			{
				lock (_lock)
				{
					// Set before the move starts, so a Pause or Cancel arriving during the move
					// can interrupt it.
					_cancelAction = () => _sampleChangerService.CancelAndPosition(sampleChangerReservationId);
				}

				_sampleChangerService.MoveToVialPositionWithVialDetection(sampleChangerReservationId, NextSamplePosition.Value,
					moveResult => moveResult.HandleWithNotCompleted(completedResult => OnMoveToVialFinished(completedResult.Result, true),
							faultedResult =>
							{
								try
								{
									faultedResult.RethrowException();
								}
								catch (SpectraException exception)
								{
									CallOnFinished(exception);
								}
							}));
			}
			else
			{
				lock (_lock)
				{
					_cancelAction = () => _sampleChangerService.CancelAndPosition(sampleChangerReservationId);
				}

				_sampleChangerService.FindNextVial(sampleChangerReservationId, SubstanceProcessorStatus.SampleChangerPosition, null, moveResult => moveResult.HandleWithNotCompleted(completedResult => OnMoveToVialFinished(completedResult.Result, false),
						faultedResult =>
						{
							try
							{
								faultedResult.RethrowException();
							}
							catch (SpectraException exception)
							{
								CallOnFinished(exception);
							}
						}));
			}
		}

		/// <summary>
		/// The cancel action is cleared first, because the move is over. The real position is then
		/// read back into the status, because a search can stop anywhere.
		/// </summary>
		private void OnMoveToVialFinished(VialDetectionResult vialDetectionResult, bool moveToAbsolutePosition)
		{
			lock (_lock)
			{
				_cancelAction = null;
			}

			var sampleChangerPositionAndStatus = _sampleChangerService.GetCurrentPosition();
			UpdateSampleChangerPosition(sampleChangerPositionAndStatus.Position);

			switch (vialDetectionResult)
			{
				case VialDetectionResult.VialDetected:
					FireTrigger(Trigger.VialFound);
					break;
				case VialDetectionResult.NoVialDetected:
					// A missing vial at a fixed position excludes only that job. During a search
					// it means no vials are left, and the round ends with NotEnoughVials.
					if (moveToAbsolutePosition)
					{
						ExcludeJobWhileMovingToVial("{WeighingItemExclusionCommentVialNotFound}", OnExcludedAfterNoVialDetected);
					}
					else
					{
						MoveDosingLiftToHomeIfNecessaryAndCallOnFinished(SubstanceProcessorRoundOutcome.NotEnoughVials);
					}

					break;
				// A move interrupted by Pause or Cancel goes on from PausePendingAfterMove to
				// WaitingForResumeBeforeMovingToNextVial.
				case VialDetectionResult.Canceled:
					FireTrigger(Trigger.MovingToVialAfterPauseFinished);
					break;
				case VialDetectionResult.TooStrongResistance:
					CallOnFinished(SubstanceProcessorRoundOutcome.DosingAborted, SubstanceProcessorRoundFailure.SampleChangerMoveFailedWithTooStrongResistance);
					break;
				default:
					var message = string.Format(CultureInfo.InvariantCulture, "Unexpected vial detection result: {0}", vialDetectionResult);
					throw new InvalidOperationException(message);
			}
		}

		/// <summary>
		/// Passes the job id, the comment resource key and the current position to the caller's
		/// exclude delegate. The delegate is read under the lock, and its result is routed to
		/// OnJobExcluded.
		/// </summary>
		private void ExcludeJobWhileMovingToVial(string exclusionCommentResourceKey, Action onExcluded)
		{
			_lastProcessedVialPosition = SubstanceProcessorStatus.SampleChangerPosition;

			Action<Guid, string, int, AsyncCallback> excludeJob;
			SubstanceProcessorJob currentJob;
			lock (_lock)
			{
				excludeJob = _excludeJob;
			}

			currentJob = CurrentJob;
			excludeJob(currentJob.Id, exclusionCommentResourceKey, SubstanceProcessorStatus.SampleChangerPosition, excludeResult => OnJobExcluded(excludeResult, onExcluded));
		}

		/// <summary>
		/// On success the continuation runs. On failure only TransactionAbortedException is caught
		/// and logged, and the dosing state then keeps its step, gains PersistingFailed, and the
		/// round is aborted.
		/// </summary>
		private void OnJobExcluded(AsyncResult updateItemResult, Action onUpdateSucceeded)
		{
			updateItemResult.HandleWithNotCompleted(completedResult => onUpdateSucceeded(),
				failedResult =>
				{
					try
					{
						failedResult.RethrowException();
					}
					catch (TransactionAbortedException transactionAbortedException)
					{
						Logger.Warn(StringHelper.Format("Persisting of item has failed (excluding of item because vial was not found on expected position)."), transactionAbortedException);
					}

					DosingProcessState = new DosingProcessState(DosingProcessState.DosingProcessStep, DosingProcessAbortReason.PersistingFailed);
					CallOnFinished(SubstanceProcessorRoundOutcome.DosingAborted);
				});
		}

		/// <summary>
		/// Example: with 3 jobs, an exclusion at index 2 makes the index 3, so AreAllJobsFinished
		/// is true and the round completes. Otherwise the machine re-enters MovingToVial for the
		/// next job.
		/// </summary>
		private void OnExcludedAfterNoVialDetected()
		{
			lock (_lock)
			{
				_indexOfCurrentJob++;
			}

			if (AreAllJobsFinished)
			{
				MoveDosingLiftToHomeIfNecessaryAndCallOnFinished(SubstanceProcessorRoundOutcome.AllJobsCompleted);
				return;
			}

			FireTrigger(Trigger.MovingToVialAfterItemExcluded);
		}

		/// <summary>
		/// Builds the dosing process from the current job's target weight and tolerances, the
		/// ionizer setting, the last-job flag and the head type. The same exclusion handler is
		/// passed for both exclusion callbacks.
		/// </summary>
		private void OnDosing()
		{
			PersistDosingResult persistDosingResult;
			AntistaticConfiguration antistaticConfiguration;
			SubstanceProcessorJob currentJob;
			bool isLastJob;
			DosingProcessType dosingProcessType;
			DosingProcessState = new DosingProcessState(DosingProcessStep.Initializing);
			lock (_lock)
			{
				antistaticConfiguration = new AntistaticConfiguration(_substanceProcessConfiguration.IsIonizerEnabled);
				currentJob = CurrentJob;
				isLastJob = IsLastJob;
				dosingProcessType = _dosingHeadType == DosingHeadType.Powder ? DosingProcessType.Powder : DosingProcessType.Liquid;

				// The static detection result is ignored. Only the dosing result is persisted.
				persistDosingResult = (staticDetectionResult, dosingProcessResult, onPersisted) => PersistJobResult(dosingProcessResult, onPersisted);
				_process = _dosingProcessCreator.CreateDosingProcess(dosingProcessType, currentJob.TargetWeight, currentJob.LowerTolerance, currentJob.UpperTolerance, antistaticConfiguration, isLastJob, true, DosingLiftAction.MoveToHome, _substanceProcessConfiguration.DosingPositionConfiguration, _dosingHeadType, _dosingHeadId, persistDosingResult, ExcludeJobWhileDosing, ExcludeJobWhileDosing, _reservationHandlers, false);

				_process.CurrentStepChanged += OnProcessCurrentStepChanged;
				_process.CurrentStepsStateChanged += OnProcessCurrentStepsStateChanged;
			}

			// Execution is queued, so it starts after the Dosing entry action and its transition
			// have finished.
			BlUtilities.Task.QueueBusinessTask(
				() =>
				{
					IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process;
					lock (_lock)
					{
						process = _process;
						// Reads _process again when invoked, so it cancels whichever process is
						// current at the moment of cancellation.
						_cancelAction = () =>
						{
							lock (_lock)
							{
								process = _process;
							}

							process.Cancel();
						};
					}

					process.Execute(OnDosingProcessFinished);
				},
				"SampleChangerSubstanceProcessor.OnDosing");
		}

		/// <summary>
		/// Flags that the current job has dosed substance before forwarding the result with its job
		/// id and current position. This makes the job count as done even if the process is later
		/// canceled.
		/// </summary>
		private void PersistJobResult(DosingProcessResult dosingProcessResult, AsyncCallback onPersisted)
		{
			_lastProcessedVialPosition = SubstanceProcessorStatus.SampleChangerPosition;

			Action<Guid, DosingProcessResult, int, AsyncCallback> persistJobResult;
			SubstanceProcessorJob currentJob;
			lock (_lock)
			{
				persistJobResult = _persistJobResult;
				_hasCurrentJobAlreadyDosedSubstance = true;
			}

			currentJob = CurrentJob;
			persistJobResult(currentJob.Id, dosingProcessResult, SubstanceProcessorStatus.SampleChangerPosition, onPersisted);
		}

		/// <summary>
		/// Sets the same flag as PersistJobResult, so a job excluded during dosing is skipped after
		/// a cancel or pause rather than dosed again.
		/// </summary>
		private void ExcludeJobWhileDosing(string exclusionCommentResourceKey, AsyncCallback onExcluded)
		{
			_lastProcessedVialPosition = SubstanceProcessorStatus.SampleChangerPosition;

			Action<Guid, string, int, AsyncCallback> excludeJob;
			SubstanceProcessorJob currentJob;
			lock (_lock)
			{
				excludeJob = _excludeJob;
				_hasCurrentJobAlreadyDosedSubstance = true;
			}

			currentJob = CurrentJob;
			excludeJob(currentJob.Id, exclusionCommentResourceKey, SubstanceProcessorStatus.SampleChangerPosition, onExcluded);
		}

		/// <summary>
		/// Clears the cancel action, marks that a dose happened this round, publishes Finished, and
		/// unsubscribes from the process before choosing what follows.
		/// </summary>
		private void OnDosingProcessFinished(ProcessOutcome processOutcome)
		{
			IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process;
			lock (_lock)
			{
				_cancelAction = null;
				_hasAlreadyBeenDosed = true;
				process = _process;
			}

			// An abort for an unstable captured weight, or for a target plus tare above balance
			// capacity, that happens outside any step is published without an abort reason.
			if (process.AbortReason != null && process.CurrentStepIdentifier == null && (process.AbortReason.GetValueOrDefault() == DosingProcessAbortReason.CaptureWeightNotStable || process.AbortReason.GetValueOrDefault() == DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity))
			{
				DosingProcessState = new DosingProcessState(DosingProcessStep.Finished, null);
			}
			else
			{
				DosingProcessState = new DosingProcessState(DosingProcessStep.Finished, process.AbortReason);
			}

			process.CurrentStepChanged -= OnProcessCurrentStepChanged;
			process.CurrentStepsStateChanged -= OnProcessCurrentStepsStateChanged;

			lock (_lock)
			{
				// Example: a process canceled before persisting leaves the index unchanged, so the
				// same job runs again after Resume.
				if (processOutcome == ProcessOutcome.Success || _hasCurrentJobAlreadyDosedSubstance)
				{
					_indexOfCurrentJob++;
					_hasCurrentJobAlreadyDosedSubstance = false;
				}
			}

			switch (processOutcome)
			{
				case ProcessOutcome.Success:
					DecideNextStateAfterDosing(false);
					break;
				case ProcessOutcome.Canceled:
					DecideNextStateAfterDosing(true);
					break;
				// The two abort reasons handled above continue with the next job, as after a
				// cancel. Any other abort ends the round as DosingAborted unless no jobs remain.
				case ProcessOutcome.Abort:
					if (process.CurrentStepIdentifier == null && (process.AbortReason == DosingProcessAbortReason.CaptureWeightNotStable || process.AbortReason == DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity))
					{
						DecideNextStateAfterDosing(true);
					}
					else
					{
						DecideNextStateAfterDosingAbort();
					}

					break;
				case ProcessOutcome.Exception:
					CallOnFinished(process.Exception);
					break;
				default:
					throw new NotSupportedException(StringHelper.Format("Value '{0}' of '{1}' is not known.", processOutcome, typeof(ProcessOutcome)));
			}
		}

		/// <summary>
		/// From Dosing, NotAllSamplesFinished leads to MovingToVial. From PausePendingAfterDosing,
		/// it leads to WaitingForResumeBeforeMovingToNextVial.
		/// </summary>
		private void DecideNextStateAfterDosing(bool jobWasCanceledOrAborted)
		{
			DecideNextStateAfterDosingFinished(jobWasCanceledOrAborted, () => FireTrigger(Trigger.NotAllSamplesFinished));
		}

		private void DecideNextStateAfterDosingAbort()
		{
			DecideNextStateAfterDosingFinished(true, () => CallOnFinished(SubstanceProcessorRoundOutcome.DosingAborted));
		}

		/// <summary>
		/// When no job remains the round completes as AllJobsCompleted, with the lift first moved
		/// home only if the flag is set and the last job was canceled or aborted. Otherwise the
		/// given handler runs.
		/// </summary>
		private void DecideNextStateAfterDosingFinished(bool jobWasCanceledOrAborted, Action handleNotAllSamplesFinished)
		{
			if (AreAllJobsFinished)
			{
				if (_moveLiftToHomeIfAllJobsCompletedAfterDosingWasCanceledOrAborted && jobWasCanceledOrAborted)
				{
					MoveDosingLiftToHomeAndCallOnFinished(SubstanceProcessorRoundOutcome.AllJobsCompleted);
				}
				else
				{
					CallOnFinished(SubstanceProcessorRoundOutcome.AllJobsCompleted);
				}
			}
			else
			{
				handleNotAllSamplesFinished();
			}
		}

		/// <summary>
		/// A step without a public counterpart, or a null step, leaves DosingProcessState
		/// unchanged.
		/// </summary>
		private void OnProcessCurrentStepChanged(object sender, EventArgs eventArgs)
		{
			DosingProcessStepIdentifier? dosingProcessStepIdentifier;
			lock(_lock)
			{
				dosingProcessStepIdentifier = _process.CurrentStepIdentifier;
			}

			DosingProcessStep? dosingProcessStep = GetStepStateFromStep(dosingProcessStepIdentifier);
			if (dosingProcessStep.HasValue)
			{
				DosingProcessState = new DosingProcessState(dosingProcessStep.GetValueOrDefault());
			}
		}

		/// <summary>
		/// Returns null for a missing step and throws for an identifier not listed. Dose steps are
		/// refined by their current sub-state.
		/// </summary>
		[CanBeNull]
		private DosingProcessStep? GetStepStateFromStep(DosingProcessStepIdentifier? stepIdentifier)
		{
			if (stepIdentifier != null)
			{
				switch (stepIdentifier.GetValueOrDefault())
				{
					case DosingProcessStepIdentifier.CreateBuildPressureStep:
					case DosingProcessStepIdentifier.SuspendAutomaticPressureReleaseStep:
						return DosingProcessStep.BuildingPressure;
					case DosingProcessStepIdentifier.PreparationStep:
						return DosingProcessStep.Preparing;
					case DosingProcessStepIdentifier.TareStep:
						return DosingProcessStep.Taring;
					case DosingProcessStepIdentifier.MoveLiftToDosingPositionStep:
						return DosingProcessStep.MovingLiftToDosingPosition;
					case DosingProcessStepIdentifier.TapStep:
						return DosingProcessStep.Taping;
					case DosingProcessStepIdentifier.PowderDoseStep:
						return GetDoseStep();
					case DosingProcessStepIdentifier.LiquidDoseStep:
						return GetDoseStep();
					case DosingProcessStepIdentifier.PersistDosingResultStep:
					case DosingProcessStepIdentifier.ResumeAutomaticPressureReleaseStep:
						return DosingProcessStep.PersistingResult;
					case DosingProcessStepIdentifier.CompletionStep:
						return DosingProcessStep.Completing;
					case DosingProcessStepIdentifier.OpenAutoDoorsStep:
						return DosingProcessStep.OpeningAutoDoors;
					case DosingProcessStepIdentifier.CleanupDoseStepDecision:
					case DosingProcessStepIdentifier.DoseStepCleanupStep:
					case DosingProcessStepIdentifier.CleanupPersistDosingResultStepDecision:
					case DosingProcessStepIdentifier.PersistDosingResultStepCleanupStep:
					case DosingProcessStepIdentifier.CleanupTareStepDecision:
					case DosingProcessStepIdentifier.TareStepCleanupStep:
					case DosingProcessStepIdentifier.AbortStepResumeAutomaticPressureRelease:
					case DosingProcessStepIdentifier.AbortStep:
						return DosingProcessStep.Aborting;
				}
			}
			else
			{
				return null;
			}

			throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not known.", stepIdentifier, typeof(DosingProcessStepIdentifier)));
		}

		/// <summary>
		/// Sub-state changes matter only inside a dose step, where they switch between Dosing and
		/// CapturingWeight. The setter drops repeats.
		/// </summary>
		private void OnProcessCurrentStepsStateChanged(object sender, EventArgs e)
		{
			DosingProcessStepIdentifier? dosingProcessStepIdentifier;
			lock (_lock)
			{
				dosingProcessStepIdentifier = _process.CurrentStepIdentifier;
			}

			if (dosingProcessStepIdentifier == DosingProcessStepIdentifier.LiquidDoseStep || dosingProcessStepIdentifier == DosingProcessStepIdentifier.PowderDoseStep)
			{
				DosingProcessStep doseStep = GetDoseStep();
				DosingProcessState = new DosingProcessState(doseStep);
			}
		}

		/// <summary>
		/// The cast assumes the current step is a dose step. Both callers reach this method only
		/// for dose step identifiers.
		/// </summary>
		private DosingProcessStep GetDoseStep()
		{
			IStepState<DoseStepState> currentStep = (IStepState<DoseStepState>)_process.CurrentStep;
			DoseStepState state = currentStep.State;

			switch (state)
			{
				case DoseStepState.Dose:
					return DosingProcessStep.Dosing;
				case DoseStepState.CaptureWeight:
					return DosingProcessStep.CapturingWeight;

			}

			throw new NotSupportedException(StringHelper.Format("Value '{0}' of '{1}' is not known.", currentStep.State, typeof(DoseStepState)));
		}

		/// <summary>
		/// The counter is decremented on every outcome. Successful or aborted adjustments reset it
		/// and continue to MovingToVial. Cancel and failure outcomes stop and wait with
		/// AdjustmentFailed.
		/// </summary>
		private InternalSubstanceProcessorState DetermineNextStateAfterExecutingInternalAdjustmentBeforeMovingToNextVial(AdjustmentOutcome adjustmentOutcome)
		{
			_remainingTriesToStartInternalAdjustment--;
			switch (adjustmentOutcome)
			{
				case AdjustmentOutcome.Executed:
				case AdjustmentOutcome.PassedWithWarning:
				case AdjustmentOutcome.Aborted:
					InititialzeRemainingTriesToStartInternalAdjustment();
					return InternalSubstanceProcessorState.MovingToVial;
				case AdjustmentOutcome.Canceled:
				case AdjustmentOutcome.CanceledInvalidPreload:
				case AdjustmentOutcome.Failed:
				case AdjustmentOutcome.FailedOutOfTolerance:
				case AdjustmentOutcome.AdjustmentPreparationFailed:
				case AdjustmentOutcome.Suppressed:
				case AdjustmentOutcome.CanceledBecauseOfCurrentFullAdjustmentBeingArranged:
				case AdjustmentOutcome.AbortedBecauseOfFullAdjustmentPrecondtionsNotCompatibleWithParallelExecutionOfAdjustments:
					_substanceProcessorPausedReason = SubstanceProcessorPausedReason.AdjustmentFailed;
					return InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial;
				// Unmet start conditions are retried while attempts remain. Example: 3→2 and 2→1
				// retry, but 1→0 waits with AdjustmentFailed.
				case AdjustmentOutcome.FullAdjustmentStartConditionsNotFullfilled:
				case AdjustmentOutcome.AbortedBecauseOfPreviousAdjustmentAbort:
					if (_remainingTriesToStartInternalAdjustment > 0)
					{
						return InternalSubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial;
					}

					_substanceProcessorPausedReason = SubstanceProcessorPausedReason.AdjustmentFailed;
					return InternalSubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial;
				default:
					var message = string.Format(CultureInfo.InvariantCulture, "Unexpected adjustment outcome: {0}", adjustmentOutcome);
					throw new InvalidOperationException(message);
			}
		}

		/// <summary>
		/// Shared by both adjustment states. The sample changer is moved to position 0 before the
		/// adjustment starts, so a reservation must exist.
		/// </summary>
		private void OnExecutingInternalAdjustment()
		{
			Logger.Debug("OnExecutingInternalAdjustment()");
			Guid sampleChangerReservationId;
			lock (_lock)
			{
				if (_sampleChangerReserver.Reservation == Guid.Empty)
				{
					throw new InvalidOperationException("No sample changer reservation id");
				}

				sampleChangerReservationId = _sampleChangerReserver.Reservation;
			}

			_sampleChangerService.MoveToVialPosition(sampleChangerReservationId, 0,
					moveResult => moveResult.HandleWithNotCompleted(completedResult => OnMoveToHomeFinished(completedResult.Result),
						faultedResult =>
						{
							try
							{
								faultedResult.RethrowException();
							}
							catch (SpectraException exception)
							{
								CallOnFinished(exception);
							}
						}));
		}

		/// <summary>
		/// Strong resistance is reported through the normal finish trigger as
		/// AdjustmentPreparationFailed. A Canceled result throws, because no cancel action is set
		/// for this move.
		/// </summary>
		private void OnMoveToHomeFinished(SampleChangerMoveResult sampleChangerMoveResult)
		{
			switch (sampleChangerMoveResult)
			{
				case SampleChangerMoveResult.Positioned:
					StartInternalAdjustment();
					break;
				case SampleChangerMoveResult.Canceled:
					throw new InvalidOperationException("Unexpected move sample changer to home position canceled.");
				case SampleChangerMoveResult.TooStrongResistanceError:
					FireInternalAdjustmentFinishedTrigger(AdjustmentOutcome.AdjustmentPreparationFailed);
					break;

				default:
					throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not known.", sampleChangerMoveResult, typeof(SampleChangerMoveResult)));
			}
		}

		/// <summary>
		/// Before moving, the completion interaction is always suppressed. The canceled-unstable
		/// and zero-drift interaction is suppressed on the first two attempts (3 and 2 remaining),
		/// and not on the third.
		/// </summary>
		private void StartInternalAdjustment()
		{
			var suppressUserInteractions = SuppressUserInteractions.None;

			if (InternalState == InternalSubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial)
			{
				suppressUserInteractions = suppressUserInteractions | SuppressUserInteractions.AdjustmentCompletion;
				if (_remainingTriesToStartInternalAdjustment > 1)
				{
					suppressUserInteractions = suppressUserInteractions | SuppressUserInteractions.CanceledUnstableAndSecondZeroDrift;
				}
			}

			if (!_adjustmentLauncher.IsExecuting)
			{
				StartInternalAdjustment(suppressUserInteractions);
			}
			else
			{
				// A running adjustment is stopped, with its pending cancel request answered false,
				// and the new one starts in the stop callback.
				_adjustmentLauncher.AnswerCancelRequest(false);
				_adjustmentLauncher.StopAdjustment(() => StartInternalAdjustment(suppressUserInteractions));
			}
		}

		private void StartInternalAdjustment(SuppressUserInteractions suppressUserInteractions)
		{
			// The finish callback queues the outcome onto the business worker as the parameterized
			// trigger.
			_adjustmentLauncher.StartInternalAdjustmentWithLimitedPreconditionCheck(_adjustmentTriggerHandler.CurrentTrigger, suppressUserInteractions, FireInternalAdjustmentFinishedTrigger);
		}

		private static void StateMachineOnTransitioned(StateMachine<InternalSubstanceProcessorState, Trigger>.Transition transition)
		{
			Logger.DebugFormat("Trigger {0} in SampleChangerSubstanceProcessor from {1} to {2}.", transition.Trigger,
				transition.Source, transition.Destination);
		}

		private static void StateMachineOnUnhandledTrigger(InternalSubstanceProcessorState state, Trigger trigger)
		{
			Logger.DebugFormat("Unhandled trigger {0} in SampleChangerSubstanceProcessor {1}.", trigger, state);
		}

		/// <summary>
		/// Queuing lets callbacks running on other threads, or inside entry actions, fire triggers
		/// only after the current transition has completed.
		/// </summary>
		private void FireTrigger(Trigger trigger)
		{
			BlUtilities.Task.QueueBusinessTask(
				() => _stateMachine.Fire(trigger),
				"SampleChangerSubstanceProcessor.StateMachineFire"
			);
		}

		private void FireInternalAdjustmentFinishedTrigger(AdjustmentOutcome adjustmentOutcome)
		{
			BlUtilities.Task.QueueBusinessTask(
				() => _stateMachine.Fire(_internalAdjustmentFinishedTrigger, adjustmentOutcome),
				"SampleChangerSubstanceProcessor.StateMachineFireInternalAdjustmentFinishedTrigger"
			);
		}

		private void CallOnFinished(SubstanceProcessorRoundOutcome substanceProcessorRoundOutcome)
		{
			CallOnFinished(substanceProcessorRoundOutcome, SubstanceProcessorRoundFailure.None);
		}

		/// <summary>
		/// Order matters: release the reservations, queue the return to Initial, then take and
		/// clear onFinished under the lock and notify it outside the lock.
		/// </summary>
		private void CallOnFinished(SubstanceProcessorRoundOutcome substanceProcessorRoundOutcome, SubstanceProcessorRoundFailure substanceProcessorRoundFailure)
		{
			ReleaseResourcesAndInvokeOnCanceledCallback();

			FireTrigger(Trigger.AllSamplesFinished);

			var processingOutcome = new SubstanceProcessingOutcome(substanceProcessorRoundOutcome, substanceProcessorRoundFailure);

			AsyncCallback<SubstanceProcessingOutcome> onFinished;
			lock (_lock)
			{
				onFinished = _onFinished;
				_onFinished = null;
			}

			AsyncResult<SubstanceProcessingOutcome>.NotifyCompleted(onFinished, processingOutcome);
		}

		/// <summary>
		/// Same sequence as the outcome overload, but it notifies a fault, and only if a callback
		/// is still registered.
		/// </summary>
		private void CallOnFinished(Exception exception)
		{
			ReleaseResourcesAndInvokeOnCanceledCallback();

			FireTrigger(Trigger.AllSamplesFinished);

			AsyncCallback<SubstanceProcessingOutcome> onFinished;
			lock (_lock)
			{
				onFinished = _onFinished;
				_onFinished = null;
			}

			if (onFinished != null)
			{
				AsyncResult<SubstanceProcessingOutcome>.NotifyFaulted(onFinished, exception);
			}
		}

		private void OnReserveResourcesForProcess()
		{
			ReserveResources(_processResourcesReserver, "processResourcesReserver");
		}

		private void OnReserveResourcesToPrepareInternalAdjustment()
		{
			ReserveResources(_adjustmentPreparationResourcesReserver, "_adjustmentPreparationResourcesReserver");
		}

		/// <summary>
		/// Success fires ReserveResourcesFinished directly, because this callback already runs as
		/// part of the reservation flow. Any SpectraException becomes a
		/// SpectraOperationRefusedException naming the reserver, unless it already is one.
		/// </summary>
		private void ReserveResources(IResourcesReserver resourcesReserver, string reserverDescription)
		{
			resourcesReserver.ReserveResources(
				reservationResult => reservationResult.HandleWithNotCompleted(completedResult => _stateMachine.Fire(Trigger.ReserveResourcesFinished),
					failedResult =>
					{
						try
						{
							failedResult.RethrowException();
						}
						catch (SpectraException spectraException)
						{
							var spectraOperationRefusedException = spectraException as SpectraOperationRefusedException ?? 
								new SpectraOperationRefusedException(StringHelper.Format("Resource reservation has failed for '{0}'.", reserverDescription), spectraException);

							CallOnFinished(spectraOperationRefusedException);
						}
					}));
		}

		/// <summary>
		/// The deferred cancel callbacks run after both reservers are released, so callers see the
		/// resources free.
		/// </summary>
		private void ReleaseResourcesAndInvokeOnCanceledCallback()
		{
			Action onCanceled;
			lock (_lock)
			{
				_cancelAction = null;
				onCanceled = _onCanceled;
				_onCanceled = null;
			}

			_processResourcesReserver.ReleaseReservations();
			_adjustmentPreparationResourcesReserver.ReleaseReservations();

			onCanceled.InvokeIfNotNull();
		}

		/// <summary>
		/// The lift is moved home only if a dosing process ran in this round.
		/// </summary>
		private void MoveDosingLiftToHomeIfNecessaryAndCallOnFinished(SubstanceProcessorRoundOutcome originalSubstanceProcessorRoundOutcome)
		{
			if (_hasAlreadyBeenDosed)
			{
				MoveDosingLiftToHomeAndCallOnFinished(originalSubstanceProcessorRoundOutcome);
			}
			else
			{
				CallOnFinished(originalSubstanceProcessorRoundOutcome);
			}
		}

		/// <summary>
		/// Builds go-home reservation handlers from the module, lift and antistatic reservers of
		/// the dosing handlers, and runs a process that cannot be canceled.
		/// </summary>
		private void MoveDosingLiftToHomeAndCallOnFinished(SubstanceProcessorRoundOutcome originalSubstanceProcessorRoundOutcome)
		{
			var reservationHandlers = new PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess.ReservationHandlers(_reservationHandlers.DosingModuleReserver, _reservationHandlers.DosingLiftReserver, _reservationHandlers.AntistaticReserver);
			IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> dosingLiftProcess = _gotoHomeProcessFactory.CreateNotCancelableProcess(reservationHandlers);

			dosingLiftProcess.Execute(dosingLiftOutcome => OnMoveDosingLiftToHomeFinished(dosingLiftProcess, dosingLiftOutcome, originalSubstanceProcessorRoundOutcome));
		}

		/// <summary>
		/// Success keeps the original outcome. A decoupling or lift movement abort adds a failure
		/// reason. A cancel, or any other abort reason, throws.
		/// </summary>
		private void OnMoveDosingLiftToHomeFinished(IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> process, ProcessOutcome processOutcome, SubstanceProcessorRoundOutcome substanceProcessorRoundOutcome)
		{
			switch (processOutcome)
			{
				case ProcessOutcome.Success:

					CallOnFinished(substanceProcessorRoundOutcome);
					break;
				case ProcessOutcome.Canceled:

					throw new InvalidOperationException("Move dosing lift to home position was unexpected canceled.");
				case ProcessOutcome.Abort:

					switch (process.AbortReason)
					{
						case GoToHomeProcessAbortReason.DecouplingError:
							CallOnFinished(substanceProcessorRoundOutcome, SubstanceProcessorRoundFailure.MoveToHomeFailedWithDecouplingError);
							break;
						case GoToHomeProcessAbortReason.LiftMovementError:
							CallOnFinished(substanceProcessorRoundOutcome, SubstanceProcessorRoundFailure.MoveToHomeFailedWithLiftBlocked);
							break;
						default:
							throw new InvalidOperationException(StringHelper.Format("Unexpected substance processing abort reason '{0}'.", process.AbortReason));
					}
					break;

				case ProcessOutcome.Exception:

					CallOnFinished(process.Exception);
					break;

				default:
					throw new NotSupportedException(StringHelper.Format("Value '{0}' of '{1}' is not known.", processOutcome, typeof(ProcessOutcome)));
			}
		}

		/// <summary>
		/// Null when no job remains or when the current job has no fixed position. In both cases
		/// OnMovingToVial searches instead.
		/// </summary>
		[CanBeNull]
		private int? NextSamplePosition
		{
			get
			{
				SubstanceProcessorJob substanceProcessorJob;
				lock (_lock)
				{
					if (_indexOfCurrentJob >= _jobs.Count)
					{
						int? returnValue = null;
						return returnValue;
					}

					substanceProcessorJob = _jobs[_indexOfCurrentJob];
				}

				return substanceProcessorJob.SamplePosition;
			}
		}

		[NotNull]
		private SubstanceProcessorJob CurrentJob
		{
			get
			{
				SubstanceProcessorJob substanceProcessorJob;
				lock (_lock)
				{
					if (_indexOfCurrentJob < _jobs.Count)
					{
						substanceProcessorJob = _jobs[_indexOfCurrentJob];
					}
					else
					{
						substanceProcessorJob = _noSubstanceProcessorJob;
					}
				}

				return substanceProcessorJob;
			}
		}

		/// <summary>
		/// Equivalent to index ≥ count. Example: with 3 jobs, index 3 gives true and index 2 gives
		/// false. An empty list is finished at once.
		/// </summary>
		private bool AreAllJobsFinished
		{
			get
			{
				bool allJobsAreFinished;
				lock (_lock)
				{
					allJobsAreFinished = _indexOfCurrentJob + 1 > _jobs.Count;
				}

				return allJobsAreFinished;
			}
		}

		/// <summary>
		/// True only at index count−1, and passed to the dosing process being created.
		/// </summary>
		private bool IsLastJob
		{
			get
			{
				bool isLastJob;
				lock (_lock)
				{
					isLastJob = _indexOfCurrentJob + 1 == _jobs.Count;
				}

				return isLastJob;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only removes the trigger handler subscription. The _disposed flag makes repeated calls
		/// harmless.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				_disposed = true;
				_adjustmentTriggerHandler.PropertyChanged -= OnAdjustmentTriggerHandlerPropertyChanged;
			}
		}
		#endregion
	}
}
