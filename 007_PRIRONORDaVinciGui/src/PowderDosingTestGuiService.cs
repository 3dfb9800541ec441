using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using EventHandler = System.EventHandler;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// <see cref="IPowderDosingTestGuiService"/> implementation.
    /// </summary>
    public class PowderDosingTestGuiService : IDisposable, IPowderDosingTestGuiService
    {
        /// <summary>
        /// The localization.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// The UI job queue.
        /// </summary>
        private readonly IUiJobQueue _uiJobQueue;

        /// <summary>
        /// A worker for the GUI.
        /// </summary>
        private readonly IWorker _guiWorker;

        /// <summary>
        /// The routine test service.
        /// </summary>
        private readonly IRoutineTestService _routineTestService;

        /// <summary>
        /// The routine test GUI service.
        /// </summary>
        private readonly IRoutineTestGuiService _routineTestGuiService;

        /// <summary>
        /// The powder dosing test factory.
        /// </summary>
        private readonly IPowderDosingTestFactory _powderDosingTestFactory;

        /// <summary>
        /// The Powder Dosing Test UI job factory.
        /// </summary>
        private readonly IPowderDosingTestUiJobFactory _powderDosingTestUiJobFactory;

        /// <summary>
        /// The message box GUI service.
        /// </summary>
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        /// <summary>
        /// The navigation root.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(PowderDosingTestGuiService));

        /// <summary>
        /// The active powder dosing test UI job.
        /// </summary>
        /// <remarks>
        /// <para>This is always null or a powder dosing test UI job created by 
        /// <see cref="CreateAndEnqueuePowderDosingTestJob"/>.</para>
        /// 
        /// <para>This job might be queued in the <see cref="IUiJobQueue"/> or it 
        /// can be active but the <see cref="PowderDosingTest"/> could have 
        /// already been completed. It will be <see langword="null"/> when there 
        /// is no <see cref="PowderDosingTest"/> running, 
        /// or in other words when there is nothing queued.</para>
        /// 
        /// <para>The PowderDosingTestGuiService observes the 
        /// <see cref="IRoutineTestService"/> to trigger the powder dosing test UI job.
        /// The PowderDosingTestGuiService only observes the execution, it
        /// does not track the execution. Therefore the execution
        /// and disposal is done within the powder dosing test UI job. 
        /// On cancellation, the job is removed from the queue and disposed.</para>
        /// </remarks>
        private IPowderDosingTestUiJob _activePowderDosingTestJob;

        /// <summary>
        /// The powder dosing test that can be executed.
        /// </summary>
        private PowderDosingTest _powderDosingTest;

        /// <summary>
        /// Whether the tracked powder dosing test has been seen as the executing test.
        /// </summary>
        private bool _powderDosingTestWasExecuting;

        /// <summary>
        /// Tracks whether the method <see cref="Dispose()"/> was invoked.
        /// </summary>
        /// <remarks>
        /// Used in <see cref="Dispose(bool)"/> and <see cref="EnsureNotDisposed"/>.
        /// </remarks>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowderDosingTestGuiService"/> class.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="localization">The localization.</param>
        /// <param name="uiJobQueue">The UI job queue.</param>
        /// <param name="guiWorker">A worker for the GUI.</param>
        /// <param name="routineTestService">The routine test service.</param>
        /// <param name="routineTestGuiService">The routine test GUI service.</param>
        /// <param name="powderDosingTestFactory">The powder dosing test factory.</param>
        /// <param name="powderDosingTestUiJobFactory">The powder dosing test UI job factory.</param>
        /// <param name="messageBoxGuiService">The message box GUI service.</param>
        public PowderDosingTestGuiService(INavigationRoot navigationRoot, ILocalization localization, IUiJobQueue uiJobQueue,
            IWorker guiWorker, IRoutineTestService routineTestService, IRoutineTestGuiService routineTestGuiService,
            IPowderDosingTestFactory powderDosingTestFactory, IPowderDosingTestUiJobFactory powderDosingTestUiJobFactory,
            IMessageBoxGuiService messageBoxGuiService)
        {
            _navigationRoot = navigationRoot.ThrowIfNull(nameof(navigationRoot));
            _localization = localization.ThrowIfNull(nameof(localization));
            _uiJobQueue = uiJobQueue.ThrowIfNull(nameof(uiJobQueue));
            _guiWorker = guiWorker.ThrowIfNull(nameof(guiWorker));
            _routineTestService = routineTestService.ThrowIfNull(nameof(routineTestService));
            _routineTestGuiService = routineTestGuiService.ThrowIfNull(nameof(routineTestGuiService));
            _powderDosingTestFactory = powderDosingTestFactory.ThrowIfNull(nameof(powderDosingTestFactory));
            _powderDosingTestUiJobFactory = powderDosingTestUiJobFactory.ThrowIfNull(nameof(powderDosingTestUiJobFactory));
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull(nameof(messageBoxGuiService));

            // These subscriptions keep the service reachable from the routine test service until
            // Dispose removes them.
            _routineTestService.RoutineTestQueued += RoutineTestService_RoutineTestQueued;
            _routineTestService.QueuedRoutineTestRemoved += RoutineTestService_QueuedRoutineTestRemoved;
            _routineTestService.PropertyChanged += RoutineTestService_PropertyChanged;
        }

        /// <summary>
        /// Handles that a new routine test is queued.
        /// </summary>
        /// <remarks>
        /// <para>Powder dosing tests are assumed to be exclusive,
        /// therefore having two powder dosing tests queued at the same
        /// time is not possible.</para>
        /// 
        /// <para>If a powder dosing test job is already queued or active,
        /// the newly queued test is ignored.</para>
        /// </remarks>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="QueuedRoutineTestEventArgs"/>.</param>
        private void RoutineTestService_RoutineTestQueued(object sender, QueuedRoutineTestEventArgs e)
        {
            // Handlers can be raised on any thread. Re-posting to the GUI worker keeps every read
            // and write of the job and test fields on one thread. The re-posted call passes this
            // check and continues.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RoutineTestService_RoutineTestQueued(sender, e));
                return;
            }

            // Only powder dosing tests are handled, and every other routine test type is ignored.
            PowderDosingTest powderDosingTest = e.Test as PowderDosingTest;
            if (powderDosingTest == null)
            {
                // Ignore, because no powder dosing test routineTest.
                return;
            }

            // Only one job exists at a time. A second powder dosing test queued meanwhile is not
            // tracked here, and it stays in the routine test service queue without a job.
            if (_activePowderDosingTestJob == null)
            {
                // Create a job only if there is none queued or active, because
                // the powder test is exclusive.
                _powderDosingTest = powderDosingTest;
                _powderDosingTestWasExecuting = false;
                CreateAndEnqueuePowderDosingTestJob();
            }
            // Ignored otherwise, because the job is already queued or active.
        }

        /// <summary>
        /// Handles that a routine test was removed from the queue.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="QueuedRoutineTestEventArgs"/>.</param>
        /// <filterpriority>2</filterpriority>
        private void RoutineTestService_QueuedRoutineTestRemoved(object sender, QueuedRoutineTestEventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RoutineTestService_QueuedRoutineTestRemoved(sender, e));
                return;
            }

            PowderDosingTest powderDosingTest = e.Test as PowderDosingTest;
            // A removed non-powder test casts to null. While no test is tracked, null equals null
            // and the code reaches CancelPowderDosingTestJob, which then does nothing because no
            // job exists.
            if (powderDosingTest == _powderDosingTest)
            {
                // An executing job is left alone here. Its Finished event later drives
                // DisposePowderDosingTestJob, so this method must not dispose it.
                if (_activePowderDosingTestJob != null && _activePowderDosingTestJob.IsExecutionInProgress)
                {
                    // Tests that are removed while in progress are finished with state "Stopped". 
                    // The completion handler of the PowderDosingTestUiJob will advance the job state 
                    // to Finished and continue with cleanup.
                    return;
                }

                CancelPowderDosingTestJob();
            }
        }

        /// <summary>
        /// Handles a property change notification from <see cref="IRoutineTestService"/>,
        /// it detects that a queued routine test was removed from the routine test service execution stack.
        /// This happens when the routine test is completely finished.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/>.</param>
        private void RoutineTestService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RoutineTestService_PropertyChanged(sender, e));
                return;
            }

            // Only a change to ExecutingTest matters, and only while a test is tracked.
            if (e.IsPropertyNotified(nameof(_routineTestService.ExecutingTest)) && _powderDosingTest != null)
            {
                // The read is wrapped in ServiceLock. Once the tracked test has executed, any other
                // value of ExecutingTest, including null, disposes the job and removes the test.
                bool noExecutingTest = ServiceLock.Instance.DoSafe(() => _routineTestService.ExecutingTest != _powderDosingTest);
                if (!noExecutingTest)
                {
                    _powderDosingTestWasExecuting = true;
                }
                else if (_powderDosingTestWasExecuting)
                {
                    DisposePowderDosingTestJob();
                }
            }
        }

        /// <summary>
        /// Cancels and disposes the current Powder dosing test.
        /// </summary>
        private void CancelPowderDosingTestJob()
        {
            EnsureNotDisposed();
            CheckUiThread();

            // Disposal happens only when Dequeue reports that the job was removed. A job the queue
            // does not give up stays alive and is cleaned up by its Finished event or by Dispose.
            if (_activePowderDosingTestJob != null && _uiJobQueue.Dequeue(_activePowderDosingTestJob, true))
            {
                DisposePowderDosingTestJob();
            }
        }

        /// <summary>
        /// Disposes the powder dosing test job.
        /// </summary>
        private void DisposePowderDosingTestJob()
        {
            // Calling this again is a no-op. The job and the test are only ever cleared together,
            // and only while a job exists, so a tracked test with no job is left in place.
            if (_activePowderDosingTestJob != null)
            {
                // Unsubscribing before Dispose means a Finished event raised during disposal
                // cannot re-enter PowderDosingTestUiJobFinished and dispose the same job twice.
                _activePowderDosingTestJob.Finished -= PowderDosingTestUiJobFinished;
                _activePowderDosingTestJob.Dispose();
                _activePowderDosingTestJob = null;

                // The job reference is cleared before RemoveQueuedTest. If that call raises
                // QueuedRoutineTestRemoved synchronously on this thread, the handler finds no job,
                // and CancelPowderDosingTestJob does nothing.
                _routineTestService.RemoveQueuedTest(_powderDosingTest);
                _powderDosingTest.Dispose();
                _powderDosingTest = null;
            }
        }

        /// <summary>
        /// Creates the powder dosing test job and queues it.
        /// </summary>
        private void CreateAndEnqueuePowderDosingTestJob()
        {
            if (_activePowderDosingTestJob != null)
            {
                throw new InvalidOperationException("There is already a Powder Dosing Test job active.");
            }

            // The factory gets this service so the job can show the message boxes below.
            _activePowderDosingTestJob = _powderDosingTestUiJobFactory.CreateUiJob(this, _powderDosingTest);
            // Subscribing before Enqueue ensures a job that the queue starts and ends immediately
            // still reports Finished.
            _activePowderDosingTestJob.Finished += PowderDosingTestUiJobFinished;
            _uiJobQueue.Enqueue(_activePowderDosingTestJob);
        }

        /// <summary>
        /// Handles that the powder dosing test job ended.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="JobFinishedEventArgs"/>.</param>
        private void PowderDosingTestUiJobFinished(object sender, JobFinishedEventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => PowderDosingTestUiJobFinished(sender, e));
                return;
            }

            // The error message box is shown without a close action, so cleanup below goes ahead
            // without waiting for it to close.
            if (e.JobTerminationReason == JobTerminationReason.Error)
            {
                ShowPowderDosingTestNotExecutedMessageBox(null);
            }

            // When the completion popup is showing, the job and test are kept alive, and the popup
            // is responsible for disposing them. Otherwise they are disposed here right away.
            if (!IsPopupRoutineTestCompletionActive())
            {
                // Dispose if no popup is displayed to show the result of a skipped, cancelled, aborted, 
                // or errored powder dosing test. Otherwise, the result of a skipped, cancelled, aborted, 
                // or errored powder dosing test should be shown in a popup. The popup handles the 
                // disposal.
                DisposePowderDosingTestJob();
            }
        }

        /// <summary>
        /// Returns if a popup with a routine test completion is currently active.
        /// </summary>
        /// <returns>Returns true if a popup to show the routine test result is active, otherwise false.</returns>
        private bool IsPopupRoutineTestCompletionActive()
        {
            // Without a dialog scope, no popup can be active.
            var scope = _navigationRoot.GetScope(ScopeKeys.Dialog);
            if (scope == null)
            {
                return false;
            }

            string activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog);

            // Only the completion popup counts here. Any other active dialog context is treated as
            // no popup.
            bool isPopupRoutineTestCompletionActive = activeContextKey == ContextKeys.PopupRoutineTestCompletion;

            return isPopupRoutineTestCompletionActive;
        }

        /// <summary>
        /// Shows the message that the test cannot be performed
        /// because the head was removed.
        /// </summary>
        /// <param name="headId">The serial number of the dosing head.</param>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowTestCanceledDueToHeadRemoveMessageBox(string headId, System.Action closeAction)
        {
            // A null or empty head id throws before any text is translated.
            headId.ThrowIfNullOrEmpty(nameof(headId));

            string messageBoxTitle = _localization.Translate("{PowderDosingTestCannotBePerformedMessageBoxTitle}");
            string messageBoxMessage =
                _localization.Translate(
                    "{PowderDosingTestCanceledDueToHeadRemoveMessageBoxMessage}");
            string dosingHeadSerialNumberLabel =
                $"{_localization.Translate("{RoutineTestStepDosingHeadIdLabel}")} {headId}";
            // The box shows two text areas: the reason first, then the head label followed by the
            // id.
            TextArea[] messageBoxContent =
            {
                new TextArea(new TextElement(messageBoxMessage, 0, TextStyle.Normal)),
                new TextArea(new TextElement(dosingHeadSerialNumberLabel, 1, TextStyle.Normal))
            };

            // This box uses the warning icon, while the head-detected messages use the information
            // icon.
            ShowWarningExtraSmallMessageBox(closeAction, messageBoxTitle, messageBoxContent);
        }

        /// <summary>
        /// Shows the message that the test could not be performed
        /// because service mode is active.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowServiceModeActiveMessageBox(System.Action closeAction)
        {
            ShowPowderTestHeadDetectedMessage(closeAction, _localization.Translate(
                "{PowderDosingTestServiceModeMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the message that the test could not be performed
        /// because no user was logged in.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowNoUserLoggedInMessageBox(System.Action closeAction)
        {
            ShowPowderTestHeadDetectedMessage(closeAction, _localization.Translate(
                "{PowderDosingTestOnLoginMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the message that the test could not be performed
        /// because some dosing heads were not reinserted after an
        /// unexpected situation.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowPowderDosingTestNotExecutedMessageBox(System.Action closeAction)
        {
            ShowPowderTestHeadDetectedMessage(closeAction, _localization.Translate(
                "{PowderDosingTestNotExecutedMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the message that the test could not be performed
        /// because the balance was blocked by preference of
        /// another running routine test.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowBalanceBlockedMessageBox(System.Action closeAction)
        {
            ShowPowderTestHeadDetectedMessage(closeAction, _localization.Translate(
                "{PowderDosingTestBalanceBlockedMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the message that the test could not be performed
        /// because the screen is occupied.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowFinishPendingWorkScreenMessageBox(System.Action closeAction)
        {
            ShowPowderTestHeadDetectedMessage(closeAction, _localization.Translate(
                "{PowderDosingTestFinishPendingWorkMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the appropriate messages for the invalid data errors.
        /// </summary>
        /// <param name="errors">The errors.</param>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        public void ShowInvalidDataMessageBox(IEnumerable<PowderDosingTestDataValidationError> errors, Action closeAction)
        {
            EnsureNotDisposed();
            CheckUiThread();

            // With no errors, no box is shown and closeAction is never called. A caller that waits
            // for closeAction therefore gets no callback. A null sequence throws from Any.
            if (!errors.Any())
            {
                // No validation errors.
                return;
            }

            StringBuilder invalidDataMessage = new StringBuilder();
            invalidDataMessage.AppendLine(_localization.Translate("{PopupInvalidDataInvalidDosingHeadDataHeader}"));
            // The lines always appear in this fixed order, whatever order the errors come in. A
            // duplicated error adds its line only once, and an error not listed here adds nothing
            // beyond the header.
            if (errors.Contains(PowderDosingTestDataValidationError.SubstanceExpired))
            {
                invalidDataMessage.AppendLine(_localization.Translate("{PopupInvalidDataSubstanceExpired}"));
            }
            if (errors.Contains(PowderDosingTestDataValidationError.DosingLimitTooLow))
            {
                invalidDataMessage.AppendLine(_localization.Translate("{PopupInvalidDataDosingLimitTooLow}"));
            }
            if (errors.Contains(PowderDosingTestDataValidationError.RemainingQuantityInsufficient))
            {
                invalidDataMessage.AppendLine(_localization.Translate("{PopupInvalidDataRemainingQuantityInsufficient}"));
            }

            _messageBoxGuiService.ShowSmallMessageBox(
                _localization.Translate("{PopupInvalidDataInvalidDosingHeadDataTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                new[] { new TextArea(new TextElement(invalidDataMessage.ToString(), 1, TextStyle.Normal)) },
                workaction =>
                {
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
        }

        /// <summary>
        /// Stop an active powder dosing test, give a corresponding indication
        /// and retry the test if the execution was not cancelled.
        /// </summary>
        public void RestartPowderDosingTest()
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RestartPowderDosingTest());
                return;
            }

            // Restarting requires an active job. When the call was re-posted, this exception is
            // raised inside the worker task, not to the original caller.
            if (_activePowderDosingTestJob == null)
            {
                throw new InvalidOperationException("No active test to restart.");
            }

            // The head id is captured now because the tracked test may already be disposed and set
            // to null when the stop callback runs.
            var dosingHeadId = _powderDosingTest.DosingHeadId;

            // A completed soft stop starts a replacement test for the same head. A stop that does
            // not complete only logs, and no new test is queued.
            _routineTestGuiService.StopTest(RoutineTestStopAction.Soft,
                stopDoneCallback => stopDoneCallback.HandleWithNotCompleted(
                    completed => CreateAndEnqueueNewPowderDosingTest(dosingHeadId),
                    notCompleted =>
                    {
                        try
                        {
                            // Rethrowing lets the catch filter the exception. Only
                            // SpectraException is logged, and any other exception propagates out
                            // of the callback.
                            notCompleted.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            Log.Warn($"{nameof(RestartPowderDosingTest)}() Failed to stop powder dosing test.", notCompleted.Exception);
                        }
                    }));
        }

        /// <summary>
        /// Cancels the running job and creates a new powder dosing test.
        /// </summary>
        /// <param name="dosingHeadId">The id of the tested dosing head.</param>
        private void CreateAndEnqueueNewPowderDosingTest(Guid dosingHeadId)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => CreateAndEnqueueNewPowderDosingTest(dosingHeadId));
                return;
            }

            // The old job must be gone before the new test is queued. Otherwise the exclusivity
            // check in RoutineTestService_RoutineTestQueued ignores the new test.
            CancelPowderDosingTestJob();

            _powderDosingTestFactory.CreatePowderDosingTestAsync(dosingHeadId, onPowderDosingTestCreated =>
                onPowderDosingTestCreated.HandleWithNotCompleted(
                    completedResult => _routineTestService.QueueTest(completedResult.Result),
                    faultedResult =>
                    {
                        try
                        {
                            // Only SpectraException is turned into a message box and a warning.
                            // Other failures propagate out of the callback, and no test is queued.
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            ShowPowderDosingTestNotExecutedMessageBox(null);
                            Log.Warn($"{nameof(CreateAndEnqueueNewPowderDosingTest)}() Powder dosing test creation failed", faultedResult.Exception);
                        }
                    }));
        }

        /// <summary>
        /// Shows the powder test head detected message.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        /// <param name="message">The message.</param>
        private void ShowPowderTestHeadDetectedMessage(System.Action closeAction, string message)
        {
            // All head-detected messages share this title and differ only in their message text.
            ShowInformationExtraSmallMessageBox(closeAction,
                _localization.Translate("{PowderTestHeadDetectedMessageBoxTitle}"), message);
        }

        /// <summary>
        /// Shows a message box of type <see cref="MessageBoxIcon.Information"/> and extra small size. The default
        /// action is <see cref="Workaction.Close"/>.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        /// <param name="title">The title of the message box.</param>
        /// <param name="message">The message to show.</param>
        private void ShowInformationExtraSmallMessageBox(System.Action closeAction, string title, string message)
        {
            EnsureNotDisposed();
            CheckUiThread();

            _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Information, null,
                new[] { Workaction.Close }, message, workaction =>
                {
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
        }

        /// <summary>
        /// Shows a message box of type <see cref="MessageBoxIcon.Warning"/> and small size. The default
        /// action is <see cref="Workaction.Close"/>.
        /// </summary>
        /// <param name="closeAction">An action to execute when the message box closed.</param>
        /// <param name="title">The title of the message box.</param>
        /// <param name="messageBoxContent">The message to show.</param>
        private void ShowWarningExtraSmallMessageBox(System.Action closeAction, string title,
            IEnumerable<TextArea> messageBoxContent)
        {
            EnsureNotDisposed();
            CheckUiThread();

            // This is shown at small size with the warning icon, and Close is the only action.
            _messageBoxGuiService.ShowSmallMessageBox(title, MessageBoxIcon.Warning, null,
                new[] { Workaction.Close }, messageBoxContent, workaction =>
                {
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
        }

        /// <summary>
        /// Checks whether this object is being executed on the UI thread.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Thrown if this object is not being executed on the UI thread.
        /// </exception>
        private void CheckUiThread()
        {
            // Unlike the event handlers, callers of this check are not re-posted. They must
            // already be running on the GUI thread.
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException(
                    $"{nameof(PowderDosingTestGuiService)} must only be accessed on UI thread".FormatInvariant());
            }
        }

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources; 
        /// <see langword="false"/> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Both calls below go through CheckUiThread, so disposing off the GUI thread throws,
            // and it does so before _disposed is set.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Handlers are detached first so no event can re-post work while the job is
                    // being torn down.
                    _routineTestService.RoutineTestQueued -= RoutineTestService_RoutineTestQueued;
                    _routineTestService.QueuedRoutineTestRemoved -= RoutineTestService_QueuedRoutineTestRemoved;
                    _routineTestService.PropertyChanged -= RoutineTestService_PropertyChanged;

                    // Cancel handles a job still waiting in the queue. The following dispose call
                    // also removes a job the queue did not give up, such as one that is executing.
                    CancelPowderDosingTestJob();
                    DisposePowderDosingTestJob();
                }
            }

            // This is set even when disposing is false, so later calls skip the cleanup.
            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Ensures that <see cref="Dispose()"/> was not (yet) invoked.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// Thrown when <see cref="Dispose()"/> was invoked.
        /// </exception>
        private void EnsureNotDisposed()
        {
            // Checked by the message box methods and by CancelPowderDosingTestJob.
            // DisposePowderDosingTestJob skips this check.
            if (_disposed)
            {
                throw new ObjectDisposedException($"{nameof(PowderDosingTestGuiService)} ({GetHashCode()})");
            }
        }
    }
}
