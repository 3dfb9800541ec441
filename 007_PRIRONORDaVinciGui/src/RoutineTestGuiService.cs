/*
 * Connects routine tests of the balance to the user interface. Once Activate is called, it follows
 * the facade's executing test and rewires that test's events. While the test runs, it shows a
 * status bar message for each measuring step, pop-ups for step errors, and the completion, retry
 * and block dialogs, and it forwards output progress to the export and print dialogs. Stop and
 * cancel requests end up either in the facade's StopTest or in a cancel callback held back from
 * the operation controller. The executing test, the status bar ids and the pending cancel callback
 * are shared state, read and written under ServiceLock, and entry points called from other threads
 * re-post themselves to the GUI worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using Constants=PRIRONOR.DaVinci.Gui.Navigation.ContextKeys;
using Application=PRIRONOR.Spectra.XamlBridge.Framework.View.Application;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The class is also the info provider for its own ExportAndPrintDialogs, supplying texts, icon
    /// and cancel permission. In this class the bool state handed to those dialogs is whether the
    /// executing test is still in the Executing state.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Introduction of 'CommonGuiServices' for input/output will reduce dependencies.")]
    public class RoutineTestGuiService : IRoutineTestGuiService, INotifyPropertyChanged, IDisposable, IExportAndPrintDialogsInfo<bool>
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RoutineTestGuiService));
        /// <summary>
        /// Shared static instances. The retry-or-block message box callback compares the returned
        /// workaction to these exact objects with ==, so the buttons must be built from these
        /// fields and not from fresh Workaction objects.
        /// </summary>
        private static readonly Workaction BlockBalanceWorkaction = new Workaction("{PopupRoutineTestWorkactionBlockBalance}", true, "block_workaction_re", "block_workaction_prim_re");
        private static readonly Workaction RetryTestWorkaction = new Workaction("{PopupRoutineTestWorkactionRetryTest}", true, "retry_workaction_re", "retry_workaction_prim_re");

        /// <summary>
        /// Provides CheckAccess and DoTask, which let handlers raised on other threads re-post
        /// themselves to the GUI thread, and ProcessAsyncResult, which runs completion code of
        /// asynchronous cancel and stop calls.
        /// </summary>
        private readonly IWorker _guiWorker;
        /// <summary>
        /// UI handler that asks the user whether a running test should be cancelled.
        /// RoutineTestOperationCancelRequested invokes it and passes a continuation that receives
        /// the user's bool answer.
        /// </summary>
        private CancelRoutineTestHandler _cancelRoutineTest;
        /// <summary>
        /// Continuation from a pending cancel request. While it is set, the public StopTest hands
        /// the chosen stop action to it instead of calling the facade. It is set in
        /// HandleCancelRoutineTestHandlerCallback and cleared when the facade reports that the test
        /// stopped running.
        /// </summary>
        private Action<RoutineTestStopAction?> _cancelCallback;
        /// <summary>
        /// Owns the progress, export and print dialogs for test output. Created with this instance
        /// as its info provider and disposed in Dispose.
        /// </summary>
        private readonly ExportAndPrintDialogs<bool> _exportAndPrintDialogs;
        private readonly IOperationControllerGuiService _operationController;
        /// <summary>
        /// Stored on each StartTest call and read through IsFinishedDialogSuppressed to skip the
        /// completion popup.
        /// </summary>
        private bool _suppressTestCompletionDialog;
        private bool _disposed;
        /// <summary>
        /// Makes Activate idempotent, so facade events are subscribed at most once.
        /// </summary>
        private bool _activated;
        private readonly INavigationRoot _navigationRoot;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IStatusBarService _statusBarService;
        private readonly IBusyIndicatorService _busyIndicatorService;
        /// <summary>
        /// Not readonly because Dispose sets it to null after unsubscribing.
        /// </summary>
        private IRoutineTestApplicationFacade _routineTestApplicationFacade;
        /// <summary>
        /// Local copy of the facade's ExecutingTest. The four test event handlers are attached to
        /// this instance only, and are moved whenever the facade reports a different test.
        /// </summary>
        private BaseRoutineTest _executingTest;
        private bool _isTestStarted;
        /// <summary>
        /// Status bar entry of the step being measured. Guid.Empty means no entry is shown;
        /// ShowExecuting sets it and the step result handling hides and clears it.
        /// </summary>
        private Guid _executingStepStatusBarId;
        /// <summary>
        /// Last informational message box (initial dosing or out of specification).
        /// HideObsoleteMessageBox closes it when the next step starts executing.
        /// </summary>
        private Guid _messageBoxId;
        /// <summary>
        /// Cleanup progress bar shown while a test is stopped or cancelled. Guid.Empty means none
        /// is shown, which makes both show and hide safe to call repeatedly.
        /// </summary>
        private Guid _routineTestCleanupProgressBarId;

        /// <summary>
        /// Only stores the dependencies and builds the dialogs. No facade event is subscribed until
        /// Activate is called. Every argument is checked with ThrowIfNull.
        /// </summary>
        public RoutineTestGuiService(IWorker guiWorker, IOperationControllerGuiService operationController, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService, IStatusBarService statusBarService, IBusyIndicatorService busyIndicatorService, IRoutineTestApplicationFacade routineTestApplicationFacade)
        {
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
            _operationController = operationController.ThrowIfNull("operationController");
            _exportAndPrintDialogs = new ExportAndPrintDialogs<bool>(this);

            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _statusBarService = statusBarService.ThrowIfNull("statusBarService");
            _busyIndicatorService = busyIndicatorService.ThrowIfNull("busyIndicatorService");
            _routineTestApplicationFacade = routineTestApplicationFacade.ThrowIfNull("routineTestApplicationFacade");
        }

        /// <summary>
        /// Keeps the test event subscriptions on whichever test the facade currently executes.
        /// Handlers are removed from the old test before they are attached to the new one, so a
        /// replaced test cannot keep raising into this service. All other facade property names are
        /// ignored.
        /// </summary>
        private void RoutineTestApplicationFacadePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.IsPropertyNotified("ExecutingTest"))
            {
                // ServiceLock is the lock shared by this service, guarding the executing test and
                // the status bar and message box ids.
                using (new LockScope(ServiceLock.Instance))
                {
                    // Reference comparison. A notification that repeats the same test does
                    // nothing, so handlers are never attached twice.
                    if (_executingTest != _routineTestApplicationFacade.ExecutingTest)
                    {
                        if (_executingTest != null)
                        {
                            _executingTest.OutputProgressChanged -=
                                CurrentRoutineTestOnOutputProgressChanged;
                            _executingTest.PropertyChanged -=
                                CurrentRoutineTestOnPropertyChanged;
                            _executingTest.TestStepExecuting -=
                                CurrentRoutineTestOnTestStepExecuting;
                            _executingTest.TestStepExecuted -=
                                CurrentRoutineTestOnTestStepExecuted;
                        }
                        _executingTest = _routineTestApplicationFacade.ExecutingTest;
                        if (_executingTest != null)
                        {
                            _executingTest.OutputProgressChanged +=
                                CurrentRoutineTestOnOutputProgressChanged;
                            _executingTest.PropertyChanged +=
                                CurrentRoutineTestOnPropertyChanged;
                            _executingTest.TestStepExecuting +=
                                CurrentRoutineTestOnTestStepExecuting;
                            _executingTest.TestStepExecuted +=
                                CurrentRoutineTestOnTestStepExecuted;
                            // An unattended test raises no user confirmation, so the
                            // step-executing handler is called directly with null arguments. This
                            // shows the status bar message for the step that is already executing.
                            if (_executingTest.UnattendedExecution)
                            {
                                CurrentRoutineTestOnTestStepExecuting(null, null);
                            }
                        }
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Must run once before tests can be observed. It hooks the facade's property and
        /// running-state events and installs the cancel entry point. Dispose undoes all three.
        /// </summary>
        public void Activate()
        {
            if (_activated)
            {
                return;
            }
            _activated = true;

            _routineTestApplicationFacade.PropertyChanged += RoutineTestApplicationFacadePropertyChanged;
            _routineTestApplicationFacade.IsTestRunningStateChanged += RoutineTestApplicationFacadeIsTestRunningStateChanged;

            // From here on, cancel requests that the facade receives are routed into
            // RoutineTestOperationCancelRequested of this service.
            _routineTestApplicationFacade.CancelRoutineTestHandler = RoutineTestOperationCancelRequested;
        }

        /// <summary>
        /// Gets or sets the cancel routine test handler.
        /// </summary>
        /// <value>The cancel routine test handler.</value>
        public CancelRoutineTestHandler CancelRoutineTestHandler
        {
            get
            {
                // Throws InvalidOperationException when called off the dispatcher thread.
                CheckUiThread();
                return _cancelRoutineTest;
            }
            set
            {
                CheckUiThread();
                // Raises PropertyChanged only on an actual change, so assigning the same handler
                // again is silent.
                if (_cancelRoutineTest != value)
                {
                    _cancelRoutineTest = value;
                    FirePropertyChanged("CancelRoutineTestHandler");
                }
            }
        }

        /// <summary>
        /// Mirrors the facade's running flag into IsTestStarted on the GUI thread. When it is
        /// called from another thread, it re-posts itself and returns. Only the edge from running
        /// to not running does cleanup: for example, true then e.Running false hides the step
        /// status bar and drops the pending cancel callback, while false then false changes
        /// nothing.
        /// </summary>
        private void RoutineTestApplicationFacadeIsTestRunningStateChanged(object sender, IsTestRunningStateChangedEventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RoutineTestApplicationFacadeIsTestRunningStateChanged(sender, e));
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                bool wasTestStarted = IsTestStarted;
                IsTestStarted = e.Running;
                if (wasTestStarted && !e.Running)
                {
                    _statusBarService.Hide(_executingStepStatusBarId);
                    _executingStepStatusBarId = Guid.Empty;
                    // Dropping the callback here means a later StopTest for another test goes to
                    // the facade again instead of answering a cancel request that is already
                    // finished.
                    _cancelCallback = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets if the current test is started.
        /// </summary>
        /// <value><c>true</c> if test is started; otherwise, <c>false</c>.</value>
        public bool IsTestStarted
        {
            // The getter checks the UI thread; the private setter does not, and is set only from
            // the running-state handler after it has moved to the GUI thread.
            get
            {
                CheckUiThread();
                return _isTestStarted;
            }
            private set
            {
                if (_isTestStarted != value)
                {
                    _isTestStarted = value;
                    FirePropertyChanged("IsTestStarted");
                }
            }
        }

        /// <summary>
        /// Gets the test that is currently executing.
        /// </summary>
        private BaseRoutineTest ExecutingTest
        {
            get { return _executingTest; }
        }

        /// <summary>
        /// Gets the name of the routine test step for a specific index of a test.
        /// </summary>
        /// <param name="test">Test that owns the step.</param>
        /// <param name="index">Index of the step whose name must be determined.</param>
        public string GetRoutineTestStepName(BaseRoutineTest test, int index)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                RoutineTestType type = test.TestType;
                int testStepIndex = index + 1;
                // This checks the test's currently executing step, not the step at index, and it
                // takes precedence over the test type. While a tare step executes, every index
                // gets the tare name.
                if (test.ExecutingStep is TareTestStep)
                {
                    return LocalizationHelper.Translate("{RoutineTestStepsTareItemName}");
                }
                switch (type)
                {
                    case RoutineTestType.Sensitivity:
                        return LocalizationHelper.Translate("{RoutineTestStepsSensitivityWeightItemName}",
                            testStepIndex);
                    case RoutineTestType.Repeatability:
                        return LocalizationHelper.Translate("{RoutineTestStepsRepeatabilityWeightItemName}",
                            testStepIndex);
                    case RoutineTestType.Eccentricity:
                        return LocalizationHelper.Translate("{RoutineTestStepsEccentricityWeightItemName}",
                            testStepIndex);
                    default:
                        throw new InvalidOperationException("Unknown routine test type: " + type);
                }
            }
        }

        /// <summary>
        /// Reacts to only two property names of the executing test; all others fall through. The
        /// ExecutionState branch handles failure, and the ExecutingStep branch handles the
        /// initialization step of powder dosing.
        /// </summary>
        private void CurrentRoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "ExecutionState":
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (ExecutingTest != null &&
                            ExecutingTest.ExecutionState == RoutineTestExecutionState.Failed)
                        {
                            HideProgress();

                            // When no completion dialog will be shown, the retry or block decision
                            // is queued on the GUI worker right away, because otherwise nothing
                            // would start it.
                            if (IsFinishedDialogSuppressed)
                            {
                                _guiWorker.DoTask(() => ExecuteTestCompletionConfirmed());
                            }
                        }
                    }
                    break;
                case "ExecutingStep":
                    PowderDosingTestStep powderDosingTestStep;
                    bool ignoreInitialDosing;

                    using (new LockScope(ServiceLock.Instance))
                    {
                        powderDosingTestStep = ExecutingTest.ExecutingStep as PowderDosingTestStep;
                        // Only an initialization step of a powder dosing test triggers the
                        // message. Any other step type gives null and skips it.
                        ignoreInitialDosing = powderDosingTestStep != null && powderDosingTestStep.IsInitializationStep;
                        if (ignoreInitialDosing)
                        {
                            ShowPowderDosingTestIgnoreInitialDosingMessage(powderDosingTestStep);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the information box about ignoring the initial dosing on the GUI thread,
        /// re-posting itself if needed. Its id is kept so the box is closed when the next step
        /// starts. Closing the box confirms the step's initialization under the service lock.
        /// </summary>
        private void ShowPowderDosingTestIgnoreInitialDosingMessage(PowderDosingTestStep powderDosingTestStep)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ShowPowderDosingTestIgnoreInitialDosingMessage(powderDosingTestStep));
                return;
            }

            string title = LocalizationHelper.Translate("{PopupPowderDosingTestIgnoreInitialDosingMessageBoxTitle}");
            string message = LocalizationHelper.Translate("{PopupPowderDosingTestIgnoreInitialDosingMessageBoxMessage}");
            _messageBoxId = _messageBoxGuiService.ShowExtraSmallMessageBox(
                title, MessageBoxIcon.Information, null, new[] { Workaction.Close }, message,
                workaction =>
                {
                    ServiceLock.Instance.DoSafe(powderDosingTestStep.ConfirmInitialization);
                });
        }

        /// <summary>
        /// Starts the specified test.
        /// </summary>
        /// <param name="test">The <see cref="BaseRoutineTest">test</see> that should be started.</param>
        /// <param name="trigger">Defines what has triggered the current routine test to be executed.</param>
        /// <param name="suppressTestCompletionDialog">If <c>true</c> the test competition dialog is not displayed, otherwise <c>false</c>.</param>
        /// <param name="startedCallback">The action that should be executed after the test has been started.</param>
        public void StartTest(
            BaseRoutineTest test, RoutineTestTrigger trigger, bool suppressTestCompletionDialog, Action<bool> startedCallback)
        {
            CheckUiThread();
            ILoadcell loadCell = ServiceLocator.Default.GetInstance<ILoadcell>();
            if (loadCell.OperatingState != OperatingState.Weighing)
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{PopupRoutineTestCannotStartBusyTitle}"),
                    MessageBoxIcon.Confirm, null, new List<Workaction>{Workaction.Close},
                    LocalizationHelper.Translate("{PopupRoutineTestCannotStartBusyMessage}"), null
                    );
                // The false result is queued on the GUI worker rather than invoked directly, so
                // the callback runs after this method returns.
                _guiWorker.DoTask(() => startedCallback.Invoke(false));
                return;
            }
            if (!test.IsEnabled)
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{RoutineTestsListViewCannotExecuteMessageBoxTitle}"),
                    MessageBoxIcon.Confirm, null, new List<Workaction>{Workaction.Close},
                    LocalizationHelper.Translate("{RoutineTestsListViewCannotStartMessageBoxMessageInactiveTest}"), null
                    );
                _guiWorker.DoTask(() => startedCallback.Invoke(false));
                return;
            }
            if (test is RepeatabilityTestWithDosingAutomation && !_routineTestApplicationFacade.IsRepeatabilityTestWithDosingAutomationExecutable)
            {
                Log.WarnFormat("Routine test '{0}' is a repeatability test with dosing automation and can not be executed.", test.Name);
                _guiWorker.DoTask(() => startedCallback.Invoke(false));
                return;
            }

            // Kept in this service for IsFinishedDialogSuppressed. The facade receives false for
            // its own suppression argument.
            _suppressTestCompletionDialog = suppressTestCompletionDialog;
            _busyIndicatorService.ShowDuringAction(
                () => _routineTestApplicationFacade.StartTest(test, trigger, false, startedCallback)
            );
        }

        /// <summary>
        /// Stops the test.
        /// </summary>
        public void StopTest(RoutineTestStopAction stopAction, AsyncCallback onStopCallback)
        {
            CheckUiThread();

            // The field is read once into a local, so the branch and the call use the same
            // delegate.
            Action<RoutineTestStopAction?> cancel = _cancelCallback;
            if (cancel != null)
            {
                _operationController.ShowBusyIndicatorUntilTransitionStateChanged(TransitionState.Busy, false);
                cancel(stopAction);
                AsyncResult.NotifyCompleted(onStopCallback);
            }
            else
            {
                ShowCleanupProgressBar();
                _routineTestApplicationFacade.StopTest(stopAction, delegate(AsyncResult result)
                    {
                        _guiWorker.ProcessAsyncResult("RoutineTestGuiService.StopTest", result, resultToProcess =>
                            {
                                onStopCallback(resultToProcess);
                                HideCleanupProgressBar();
                            });
                    });
            }
        }

        /// <summary>
        /// Executes the test completion.
        /// </summary>
        public void ExecuteTestCompletion()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest == null)
                {
                    return;
                }
                ExecutingTest.Complete();
            }
            if (!IsFinishedDialogSuppressed)
            {
                _navigationRoot.NavigateToContext(ScopeKeys.Dialog, Constants.PopupRoutineTestCompletion);
            }
        }

        /// <summary>
        /// Executes the confirmed test completion.
        /// </summary>
        public void ExecuteTestCompletionConfirmed()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest == null)
                {
                    return;
                }
                if (!IsLabXControlled && IsBlockingTestFailed(ExecutingTest))
                {
                    if (ExecutingTest.RemainingExecutionCount > 0 && ExecutingTest.ExecutionState!=RoutineTestExecutionState.Aborted)
                    {
                        ShowRetryOrBlockBalanceMessageBox(ExecutingTest);
                    }
                    else
                    {
                        ShowBlockBalanceMessageBox(ExecutingTest);
                    }
                }
                else
                {
                    // Goes through the private overload, so the cleanup bar is shown and
                    // HandleOnStopCallback hides it again. If a cancel request is pending, Keep is
                    // handed to that request's callback.
                    StopTest(RoutineTestStopAction.Keep);
                }
            }
        }

        /// <summary>
        /// Gets whether or not the completion dialog should be shown.
        /// </summary>
        public bool IsFinishedDialogSuppressed
        {
            get
            {
                return _suppressTestCompletionDialog || ExecutingTest.UnattendedExecution;
            }
        }

        /// <summary>
        /// Private overload used by the dialogs. It shows the cleanup bar before the public
        /// StopTest, which covers the cancel-callback path that does not show it itself. The bar is
        /// hidden in HandleOnStopCallback.
        /// </summary>
        private void StopTest(RoutineTestStopAction stopAction)
        {
            ShowCleanupProgressBar();
            StopTest(stopAction, HandleOnStopCallback);
        }

        /// <summary>
        /// Runs on the GUI worker when a stop completes. A SpectraException only gets logged; any
        /// other exception leaves RethrowException, and the progress bar is then not hidden.
        /// </summary>
        private void HandleOnStopCallback(AsyncResult result)
        {
            _guiWorker.ProcessAsyncResult("RoutineTestGuiService.HandleOnStopCallback", result, resultToProcess =>
            {
                RethrowException(resultToProcess);
                HideCleanupProgressBar();
            });
        }

        /// <summary>
        /// Rethrows the exception stored in the result, if any. Every SpectraException is caught,
        /// and it is logged as a warning unless it is an operation cancellation. Other exception
        /// types propagate to the caller.
        /// </summary>
        private static void RethrowException(AsyncResult result)
        {
            try
            {
                result.RethrowException();
            }
            catch (SpectraException)
            {
                if (!(result.Exception is SpectraOperationCanceledException))
                {
                    Log.Warn("SpectraException has occurred.", result.Exception);
                }
            }
        }

        /// <summary>
        /// True only when a result exists, it is neither Success nor Warning, and the test is
        /// configured to block on error. For example, Warning gives false, a failed result with
        /// BlockOnError off gives false, and missing ResultData gives false.
        /// </summary>
        private static bool IsBlockingTestFailed(BaseRoutineTest executingTest)
        {
            return (executingTest.ResultData != null &&
                    executingTest.ResultData.Result != RoutineTestResult.Success &&
                    executingTest.ResultData.Result != RoutineTestResult.Warning &&
                    executingTest.BlockOnError);
        }

        /// <summary>
        /// Prints the protocol.
        /// </summary>
        public void PrintProtocol()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest != null)
                {
                    ExecutingTest.PrintProtocol(PrinterCategory.Manual,
                        result => HideProgress());
                }
            }
        }

        /// <summary>
        /// True while the application operation state is LabX. In that state the retry and block
        /// choice is skipped and a finished test is always kept.
        /// </summary>
        private static bool IsLabXControlled
        {
            get { return ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.LabX; }
        }

        /// <summary>
        /// Block-only box with a single Accept button. Any answer stops the test with Reject, using
        /// the private StopTest.
        /// </summary>
        private void ShowBlockBalanceMessageBox(BaseRoutineTest executingTest)
        {
            string message = LocalizationHelper.Translate("{PopupRoutineTestBlockMessage}", executingTest.Name);
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>()
                .ShowSmallMessageBox(LocalizationHelper.Translate("{PopupRoutineTestBlockTitle}"),
                                     MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Accept }, new[] { new TextArea(new TextElement(message, 3, TextStyle.Normal)) },
                                     workaction => StopTest(RoutineTestStopAction.Reject));
        }

        /// <summary>
        /// The message key depends on the retries left: exactly 1 uses the single-retry text with
        /// the test name, any other count uses the plural text with the count. Retry is passed as
        /// the primary workaction and Block as the other one.
        /// </summary>
        private void ShowRetryOrBlockBalanceMessageBox(BaseRoutineTest executingTest)
        {
            string message = (executingTest.RemainingExecutionCount == 1)
                    ? LocalizationHelper.Translate("{PopupRoutineTestRetryOrBlockMessageSingleRetry}", executingTest.Name)
                    : LocalizationHelper.Translate("{PopupRoutineTestRetryOrBlockMessageMultipleRetries}", executingTest.Name, executingTest.RemainingExecutionCount);

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>()
                .ShowSmallMessageBox(LocalizationHelper.Translate("{PopupRoutineTestRetryOrBlockTitle}"),
                                     MessageBoxIcon.Confirm,
                                     RetryTestWorkaction, new List<Workaction> { BlockBalanceWorkaction }, new[] { new TextArea(new TextElement(message, 3, TextStyle.Normal)) },
                                     workaction =>
                                     {
                                         // Answers are matched by reference to the static
                                         // workactions. Block maps to Reject and Retry maps to
                                         // Retry; any other answer stops nothing.
                                         if (workaction == BlockBalanceWorkaction)
                                         {
                                             StopTest(RoutineTestStopAction.Reject);
                                         }
                                         else if (workaction == RetryTestWorkaction)
                                         {
                                             StopTest(RoutineTestStopAction.Retry);
                                         }
                                     });
        }

        /// <summary>
        /// This method is called if the routine test operation has been signalled to cancel (=stop).
        /// </summary>
        /// <param name="forceCancel">if set to <c>true</c> the busy indicator is immediately shown in all cases.</param>
        /// <param name="cancelCallback">To be called after cancellation has finished.</param>
        private void RoutineTestOperationCancelRequested(bool forceCancel, Action<RoutineTestStopAction?> cancelCallback)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => RoutineTestOperationCancelRequested(forceCancel, cancelCallback));
                return;
            }

            if (forceCancel)
            {
                HandleForceCancel(cancelCallback);
                return;
            }

            CancelRoutineTestHandler localStopHandler = CancelRoutineTestHandler;
            if (localStopHandler != null)
            {
                localStopHandler(cancel => HandleCancelRoutineTestHandlerCallback(cancelCallback, cancel));
            }
            else
            {
                cancelCallback(RoutineTestStopAction.Repeat);
            }
        }

        /// <summary>
        /// With an executing test, the test is cancelled and the request is finished in
        /// ContinueForceCancel. The return inside the lock skips the fallback below. With no test,
        /// the busy indicator is shown and Repeat is returned directly.
        /// </summary>
        private void HandleForceCancel(Action<RoutineTestStopAction?> cancelCallback)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest != null)
                {
                    ExecutingTest.Cancel(result => ContinueForceCancel(result, cancelCallback));
                    return;
                }
            }
            _operationController.ShowBusyIndicatorUntilTransitionStateChanged(TransitionState.Busy, false);
            cancelCallback(RoutineTestStopAction.Repeat);
        }

        /// <summary>
        /// Runs on the GUI worker once a forced cancel completes. All message boxes, the dialog
        /// scope and the cleanup bar are cleared before the busy indicator is shown and the request
        /// is answered with Keep.
        /// </summary>
        private void ContinueForceCancel(AsyncResult result, Action<RoutineTestStopAction?> cancelCallback)
        {
            _guiWorker.ProcessAsyncResult("RoutineTestGuiService.ContinueForceCancel", result, resultToProcess =>
                {
                    RethrowException(resultToProcess);

                    ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().HideAllMessageBoxes();
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    HideCleanupProgressBar();
                    _operationController.ShowBusyIndicatorUntilTransitionStateChanged(TransitionState.Busy, false);
                    cancelCallback(RoutineTestStopAction.Keep);
                }
                );
        }

        /// <summary>
        /// Shows the bar only if none is shown, so the nested calls from the private and public
        /// StopTest create a single bar.
        /// </summary>
        private void ShowCleanupProgressBar()
        {
            if (_routineTestCleanupProgressBarId == Guid.Empty)
            {
                _routineTestCleanupProgressBarId =
                    _statusBarService.ShowProgress(
                        StatusBarMode.Progress, LocalizationHelper.Translate("{RoutineTestCleanupProgress}"));
            }
        }

        /// <summary>
        /// Hides and resets the id, so a second call does nothing.
        /// </summary>
        private void HideCleanupProgressBar()
        {
            if (_routineTestCleanupProgressBarId != Guid.Empty)
            {

                _statusBarService.Hide(_routineTestCleanupProgressBarId);
                _routineTestCleanupProgressBarId = Guid.Empty;
            }
        }

        /// <summary>
        /// Applies the user's cancel answer. No confirmation or no test answers null. An executing
        /// test with a failing result is cancelled, with its callback kept in the field. An
        /// executing test without a failing result, or a failed test, is sent through
        /// ExecuteTestCompletionConfirmed, whose StopTest then answers the kept callback. Any other
        /// state answers Repeat.
        /// </summary>
        private void HandleCancelRoutineTestHandlerCallback(Action<RoutineTestStopAction?> cancelCallback, bool cancel)
        {
            CheckUiThread();
            RoutineTestStopAction? stopAction = null;
            using (new LockScope(ServiceLock.Instance))
            {
                if (cancel && (ExecutingTest != null))
                {
                    if (ExecutingTest.ExecutionState == RoutineTestExecutionState.Executing)
                    {
                        // From here the request is answered later: when the completion logic calls
                        // StopTest, the public StopTest hands its action to this stored callback.
                        // Example: state Executing with no ResultData is not blocking, so it
                        // becomes StopTest with Keep, which calls the callback with Keep.
                        _cancelCallback = cancelCallback;

                        if ((ExecutingTest.ResultData != null) && (ExecutingTest.ResultData.Result != RoutineTestResult.Success && ExecutingTest.ResultData.Result != RoutineTestResult.Warning))
                        {
                            _statusBarService.Hide(_executingStepStatusBarId);
                            _executingStepStatusBarId = Guid.Empty;

                            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                            messageBoxGuiService.HideAllMessageBoxes();
                            ShowCleanupProgressBar();
                            // The callback is not invoked on this path. HandleCancelCallback only
                            // clears the progress bar, and the request stays stored in the field.
                            ExecutingTest.Cancel(HandleCancelCallback);
                            return;
                        }
                        _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                        ExecuteTestCompletionConfirmed();
                        return;
                    }
                    if (ExecutingTest.ExecutionState == RoutineTestExecutionState.Failed)
                    {
                        _cancelCallback = cancelCallback;
                        _navigationRoot.LeaveContext(ScopeKeys.Dialog);

                        var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                        messageBoxGuiService.HideAllMessageBoxes();
                        ExecuteTestCompletionConfirmed();
                        return;
                    }
                    // Reached for a confirmed cancel when the test is neither executing nor
                    // failed. The request is answered with Repeat below.
                    stopAction = RoutineTestStopAction.Repeat;
                }
            }
            _operationController.ShowBusyIndicatorUntilTransitionStateChanged(TransitionState.Busy, false);
            cancelCallback(stopAction);
        }

        /// <summary>
        /// GUI worker completion of a cancel started for a failing executing test. It logs Spectra
        /// errors and hides the cleanup bar.
        /// </summary>
        private void HandleCancelCallback(AsyncResult result)
        {
            _guiWorker.ProcessAsyncResult("RoutineTestGuiService.HandleCancelCallback", result, resultToProcess =>
            {
                RethrowException(resultToProcess);
                HideCleanupProgressBar();
            });
        }

        /// <summary>
        /// Confirms the executing step of the current test, the <see cref="ExecutingTest"/>.
        /// </summary>
        public void ExecuteStep()
        {
            if (!ServiceLocator.Default.GetInstance<ILevelingMonitor>().ResultCreationAllowed)
            {
                ShowLevelingWarningMessageBox();
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                ShowExecuting(ExecutingTest.ExecutingStep.StepType);

                Guid executingStepStatusBarId = _executingStepStatusBarId;
                _executingStepStatusBarId = Guid.Empty;

                ExecutingTest.ConfirmStep((testStep, testStepError) => HandleStepResultCallback(testStep, testStepError, executingStepStatusBarId));
            }
        }

        /// <summary>
        /// Event handler. Called when a test step of the current test is executing.
        /// </summary>
        private void CurrentRoutineTestOnTestStepExecuting(object sender, EventArgs e)
        {
            // The step type is read under the lock on the calling thread and then captured, so the
            // GUI thread displays the step that was executing when the event was raised.
            RoutineTestStepType stepType = ServiceLock.Instance.DoSafe(() => ExecutingTest.ExecutingStep.StepType);
            if (_guiWorker.CheckAccess())
            {
                ServiceLock.Instance.DoSafe(
                    () => ShowExecuting(stepType));
            }
            else
            {
                _guiWorker.DoTask(() => ServiceLock.Instance.DoSafe(
                    () => ShowExecuting(stepType)));
            }
        }

        /// <summary>
        /// Closes any leftover informational box, then shows a progress message for zero, tare and
        /// weight steps. Preparation, dosing and weight handling steps show nothing. Any other type
        /// throws InvalidOperationException. If an id is still stored, an error is logged and the
        /// id is then replaced by the new entry.
        /// </summary>
        private void ShowExecuting(RoutineTestStepType stepType)
        {
            HideObsoleteMessageBox();
            string statusBarMessage;
            if (stepType == RoutineTestStepType.Zero)
            {
                statusBarMessage = LocalizationHelper.Translate("{GlobalStatusBarMessageZeroing}");
            }
            else if (stepType == RoutineTestStepType.Tare)
            {
                statusBarMessage = LocalizationHelper.Translate("{GlobalStatusBarMessageTaring}");
            }
            else if (stepType == RoutineTestStepType.Weight)
            {
                statusBarMessage = LocalizationHelper.Translate("{GlobalFetchingStableWeightStatusBarMessage}");
            }
            else if (stepType == RoutineTestStepType.PrepareTestPoint || stepType == RoutineTestStepType.DosePowder || stepType == RoutineTestStepType.AddTestWeight || stepType == RoutineTestStepType.RemoveTestWeight)
            {
                // no Message for status bar
                return;
            }
            else
            {
                throw new InvalidOperationException("Executing step of unknown type: " + stepType);
            }
            if (_executingStepStatusBarId != Guid.Empty)
            {
                Log.ErrorFormat("Previous status bar was not removed in RoutineTestGuiService.ShowExecuting (id: '{0}')", _executingStepStatusBarId);
            }
            _executingStepStatusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress, false, statusBarMessage, null, null);
        }

        /// <summary>
        /// Forwards only for a repeatability test with dosing automation. For any other test
        /// nothing happens and placeWeightFinished is not called.
        /// </summary>
        public void PlaceWeight(Action placeWeightFinished)
        {
            var currentRoutineTest = ExecutingTest as RepeatabilityTestWithDosingAutomation;
            if (currentRoutineTest != null)
            {
                currentRoutineTest.PlaceWeight(placeWeightFinished);
            }
        }

        /// <summary>
        /// Same rule as PlaceWeight: other test types neither act nor call removeWeightFinished.
        /// </summary>
        public void RemoveWeight(Action removeWeightFinished)
        {
            var currentRoutineTest = ExecutingTest as RepeatabilityTestWithDosingAutomation;
            if (currentRoutineTest != null)
            {
                currentRoutineTest.RemoveWeight(removeWeightFinished);
            }
        }

        /// <summary>
        /// Closes the stored box once and clears the id, so a repeat call does nothing.
        /// </summary>
        private void HideObsoleteMessageBox()
        {
            if (_messageBoxId != Guid.Empty)
            {
                _messageBoxGuiService.HideMessageBox(_messageBoxId);
                _messageBoxId = Guid.Empty;
            }
        }

        /// <summary>
        /// Event handler. called from routine test ExecuteStatus callback when a test step to the current test.
        /// </summary>
        private void CurrentRoutineTestOnTestStepExecuted(object sender, TestStepExecutedEventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                HandleStepResultCallback(e.TestStep, e.Error, _executingStepStatusBarId);
                _executingStepStatusBarId = Guid.Empty;
            }
        }

        private void ShowLevelingWarningMessageBox()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{PopupResultCreationNotAllowedTitle}"), MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Close }, LocalizationHelper.Translate("{PopupResultCreationNotAllowedMessage}"), null);
        }

        /// <summary>
        /// Handles a step result on the GUI thread, re-posting itself with the same arguments if
        /// needed. It first hides the step's status bar entry, then stops if the test is gone.
        /// Otherwise it shows the pop-up that matches the error.
        /// </summary>
        private void HandleStepResultCallback(
            BaseRoutineTestStep testStep, TestStepError error, Guid statusBarIdToRemove)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(
                    () => HandleStepResultCallback(testStep, error, statusBarIdToRemove));
                return;
            }
            using (new LockScope(ServiceLock.Instance))
            {
                // An empty id means the caller had no entry to hand over, for example when the
                // confirmed step showed no status bar. The entry stored now, if any, is taken
                // instead.
                if (statusBarIdToRemove == Guid.Empty)
                {
                    statusBarIdToRemove = _executingStepStatusBarId;
                    _executingStepStatusBarId = Guid.Empty;
                }
                _statusBarService.Hide(statusBarIdToRemove);
                if (ExecutingTest == null)
                {
                    // Test was cancelled, just ignore
                    return;
                }
                // Unattended tests never show step error pop-ups. None, Confirmed, Rejected and
                // Canceled (the cancel ends the test) need none either. An unknown error throws on
                // the GUI thread.
                if (!ExecutingTest.UnattendedExecution)
                {
                    switch (error)
                    {
                        case TestStepError.None:
                        case TestStepError.Confirmed:
                        case TestStepError.Rejected:
                        case TestStepError.Canceled:
                            break;
                        case TestStepError.Overload:
                            HandleOverload(testStep);
                            break;
                        case TestStepError.Underload:
                            HandleUnderload(testStep);
                            break;
                        case TestStepError.OutOfSpecification:
                            HandleOutOfSpecification(testStep);
                            break;
                        case TestStepError.Timeout:
                            HandleTimeout(testStep);
                            break;
                        case TestStepError.NegativeGrossWeight:
                            HandleNegativeGrossWeight(testStep);
                            break;
                        case TestStepError.AboveZeroRange:
                            HandleAboveZeroRange(testStep);
                            break;
                        case TestStepError.BelowZeroRange:
                            HandleBelowZeroRange(testStep);
                            break;
                        case TestStepError.MinWeighTestHeadNotAttached:
                            HandleMinWeighTestHeadNotAttached();
                            break;
                        default:
                            throw new InvalidOperationException("Unhandled step error: " + error);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only tare or weight steps; anything else, including null, throws. The box id is
        /// stored so the next step closes it.
        /// </summary>
        private void HandleOutOfSpecification(BaseRoutineTestStep testStep)
        {
            TareTestStep tareTestStep = testStep as TareTestStep;
            WeightTestStep weightTestStep = testStep as WeightTestStep;
            if (tareTestStep == null && weightTestStep == null)
            {
                string stepTypeName = testStep == null ? "null step" : testStep.GetType().Name;
                throw new InvalidOperationException("Unexpected step type: " + stepTypeName);
            }

            string popupTitle;
            string popupMessage;

            if (tareTestStep != null)
            {
                popupTitle = LocalizationHelper.Translate(@"{RoutineTestPopupWrongTareWeightTitle}");
                string tareWeight = WeightHelper.GetFormattedWeight(tareTestStep.TareValue);
                string unitString = tareTestStep.TareValueUnit.Value.GetStringValue();
                // The key is built from two optional parts: "Automated" when the test automation
                // is Automated, and "WithName" when the tare has a name. For example, an automated
                // test with no tare name gives {AutomatedRoutineTestPopupWrongTareWeightMessage},
                // and a manual test with a name gives
                // {RoutineTestPopupWrongTareWeightWithNameMessage}.
                string messageKeyName = "{" +
                                        StringHelper.Format("{0}RoutineTestPopupWrongTareWeight{1}Message",
                                            testStep.RoutineTest.Automation == RoutineTestAutomation.Automated ? "Automated" : string.Empty,
                                            string.IsNullOrEmpty(tareTestStep.TareName) ? string.Empty : "WithName") +
                                        "}";
                popupMessage = LocalizationHelper.Translate(messageKeyName, tareWeight, unitString, tareTestStep.TareName);
            }
            else
            {
                popupTitle = LocalizationHelper.Translate(@"{RoutineTestPopupWrongTestWeightTitle}");
                var individualTestWeight = weightTestStep.TestWeight as IIndividualTestWeight;
                bool isRepeatabilityWithDosingAutomation = (testStep.RoutineTest is RepeatabilityTestWithDosingAutomation);
                // The dosing head text is used only when the test is a repeatability test with
                // dosing automation and the weight is an individual test weight. Every other case
                // names the test weight.
                popupMessage = isRepeatabilityWithDosingAutomation && individualTestWeight != null
                                                                ? LocalizationHelper.Translate("{RoutineTestPopupWrongTestWeightOfArpt1Message}", individualTestWeight.DosingHeadId)
                                                                : LocalizationHelper.Translate("{RoutineTestPopupWrongTestWeightMessage}", weightTestStep.TestWeight.Name);
            }
            _messageBoxId = _messageBoxGuiService.ShowExtraSmallMessageBox(popupTitle, MessageBoxIcon.Information, null,
                                     new List<Workaction> { Workaction.Accept },
                                     popupMessage, workaction => { });
        }

        /// <summary>
        /// Picks the title and text for a timeout by step type: zero, tare or weight. Any other
        /// type, or null, throws. The box is not stored, so it is not closed by the next step.
        /// </summary>
        private void HandleTimeout(BaseRoutineTestStep testStep)
        {
            string popupTitle;
            string popupMessage;

            if (testStep is ZeroTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleZeroTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageZeroTimeoutUnstable}");
            }
            else if (testStep is TareTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleTareTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageTareTimeoutUnstable}");
            }
            else if (testStep is WeightTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedTitle}");
                popupMessage = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedUnstableMessage}");
            }
            else
            {
                string message = "Unexpected Timeout: " + (testStep == null ? "null step" : testStep.GetType().Name);
                throw new InvalidOperationException(message);
            }

            _messageBoxGuiService.ShowExtraSmallMessageBox(popupTitle, MessageBoxIcon.Information, null,
                                     new List<Workaction> { Workaction.Close }, popupMessage, workaction => { });
        }

        /// <summary>
        /// Same mapping as the timeout handler, with underload texts. The zero and tare cases reuse
        /// the timeout titles.
        /// </summary>
        private void HandleUnderload(BaseRoutineTestStep testStep)
        {
            string popupTitle;
            string popupMessage;

            if (testStep is ZeroTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleZeroTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageZeroTimeoutUnderload}");
            }
            else if (testStep is TareTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleTareTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageTareTimeoutUnderload}");
            }
            else if (testStep is WeightTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedTitle}");
                popupMessage = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedUnderloadMessage}");
            }
            else
            {
                string message = "Unexpected Underload: " + (testStep == null ? "null step" : testStep.GetType().Name);
                throw new InvalidOperationException(message);
            }

            _messageBoxGuiService.ShowExtraSmallMessageBox(popupTitle, MessageBoxIcon.Information, null,
                                     new List<Workaction> { Workaction.Close }, popupMessage, workaction => { });
        }

        /// <summary>
        /// Same mapping again, with overload texts. Step types other than zero, tare or weight
        /// throw InvalidOperationException.
        /// </summary>
        private void HandleOverload(BaseRoutineTestStep testStep)
        {
            string popupTitle;
            string popupMessage;

            if (testStep is ZeroTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleZeroTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageZeroTimeoutOverload}");
            }
            else if (testStep is TareTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{GlobalMessageBoxTitleTareTimeout}");
                popupMessage = LocalizationHelper.Translate(@"{GlobalMessageBoxMessageTareTimeoutOverload}");
            }
            else if (testStep is WeightTestStep)
            {
                popupTitle = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedTitle}");
                popupMessage = LocalizationHelper.Translate(@"{RoutineTestPopupMeasurementAbortedOverloadMessage}");
            }
            else
            {
                string message = "Unexpected Overload: " + (testStep == null ? "null step" : testStep.GetType().Name);
                throw new InvalidOperationException(message);
            }

            _messageBoxGuiService.ShowExtraSmallMessageBox(popupTitle, MessageBoxIcon.Information, null,
                                     new List<Workaction> { Workaction.Close }, popupMessage, workaction => { });
        }

        /// <summary>
        /// Valid only for a tare step; any other step type, or null, throws.
        /// </summary>
        private void HandleNegativeGrossWeight(BaseRoutineTestStep testStep)
        {
            if (testStep is TareTestStep)
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate(@"{GlobalMessageBoxTitleTareTimeout}"), MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Close }, LocalizationHelper.Translate(@"{GlobalMessageBoxMessageTareTimeoutNegativeGrossWeight}"), null);
                return;
            }

            string message = "Unexpected NegativeGrossWeight: " + (testStep == null ? "null step" : testStep.GetType().Name);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Valid only for a zero step; other types throw.
        /// </summary>
        private void HandleAboveZeroRange(BaseRoutineTestStep testStep)
        {
            if (testStep is ZeroTestStep)
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate(@"{GlobalMessageBoxTitleZeroTimeout}"), MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Close }, LocalizationHelper.Translate(@"{GlobalMessageBoxMessageZeroTimeoutAboveZeroRange}"), null);
                return;
            }

            string message = "Unexpected AboveZeroRange: " + (testStep == null ? "null step" : testStep.GetType().Name);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Valid only for a zero step, as for AboveZeroRange.
        /// </summary>
        private void HandleBelowZeroRange(BaseRoutineTestStep testStep)
        {
            if (testStep is ZeroTestStep)
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate(@"{GlobalMessageBoxTitleZeroTimeout}"), MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Close }, LocalizationHelper.Translate(@"{GlobalMessageBoxMessageZeroTimeoutBelowZeroRange}"), null);
                return;
            }

            string message = "Unexpected BelowZeroRange: " + (testStep == null ? "null step" : testStep.GetType().Name);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Shown for this error whatever the step type.
        /// </summary>
        private void HandleMinWeighTestHeadNotAttached()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate(@"{RoutineTestNoMinWeighTestHeadAttachedTitle}"), MessageBoxIcon.Confirm, null,
                                     new List<Workaction> { Workaction.Close }, LocalizationHelper.Translate(@"{RoutineTestNoMinWeighTestHeadAttached}"), null);
        }

        /// <summary>
        /// Checks if the current code is executed on the UI thread.
        /// </summary>
        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException(
                    "RoutineTestGuiService must only be accessed on UI thread");
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            // The handler is copied to a local, so a subscriber removed between the null check and
            // the call does not cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region output items

        /// <summary>
        /// Gets the prefix for the registered text resources like title and message.
        /// </summary>
        /// <param name="state">The state of the execution.</param>
        public string GetTextPrefix(bool state)
        {
            return "RoutineTestCompletion";
        }

        /// <summary>
        /// Gets the free space needed to create temp output.
        /// </summary>
        public ulong RequiredDiskSpace
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the progress title for the given state.
        /// </summary>
        /// <param name="state">The state of the execution.</param>
        public string GetProgressTitle(bool state)
        {
            return LocalizationHelper.Translate("{GuiPrintJobPrintProgressTitle}");
        }

        /// <summary>
        /// Gets the progress icon for the given state.
        /// </summary>
        /// <param name="state">The state of the execution.</param>
        public string GetProgressIcon(bool state)
        {
            return "printer_titlebar_re";
        }

        /// <summary>
        /// Gets if canceling of output is allowed.
        /// </summary>
        /// <param name="state">The state of the execution.</param>
        public bool GetCancelAllowed(bool state)
        {
            return true;
        }

        /// <summary>
        /// Cancels the routine test output generation.
        /// </summary>
        public void CancelPrintOutput()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest != null)
                {
                    ExecutingTest.CancelOutput();
                }
            }
        }

        /// <summary>
        /// Outputs the progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ProgressEventArgs"/> instance containing the event data.</param>
        private void CurrentRoutineTestOnOutputProgressChanged(object sender, ProgressEventArgs args)
        {
            bool hasTest = false;
            bool isTestRunning = false;

            using (new LockScope(ServiceLock.Instance))
            {
                if (ExecutingTest != null)
                {
                    hasTest = true;
                    isTestRunning = ExecutingTest.ExecutionState == RoutineTestExecutionState.Executing;
                }
            }
            if (hasTest)
            {
                bool shouldBeShown = ShouldOutputBeShown(args as OutputResultProgressEventArgs);
                if (shouldBeShown)
                {
                    _exportAndPrintDialogs.OutputProgressChanged(isTestRunning, args, isTestRunning);
                }
            }
        }

        /// <summary>
        /// Checks if the progress events that are fired during the output generation are relevant for the user.
        /// </summary>
        /// <param name="resultProgressEventArgs">The event args.</param>
        private bool ShouldOutputBeShown(OutputResultProgressEventArgs resultProgressEventArgs)
        {
            if (resultProgressEventArgs != null && ExecutingTest.UnattendedExecution && resultProgressEventArgs.Result != OutputResult.Preview)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hides the progress bar and cleanly executes all commands waiting for task completion.
        /// </summary>
        private void HideProgress()
        {
            _exportAndPrintDialogs.HideProgress();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the first disposing call it unhooks the facade events, removes the cancel entry
        /// point, drops the facade and executing test references, and disposes the dialogs. The
        /// flag is set on every call, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_routineTestApplicationFacade != null)
                    {
                        _routineTestApplicationFacade.PropertyChanged -= RoutineTestApplicationFacadePropertyChanged;
                        _routineTestApplicationFacade.IsTestRunningStateChanged -= RoutineTestApplicationFacadeIsTestRunningStateChanged;
                        _routineTestApplicationFacade.CancelRoutineTestHandler = null;
                        _routineTestApplicationFacade = null;
                    }
                    _executingTest = null;
                    _exportAndPrintDialogs.Dispose();
                }
            }
            _disposed = true;
        }

        #endregion
    }
}
