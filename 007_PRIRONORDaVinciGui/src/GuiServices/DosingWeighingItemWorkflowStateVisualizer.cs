/*
 * Shows dosing-specific workflow feedback in the GUI. It subscribes to the dosing workflow's
 * state-change and dosing-head-connected events, moves their handling onto the GUI worker, and
 * takes the shared service lock before reading workflow state. On a state change it checks whether
 * a solution workflow is waiting for spillover confirmation, asks the user once per pending
 * confirmation whether to continue or cancel the item, and then requests a refresh. When a dosing
 * head connects it warns about a missing liquid tolerance profile outside administration mode. The
 * event subscriptions made in the constructor are removed in ReleaseResources.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Localization;
    using log4net;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Gui;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    /// <summary>
    /// The guidance and status bar overrides return empty text and a warning mode, so this
    /// visualizer adds no guidance or status text of its own.
    /// </summary>
    public class DosingWeighingItemWorkflowStateVisualizer : WeighingItemWorkflowStateVisualizer
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTaskGuiService));
        private readonly IDosingWeighingItemWorkflow _weighingItemWorkflow;
        private readonly IDosingValidationErrorVisualizer _validationErrorVisualizer;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;

        /// <summary>
        /// Set while a spillover message box is open, so repeated state changes during
        /// WaitingForUserForConfirmation do not stack further boxes. It is cleared in the box's
        /// result callback.
        /// </summary>
        private bool _waitingForSpilloverConfirmation;
        private readonly IDaVinciApplication _daVinciApplication;

        public DosingWeighingItemWorkflowStateVisualizer(
            IDosingWeighingItemWorkflow weighingItemWorkflow,
            IWorker guiWorker,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            ITimerFactory timerFactory,
            ILocalization localization,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            IDaVinciApplication daVinciApplication)
            : base(weighingItemWorkflow, guiWorker, statusBarService, messageBoxGuiService)
        {
            _weighingItemWorkflow = weighingItemWorkflow.ThrowIfNull("weighingItemWorkflow");
            _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");

            // Built here rather than injected, and shares the GUI worker and status bar service
            // that are also passed to the base class.
            _validationErrorVisualizer = new DosingValidationErrorVisualizer(guiWorker, weighingTaskApplicationFacade, statusBarService, timerFactory, localization);

            // Both subscriptions are removed in ReleaseResources. Until then the workflow holds a
            // reference to this visualizer and keeps calling it.
            _weighingItemWorkflow.StateChanged += OnWeighingItemWorkflowStateChanged;
            _weighingItemWorkflow.DosingHeadConnected += OnWeighingItemWorkflowDosingHeadConnected;
        }

        public override string GuidanceImagePath
        {
            get { return string.Empty; }
        }

        public override string GuidanceInstruction
        {
            get { return string.Empty; }
        }

        public override string GuidanceInstructionComment
        {
            get { return string.Empty; }
        }

        public override StatusBarMode StatusBarMode
        {
            get { return StatusBarMode.Warning; }
        }

        public override string StatusBarMessage
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Can be called from any thread. Off the GUI thread it re-queues itself on the GUI worker
        /// with the same arguments and returns, so the cast and the display only run on the GUI
        /// thread. validationErrors must be a List&lt;DosingWorkflowValidationError&gt;; any other
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public override void ValidationFailed(object validationErrors, Action startCallback, Action endCallback)
        {
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() =>
                    ValidationFailed(validationErrors, startCallback, endCallback));
                return;
            }

            var castValidationErrors = (List<DosingWorkflowValidationError>)validationErrors;
            _validationErrorVisualizer.ShowValidationErrors(castValidationErrors, startCallback, endCallback);
        }

        private void OnWeighingItemWorkflowStateChanged(object sender, EventArgs e)
        {
            // Runs on whatever thread raised the event. CheckForSolutionSpillover re-queues itself
            // on the GUI worker when needed.
            CheckForSolutionSpillover();
            FireRefreshRequired();
        }

        private void CheckForSolutionSpillover()
        {
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(CheckForSolutionSpillover);
                return;
            }

            // Only solution workflows are checked for spillover. For any other dosing workflow the
            // cast yields null and the lock scope below does nothing.
            var solutionWorkflow = _weighingItemWorkflow as ISolutionWeighingItemWorkflow;

            // Holding the service lock keeps the state read and the flag update consistent with
            // other code that takes ServiceLock.Instance.
            using (new LockScope(ServiceLock.Instance))
            {
                if (solutionWorkflow != null && solutionWorkflow.State == SolutionWeighingItemWorkflowState.WaitingForUserForConfirmation)
                {
                    if (!_waitingForSpilloverConfirmation)
                    {
                        _waitingForSpilloverConfirmation = true;
                        var targetWeight = solutionWorkflow.TargetWeightSolvent.Format("---");
                        // Yes is the primary action and continues dosing; No cancels the item. The
                        // second text area is styled as destructive.
                        MessageBoxGuiService.ShowSmallMessageBox(
                            title: "{AutomatedDosingWeighingItemWorkflowSpilloverDetectedTitle}".Translate(),
                            icon: MessageBoxIcon.Information,
                            primaryWorkaction: Workaction.Yes,
                            workactions: new[] { Workaction.No },
                            content:
                                new[]
                                {
                                    new TextArea(
                                        new TextElement(
                                            "{AutomatedDosingWeighingItemWorkflowSpilloverDetectedMessage}".Translate(targetWeight),
                                            0,
                                            TextStyle.Normal)),
                                    new TextArea(
                                        new TextElement(
                                            "{AutomatedDosingWeighingItemWorkflowSpilloverDetectedDetails}".Translate(),
                                            1,
                                            TextStyle.Destructive))
                                },
                            resultCallback: wa =>
                                {
                                    // The callback runs later, after the user has chosen, when the
                                    // outer lock scope has already ended, so it takes the lock
                                    // again.
                                    using (new LockScope(ServiceLock.Instance))
                                    {
                                        if (wa == Workaction.Yes)
                                        {
                                            // Continuing can report validation errors. They are
                                            // routed through ValidationFailed with empty start and
                                            // end callbacks, which moves the display onto the GUI
                                            // thread.
                                            solutionWorkflow.ContinueAfterSpilloverDetection(
                                                validationErrors => ValidationFailed(validationErrors, () => { }, () => { }));
                                        }
                                        else
                                        {
                                            solutionWorkflow.CancelItemAfterSpilloverDetection(OnCurrentItemCanceledAfterSpilloverDetection);
                                        }
                                    }

                                    // Reset after either choice, so a later
                                    // WaitingForUserForConfirmation state can raise a new box.
                                    _waitingForSpilloverConfirmation = false;
                                });
                    }
                }
            }
        }

        /// <summary>
        /// Completion handler for the cancel. A completed result needs nothing. A failed result is
        /// rethrown so its exception type can be matched. Only a TransactionAbortedException is
        /// logged as a warning and reported through the persistence warning; any other exception
        /// propagates out of the handler.
        /// </summary>
        private void OnCurrentItemCanceledAfterSpilloverDetection(AsyncResult cancelResult)
        {
            cancelResult.HandleWithNotCompleted(
                        completedResult => { },
                        failedResult =>
                            {
                                try
                                {
                                    failedResult.RethrowException();
                                }
                                catch (TransactionAbortedException exception)
                                {
                                    Logger.Warn(
                                        "Persisting of item has failed (Excluding of Items) after CancelItemAfterSpilloverDetection.",
                                        exception);

                                    _dosingProcessFailureVisualizer.ShowPersistenceWarning();
                                }
                            });
        }

        /// <summary>
        /// Moves to the GUI worker like the other handlers, then reads the precondition validation
        /// errors while holding the service lock.
        /// </summary>
        private void OnWeighingItemWorkflowDosingHeadConnected(object sender, EventArgs eventArgs)
        {
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() =>
                    OnWeighingItemWorkflowDosingHeadConnected(sender, eventArgs));
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                var validationErrors = _weighingItemWorkflow.PreconditionState.ValidationErrors;
                // The missing-profile box is suppressed in the Administration operation state. In
                // any other state it is shown each time a head connects while the error is
                // present.
                if (validationErrors.Contains(DosingWorkflowValidationError.LiquidToleranceProfileNotSpecified) &&
                    _daVinciApplication.OperationState != OperationState.Administration)
                {
                    ShowMessageBoxForLiquidToleranceProfileMissing();
                }
            }
        }

        private void ShowMessageBoxForLiquidToleranceProfileMissing()
        {
            // Information box with only a Close action, no primary action and no result callback,
            // so it only informs the user.
            MessageBoxGuiService.ShowSmallMessageBox(
                                title: "{LiquidToleranceProfileMissingMessageBoxTitle}".Translate(),
                                icon: MessageBoxIcon.Information,
                                primaryWorkaction: null,
                                workactions: new[] { Workaction.Close },
                                content: new List<TextArea>
                                               {
                                                   new TextArea(new TextElement("{LiquidToleranceProfileMissingMessageBoxMessage}".Translate(), 1, TextStyle.Normal)),
                                                   new TextArea(new TextElement("{LiquidToleranceProfileMissingCorrectiveActionMessageBoxMessage}".Translate(), 1, TextStyle.Normal))
                                               });
        }

        /// <summary>
        /// Calls the base release first, then removes both handlers that the constructor
        /// subscribed.
        /// </summary>
        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            _weighingItemWorkflow.StateChanged -= OnWeighingItemWorkflowStateChanged;
            _weighingItemWorkflow.DosingHeadConnected -= OnWeighingItemWorkflowDosingHeadConnected;
        }
    }
}
