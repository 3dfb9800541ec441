/*
 * Runs a scheduled powder dosing routine test as a UI job and maps the test's outcome onto a job
 * termination reason. CanExecute first checks a list of silent conditions that postpone the job
 * without any message. It then checks an ordered list of conditions that each have their own
 * message box, and remembers the first one that holds so PostponedExecution can show its message
 * once. Execute validates the head data and asks the routine test GUI service to start the test.
 * From then on the job follows the test's ExecutionState changes, handled on the GUI worker, and
 * each outcome reaches Finish, which raises Finished. Dispose removes the PropertyChanged
 * subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    public class PowderDosingTestUiJob : UiJob, IPowderDosingTestUiJob
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PowderDosingTestUiJob));
        private readonly IRoutineTestGuiService _routineTestGuiService;
        private readonly IWorker _guiWorker;
        private readonly IPowderDosingTestGuiService _powderDosingTestGuiService;
        private readonly PowderDosingTest _powderDosingTest;
        private readonly IPowderDosingTestDataValidator _powderDosingTestDataValidator;

        /// <summary>
        /// Predicates that postpone the job without telling the user; any one returning true blocks
        /// execution.
        /// </summary>
        private readonly List<Func<bool>> _silentPostponeConditions;
        /// <summary>
        /// Checked in list order, and only the first fulfilled entry is shown, so the order sets
        /// which message wins.
        /// </summary>
        private readonly List<PostponeCondition> _postponeConditions;
        /// <summary>
        /// Set by CanExecute and read by PostponedExecution, so CanExecute must run first for the
        /// specific message to appear.
        /// </summary>
        private PostponeCondition _postponeConditionToShow;
        /// <summary>
        /// Never reset in this class, so each job instance shows at most one postpone message.
        /// </summary>
        private bool _isPostponeInformed;
        private bool _disposed;

        public PowderDosingTestUiJob(IWorker guiWorker, IUiJobDisplayConditions uiJobConditions, IRoutineTestGuiService routineTestGuiService, IPowderDosingTestGuiService powderDosingTestGuiService, PowderDosingTest powderDosingTest, IPowderDosingTestDataValidator powderDosingTestDataValidator, ILoadcell loadcell)
        {
            _powderDosingTestDataValidator = powderDosingTestDataValidator;
            ParameterHelper.ThrowIfNull(uiJobConditions, "uiJobDisplayConditions");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _routineTestGuiService = ParameterHelper.ThrowIfNull(routineTestGuiService, "routineTestGuiService");
            _powderDosingTestGuiService = ParameterHelper.ThrowIfNull(powderDosingTestGuiService, "powderDosingTestGuiService");
            _powderDosingTest = ParameterHelper.ThrowIfNull(powderDosingTest, "powderDosingTest");
            _powderDosingTestDataValidator = ParameterHelper.ThrowIfNull(powderDosingTestDataValidator, "powderDosingTestDataValidator");
            ParameterHelper.ThrowIfNull(loadcell, "loadcell");

            // Only the loadcell lambda needs the constructor parameter, which it captures; the
            // loadcell is not stored otherwise.
            _silentPostponeConditions = new List<Func<bool>>
            {
                uiJobConditions.IsAnyEditorShown,
                uiJobConditions.IsInStandbyMode,
                uiJobConditions.IsBusyIndicatorShown,
                () => loadcell.OperatingState != OperatingState.Weighing,
                IsMessageBoxShown,
                IsProgressBarShown,
                IsAcceptTermsShown
            };

            // Example: with the balance blocked and a dialog open, IsBlocked comes before
            // IsDialogShown, so the balance-blocked message is chosen.
            _postponeConditions = new List<PostponeCondition>
            {
                new PostponeCondition(uiJobConditions.IsLoggedOutAndNotBlocked, _powderDosingTestGuiService.ShowNoUserLoggedInMessageBox),
                new PostponeCondition(uiJobConditions.IsBlocked, _powderDosingTestGuiService.ShowBalanceBlockedMessageBox),
                new PostponeCondition(IsServiceActive, _powderDosingTestGuiService.ShowServiceModeActiveMessageBox),
                new PostponeCondition(uiJobConditions.IsAnyOperationRunning, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(uiJobConditions.IsLevelingAidShown, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(IsOverlayShown, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(uiJobConditions.IsDialogShown, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(uiJobConditions.IsLeftFlyInOpen, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(uiJobConditions.IsTopFlyInOpen, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox),
                new PostponeCondition(uiJobConditions.IsRightFlyInHighDetailOpen, _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox)
            };

            // Test completion is seen only through this event, because the StartTest callback
            // below reacts only to a failed start.
            _powderDosingTest.PropertyChanged += PowderDosingTestOnPropertyChanged;
        }

        private void Start()
        {
            if (IsExecutionInProgress)
            {
                throw new InvalidOperationException("Powder dosing test UI job is already in progress.");
            }

            // Invalid head data ends the job as Canceled before IsExecutionInProgress is set, so
            // nothing is started or stopped.
            var headDataErrors = _powderDosingTestDataValidator.ValidatePowderDosingTestHeadData(_powderDosingTest).ToList();
            if (headDataErrors.Any())
            {
                _powderDosingTestGuiService.ShowInvalidDataMessageBox(headDataErrors, null);
                Finish(false, JobTerminationReason.Canceled);
                return;
            }
            
            IsExecutionInProgress = true;
            // The callback only handles a failed start. A failure caused by head removal counts as
            // a user cancel and anything else as Error. A successful start finishes later through
            // HandleExecutionStateChanged.
            _routineTestGuiService.StartTest(_powderDosingTest, RoutineTestTrigger.ScheduleStart, false, isStarted =>
                                                                                                         {
                                                                                                             if (!isStarted)
                                                                                                             {
                                                                                                                 if (_powderDosingTest.IsAbortedDueToHeadRemove)
                                                                                                                 {
                                                                                                                     Finish(false, JobTerminationReason.Canceled);
                                                                                                                 }
                                                                                                                 else
                                                                                                                 {
                                                                                                                     Finish(false, JobTerminationReason.Error);
                                                                                                                 }
                                                                                                             }
                                                                                                         });
        }

        /// <summary>
        /// Clears the in-progress flag and raises Finished before the optional stop request.
        /// Listeners are therefore notified without waiting for the stop to complete.
        /// </summary>
        private void Finish(bool stopTest, JobTerminationReason reason)
        {
            IsExecutionInProgress = false;
            FireFinished(reason);

            if (stopTest)
            {
                // The stop result comes back asynchronously. A SpectraException from it is only
                // logged at debug level, while other exception types are not caught here.
                _routineTestGuiService.StopTest(RoutineTestStopAction.UserPaused, stopDoneCallback =>
                                                                                  {
                                                                                      try
                                                                                      {
                                                                                          stopDoneCallback.RethrowException();
                                                                                      }
                                                                                      catch (SpectraException exception)
                                                                                      {
                                                                                          Logger.DebugFormat("Finish() Exception occurred: {0}", exception.GetFullMessage());
                                                                                      }
                                                                                  });
            }
        }

        private void PowderDosingTestOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ExecutionState changes matter; every other property notification is ignored.
            if (e.PropertyName != "ExecutionState")
            {
                return;
            }

            HandleExecutionStateChanged(_powderDosingTest.ExecutionState);
        }

        private void HandleExecutionStateChanged(RoutineTestExecutionState executionState)
        {
            // Property changes can arrive off the GUI thread, so the call re-posts itself to the
            // GUI worker and continues there with the captured state value.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => HandleExecutionStateChanged(executionState));
                return;
            }

            // Stopped maps to Completed and Pending maps to CompletionConditionsNotMet. States not
            // listed here leave the job running.
            if (executionState == RoutineTestExecutionState.Stopped)
            {
                Finish(false, JobTerminationReason.Completed);
            }
            else if (executionState == RoutineTestExecutionState.Pending)
            {
                Finish(false, JobTerminationReason.CompletionConditionsNotMet);
            }
            else if (executionState == RoutineTestExecutionState.Canceled)
            {
                if (_powderDosingTest.IsAbortedDueToHeadRemove)
                {
                    // After head removal, the job finishes only once the message box has been
                    // closed, via its close callback.
                    _powderDosingTestGuiService.ShowTestCanceledDueToHeadRemoveMessageBox(_powderDosingTest.HeadId, () => Finish(false, JobTerminationReason.Canceled));
                }
                else
                {
                    // A Canceled state that already has a non-Aborted result finishes nothing
                    // here.
                    if (_powderDosingTest.ResultData == null || _powderDosingTest.ResultData.Result == RoutineTestResult.Aborted)
                    {
                        Finish(false, JobTerminationReason.Canceled);
                    }
                }
            }
        }

        public override void Execute()
        {
            EnsureNotDisposed();
            Start();
        }

        public override bool CanExecute()
        {
            EnsureNotDisposed();
            // All is true only when every silent condition is false, so any true condition
            // postpones without a message and clears the remembered condition.
            var isSilentPostpone = _silentPostponeConditions.All(condition => condition() == false);
            if (!isSilentPostpone)
            {
                _postponeConditionToShow = null;
                return false;
            }

            // FirstOrDefault stops at the first match, so later conditions keep their earlier
            // cached IsFulfilled value.
            _postponeConditionToShow = _postponeConditions.FirstOrDefault(x => x.UpdateIsFulfilled());

            isSilentPostpone = _postponeConditionToShow == null;
            // True only when no message-bearing condition holds either.
            return isSilentPostpone;
        }

        public override void Cancel()
        {
            EnsureNotDisposed();
            // Without a running test there is nothing to stop, and Finished is not raised.
            if (!IsExecutionInProgress)
            {
                return;
            }

            // Passing true also asks the service to stop the test with the UserPaused action.
            Finish(true, JobTerminationReason.Canceled);
        }

        public override void PostponedExecution()
        {
            EnsureNotDisposed();

            // A silent condition still holding keeps the user uninformed. In that case nothing is
            // shown and the one-time flag is not consumed.
            var isSilentPostpone = _silentPostponeConditions.Any(condition => condition() == true);
            if (isSilentPostpone)
            {
                return;
            }
            ShowUiJobPostponeMessageIfNotYetDisplayed();
        }

        public bool IsExecutionInProgress
        {
            get;
            private set;
        }

        private void ShowUiJobPostponeMessageIfNotYetDisplayed()
        {
            if (_isPostponeInformed)
            {
                return;
            }

            // With no remembered condition, for example when CanExecute postponed silently and the
            // silent conditions have since cleared, the generic finish-pending-work message is
            // shown.
            if (_postponeConditionToShow != null)
            {
                _postponeConditionToShow.ShowMessage(null);
                _isPostponeInformed = true;
            }
            else
            {
                _powderDosingTestGuiService.ShowFinishPendingWorkScreenMessageBox(null);
                _isPostponeInformed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing. The event handler is detached only on the disposing path, and
        /// the object is marked disposed either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _powderDosingTest.PropertyChanged -= PowderDosingTestOnPropertyChanged;
            }
            _disposed = true;
        }

        private void EnsureNotDisposed()
        {
            if (_disposed)
            {
                // The message holds the type name and hash code so individual job instances can be
                // told apart.
                throw new ObjectDisposedException("{0} ({1})".FormatInvariant(typeof(PowderDosingTestUiJob).Name, GetHashCode()));
            }
        }

        /// <summary>
        /// Pairs a postpone predicate with the message box for it. The action takes a close
        /// callback, which this job always passes as null.
        /// </summary>
        private class PostponeCondition
        {
            private readonly Func<bool> _postponeFunc;
            private readonly Action<Action> _showMessageAction;
            private bool _isFulfilled;

            public PostponeCondition(Func<bool> postponeFunc, Action<Action> showMessageAction)
            {
                _postponeFunc = ParameterHelper.ThrowIfNull(postponeFunc, "postponeFunc");
                _showMessageAction = ParameterHelper.ThrowIfNull(showMessageAction, "showMessageAction");
            }

            public bool UpdateIsFulfilled()
            {
                // Evaluates the predicate and caches the result, which only ToString reads.
                return _isFulfilled = _postponeFunc();
            }

            public void ShowMessage(Action closeAction)
            {
                _showMessageAction(closeAction);
            }

            public override string ToString()
            {
                return "IsFulfilled={0}".FormatInvariant(_isFulfilled);
            }
        }
    }
}
