/*
 * Turns a solution weighing workflow's state into GUI text and status bar content, extending the
 * dosing visualizer with solution-specific state groups and a taring hint with a cancel button
 * during manual solute taring. Each property reads workflow state inside a scope on the shared
 * service lock. The constructor subscribes to precondition changes, which call the base
 * UpdateProperties. ReleaseResources runs the base cleanup first and then removes that
 * subscription.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    public class SolutionWeighingItemWorkflowStateVisualizer: DosingWeighingItemWorkflowStateVisualizer
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SolutionWeighingItemWorkflowStateVisualizer));
        /// <summary>
        /// The same workflow object handed to the base constructor, kept under its solution type so
        /// State and IsManualSoluteTaring can be read.
        /// </summary>
        private readonly ISolutionWeighingItemWorkflow _solutionWeighingItemWorkflow;
        private readonly ILocalization _localization;

        public SolutionWeighingItemWorkflowStateVisualizer(
            ISolutionWeighingItemWorkflow weighingItemWorkflow, 
            IWorker guiWorker,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            ITimerFactory timerFactory,
            ILocalization localization,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            IDaVinciApplication daVinciApplication)
            : base(
            weighingItemWorkflow, 
            guiWorker,
            weighingTaskApplicationFacade,
            statusBarService,
            messageBoxGuiService,
            timerFactory,
            localization,
            dosingProcessFailureVisualizer,
            daVinciApplication)
        {
            // Guards the subscription two lines below, which would otherwise fail on a null
            // workflow.
            _solutionWeighingItemWorkflow = ParameterHelper.ThrowIfNull(weighingItemWorkflow, "weighingItemWorkflow");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");

            // Keeps this visualizer referenced by the workflow until ReleaseResources removes the
            // handler.
            _solutionWeighingItemWorkflow.PreconditionStateChanged += OnSolutionWorkflowPreconditionStateChanged;
        }

        /// <summary>
        /// Parameters are shown for confirmation only while the workflow is Idle or waiting for the
        /// user to confirm manual solute taring.
        /// </summary>
        public override bool ShowParametersForConfirmation
        {
            get 
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    // Both reads of State happen inside one lock scope, so they see the same state
                    // unless the workflow changes it without taking this lock.
                    return _solutionWeighingItemWorkflow.State == SolutionWeighingItemWorkflowState.Idle ||
                        _solutionWeighingItemWorkflow.State == SolutionWeighingItemWorkflowState.AwaitingManualSoluteTaringConfirmation;    
                }
            }
        }

        public override StatusBarMode StatusBarMode
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    // Hint mode is used while manual solute taring runs; otherwise the status bar
                    // stays in its initial mode.
                    return _solutionWeighingItemWorkflow.IsManualSoluteTaring ? StatusBarMode.Hint : StatusBarMode.Initial;
                }
            }
        }

        public override string StatusBarMessage
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    // Returns an empty string rather than null when not taring, unlike
                    // StatusBarButtonText.
                    return _solutionWeighingItemWorkflow.IsManualSoluteTaring ? _localization.Translate("{GlobalStatusBarMessageTaring}") : string.Empty;    
                }
            }
        }

        public override string StateText
        {
            get
            {
                SolutionWeighingItemWorkflowState state;
                // Only the state read is locked; the switch and the translations run after the
                // lock is released.
                using(new LockScope(ServiceLock.Instance))
                {
                    state = _solutionWeighingItemWorkflow.State;
                }

                // Dosing states map to the first text component, and settling, repeat weighing,
                // result, lift and taring-confirmation states map to the second. For example,
                // RepeatingSoluteWeighing yields the translated second component, and
                // WaitingForProcessingBegin yields no text.
                switch(state)
                {
                    case SolutionWeighingItemWorkflowState.Idle:
                    case SolutionWeighingItemWorkflowState.DosingControlVesselWeight:
                    case SolutionWeighingItemWorkflowState.StartingContinuousSoluteDosing:
                    case SolutionWeighingItemWorkflowState.DosingSoluteWithWaitingRepWeighing:
                    case SolutionWeighingItemWorkflowState.WaitingToResumeSoluteDosing:
                    case SolutionWeighingItemWorkflowState.DosingSoluteWithoutWaitingRepWeighing:
                    case SolutionWeighingItemWorkflowState.ResumingSoluteDosing:
                        return _localization.Translate("{SolutionWorkflowStateTextComponent1}");
                    case SolutionWeighingItemWorkflowState.PendingSoluteDosingSettledWeight:
                    case SolutionWeighingItemWorkflowState.RepeatingSoluteWeighing:
                    case SolutionWeighingItemWorkflowState.CalculatingResult:
                    case SolutionWeighingItemWorkflowState.WaitingForVesselLift:
                    case SolutionWeighingItemWorkflowState.AwaitingManualSoluteTaringConfirmation:
                        return _localization.Translate("{SolutionWorkflowStateTextComponent2}");
                    case SolutionWeighingItemWorkflowState.WaitingForProcessingBegin:
                        return string.Empty;
                    default:
                        // Any state value not listed above throws, so each new workflow state
                        // needs a case here before it can be displayed.
                        throw new InvalidOperationException("Unknown state: " + state);
                }
            }
        }

        public override string StatusBarButtonText
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    // Null when not taring, which goes with the null callback below.
                    return _solutionWeighingItemWorkflow.IsManualSoluteTaring ? _localization.Translate("{GlobalStatusBarButtonTextCancel}") : null;
                }
            }
        }

        public override Action StatusBarButtonCallback
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    // The taring check is made when the getter runs; the returned action does not
                    // check again when it is invoked later.
                    if (_solutionWeighingItemWorkflow.IsManualSoluteTaring)
                    {
                        return () =>
                                   {
                                       // Cancellation reports back through a callback, and a
                                       // completed result needs no handling.
                                       _solutionWeighingItemWorkflow.CancelCurrentItem((result) =>
                                           {
                                               result.HandleWithNotCompleted(
                                                   (completed) => { }, (notCompleted) =>
                                                                           {
                                                                               try
                                                                               {
                                                                                   // Rethrows the failure so it can be caught by type:
                                                                                   // SpectraException is logged, and any other
                                                                                   // exception type leaves the callback.
                                                                                   notCompleted.RethrowException();
                                                                               }
                                                                               catch (SpectraException e)
                                                                               {
                                                                                   Logger.Error("Cancel of SolutionWeighingItem workflow failed.", e);
                                                                               }
                                                                           });
                                           });
                                   };
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Any precondition change, whatever its old or new value, refreshes all displayed
        /// properties.
        /// </summary>
        private void OnSolutionWorkflowPreconditionStateChanged(object sender, StateChangedEventArgs<DosingWorkflowPreconditionState> stateChangedEventArgs)
        {
            UpdateProperties();
        }

        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            // Unsubscribing stops further precondition events from calling UpdateProperties on the
            // released visualizer.
            _solutionWeighingItemWorkflow.PreconditionStateChanged -= OnSolutionWorkflowPreconditionStateChanged;
        }
    }
}
