/*
 * Runs the three hardware steps of a dosing job (reading the attached dosing head, moving home and
 * dosing) as asynchronous operations that report back through success and error callbacks. Each
 * running operation is held in its own field under _lockObject. Every start method refuses to
 * begin while any of those fields is set, so the steps run one at a time in the order the caller
 * starts them. Completion callbacks clear their field and then go through ContinueOrStop. It drops
 * the result after disposal or, if a Cancel is pending and no process is left running, runs the
 * cancellation callback in place of the result. Liquid dosing also swaps the weighing service's
 * tolerance profile under ServiceLock for the duration of the run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AntistaticConfiguration = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration.AntistaticConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    /// <summary>
    ///     Encapsulates the dosing process.
    /// </summary>
    /// <remarks>
    ///     This is an internal class because it is only intended to be used from a <see cref="DosingJob" />.
    ///     The dosing abstraction doesn't fully support reentrancy. The execution order is defined as: reading dosing head && going to
    ///     home => dosing.
    ///     The cancellation mechanism must notice that one of the operations is already in progress and wait until those are
    ///     finished;  before it starts the dosing (on call of cancel dosing it should
    ///     know that read dosing head or go to home is still running and it has to wait for those to finish).
    ///     It also aborts everything as soon as an operation is canceled.
    /// </remarks>
    internal class DosingAbstraction : IDisposable
    {
        /// <summary>
        /// Used only by HandleAsyncError, for warnings about cancellations that did not complete.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingAbstraction));
        /// <summary>
        /// Guards the three running-operation fields and _onCancellationFinished against concurrent
        /// use by the start methods, Cancel and the completion callbacks that arrive from queued
        /// tasks.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly IGoToHomeProcessFactory _goToHomeProcessFactory;
        private readonly IDosingProcessFactory _dosingProcessFactory;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly IDosingHeadReserverFactory _dosingHeadReserverFactory;
        private readonly IWeighingTaskService _weighingTaskService;
        private readonly IDaVinciWeighingService _weighingService;
        /// <summary>
        /// Volatile because ContinueOrStop reads it without the lock from completion callbacks;
        /// once it is set, every later completion result is dropped.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Set by Cancel and cleared just before it is invoked, so one request fires at most once;
        /// null means no cancellation is waiting.
        /// </summary>
        private Action _onCancellationFinished;
        /// <summary>
        /// Non-null while a head read started here has not yet reported back or been stopped; it
        /// also serves as a busy flag for GetErrorIfAnyProcessIsRunning.
        /// </summary>
        private PowderAndLiquidDosingHeadReader _dosingHeadReader;
        /// <summary>
        /// These two fields hold the go-home and dosing processes while they run; a pending
        /// cancellation only finishes once both are null.
        /// </summary>
        private IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> _goToHomeProcess;
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _dosingProcess;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DosingAbstraction" /> class.
        /// </summary>
        /// <param name="liquidDosingHeadDataService">The liquid dosing head data service.</param>
        /// <param name="powderDosingHeadDataService">The powder dosing head data service.</param>
        /// <param name="dosingHeadReservationFactory">The dosing head reservation factory.</param>
        /// <param name="goToHomeProcessFactory">The go to home process factory.</param>
        /// <param name="dosingProcessFactory">The dosing process factory.</param>
        public DosingAbstraction(ILiquidDosingHeadDataService liquidDosingHeadDataService, IPowderDosingHeadDataService powderDosingHeadDataService,
            IDosingHeadReserverFactory dosingHeadReservationFactory, IGoToHomeProcessFactory goToHomeProcessFactory, IDosingProcessFactory dosingProcessFactory,
            IWeighingTaskService weighingTaskService, IDaVinciWeighingService weighingService)
        {
            _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
            _powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
            _dosingHeadReserverFactory = dosingHeadReservationFactory.ThrowIfNull("dosingHeadReservationFactory");
            _goToHomeProcessFactory = goToHomeProcessFactory.ThrowIfNull("goToHomeProcessFactory");
            _dosingProcessFactory = dosingProcessFactory.ThrowIfNull("dosingProcessFactory");
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _weighingService = weighingService.ThrowIfNull("weighingService");
        }

        /// <summary>
        ///     Executes the reading of type and ID of the dosing head attached to Da Vinci.
        /// </summary>
        /// <param name="onSuccess">Callback that is called on success.</param>
        /// <param name="onError">Callback that is called on error.</param>
        /// <exception cref="ArgumentNullException">OnSuccess or onError is null.</exception>
        public void ReadDosingHeadInfo(Action<DosingHeadInfo> onSuccess, Action<DosingJobError> onError)
        {
            // The reader is built before the lock is taken and is simply discarded if the busy
            // check fails.
            var dosingHeadReader = new PowderAndLiquidDosingHeadReader(_liquidDosingHeadDataService, _powderDosingHeadDataService, _dosingHeadReserverFactory);

            DosingJobError error;
            lock (_lockObject)
            {
                // The error context passed here is DosingError, so a rejected head read is
                // reported under that state rather than DosingHeadInvalid.
                error = GetErrorIfAnyProcessIsRunning(DosingJobErrorState.DosingError);
                if (error != null)
                {
                    HandleError(error, onError);
                    return;
                }

                // Publishing the reader makes other start calls fail and lets Cancel find it and
                // stop it.
                _dosingHeadReader = dosingHeadReader;
            }

            // Both callbacks clear the field before continuing, so a step started from inside
            // onSuccess or onError passes the busy check.
            dosingHeadReader.StartReading(dosingHeadInfo =>
            {
                lock (_lockObject)
                {
                    _dosingHeadReader = null;
                }

                // ContinueOrStop skips onSuccess after disposal, or when a finished cancellation
                // takes its place.
                ContinueOrStop(() => onSuccess(dosingHeadInfo));
            }, (errorState, errorMessage) =>
            {
                lock (_lockObject)
                {
                    _dosingHeadReader = null;
                }

                // Only ErrorReadingDosingHead is reported as an error; any other read error state
                // is passed on as success with null head info.
                if (errorState == ReadDosingHeadErrorState.ErrorReadingDosingHead)
                {
                    ContinueOrStop(() => HandleReadDosingHeadError(onError, errorState, errorMessage));
                }
                else
                {
                    ContinueOrStop(() => onSuccess(null));
                }
            });
        }

        /// <summary>
        ///     Executes the go to home procedure.
        /// </summary>
        /// <param name="onSuccess">Callback that is called on success.</param>
        /// <param name="onError">Callback that is called on error.</param>
        /// <exception cref="ArgumentNullException">OnSuccess or onError is null.</exception>
        public void GoToHomePosition(Action onSuccess, Action<DosingJobError> onError)
        {
            // The process is created before the busy check; if the check fails, it is never
            // executed.
            var goToHomeProcess = _goToHomeProcessFactory.CreateCancelableProcess();

            DosingJobError error;
            lock (_lockObject)
            {
                error = GetErrorIfAnyProcessIsRunning(DosingJobErrorState.GoToHomeError);
                if (error != null)
                {
                    HandleError(error, onError);
                    return;
                }

                _goToHomeProcess = goToHomeProcess;
            }

            // Execution is queued as a business task so the caller returns at once; the outcome
            // callback clears _goToHomeProcess before OnGoToHomeFinished maps the outcome.
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                goToHomeProcess.Execute(processOutcome =>
                {
                    lock (_lockObject)
                    {
                        _goToHomeProcess = null;
                    }

                    ContinueOrStop(() =>
                        OnGoToHomeFinished(processOutcome, goToHomeProcess, onSuccess, onError));
                });
            }, "DosingAbstraction.GoToHomePosition");
        }

        /// <summary>
        ///     Executes the dosing procedure.
        /// </summary>
        /// <param name="dosingJob">The dosing job.</param>
        /// <param name="dosingHeadInfo">The dosing head info.</param>
        /// <param name="onSuccess">Callback that is called on success.</param>
        /// <param name="onError">Callback that is called on error.</param>
        /// <exception cref="ArgumentNullException">OnSuccess or onError is null.</exception>
        public void ExecuteDosing(IDosingJob dosingJob, DosingHeadInfo dosingHeadInfo, Action<DosingProcessResult> onSuccess, Action<DosingJobError> onError)
        {
            var processType = DosingProcessType.Powder;
            // Stays null for powder heads; it is only read on the liquid early-error path below.
            IToleranceProfile previousToleranceProfile = null;
            DosingPositionConfiguration dosingPositionConfiguration;
            IAutomatedDosingMethod automatedDosingMethod;

            AntistaticConfiguration antistaticConfiguration;
            // The current task and its method are read under ServiceLock; the explicit casts throw
            // InvalidCastException if the current task or its method is not of the automated
            // dosing type.
            using (new LockScope(ServiceLock.Instance))
            {
                var automatedDosingTask = (IAutomatedDosingTask)_weighingTaskService.CurrentTask;
                automatedDosingMethod = (IAutomatedDosingMethod)automatedDosingTask.Method;
                antistaticConfiguration = GetAntistaticConfiguration(automatedDosingMethod);
                dosingPositionConfiguration = GetDosingPositionConfiguration(automatedDosingTask, automatedDosingMethod);

                // For a liquid head, the weighing service is switched to the method's liquid
                // tolerance profile for the run, and the previous profile is kept so the
                // early-error path can put it back.
                if(dosingHeadInfo.DosingHeadType == DosingHeadType.Powder)
                {
                    processType = DosingProcessType.Powder;
                }
                else
                {
                    processType = DosingProcessType.Liquid;
                    previousToleranceProfile = _weighingService.CurrentToleranceProfile;
                    _weighingService.CurrentToleranceProfile = automatedDosingMethod.LiquidDosingToleranceProfileConfiguration.ToleranceProfile;
                }
                
            }

            var dosingProcessCreator = new DosingProcessCreator(_dosingProcessFactory);
            var dosingProcess = dosingProcessCreator.CreateDosingProcess(
                processType,
                dosingJob.TargetWeight,
                dosingJob.LowerTolerance,
                dosingJob.UpperTolerance,
                antistaticConfiguration,
                true,
                true,
                true,
                DosingLiftAction.MoveToLastValidPosition,
                dosingPositionConfiguration,
                dosingHeadInfo.DosingHeadType,
                dosingHeadInfo.HeadId,
                false);

            // The busy check comes after the profile switch, so a rejection must undo that switch
            // before reporting the error.
            DosingJobError error;
            lock (_lockObject)
            {
                error = GetErrorIfAnyProcessIsRunning(DosingJobErrorState.DosingError);
                if (error == null)
                {
                    _dosingProcess = dosingProcess;
                }
            }

            if (error != null)
            {
                if (processType == DosingProcessType.Liquid)
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        _weighingService.CurrentToleranceProfile = previousToleranceProfile;
                    }
                }

                HandleError(error, onError);
                return;
            }

            // Dosing is queued as a business task; the outcome callback clears _dosingProcess
            // first, so a cancellation waiting on it can finish.
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                dosingProcess.Execute(outcome =>
                {
                    lock (_lockObject)
                    {
                        _dosingProcess = null;
                    }

                    // After a liquid run, the profile is set from the method's
                    // ToleranceProfileConfiguration, read again under ServiceLock, not from
                    // previousToleranceProfile. This happens for every outcome and before
                    // ContinueOrStop, so it applies even when the result is dropped.
                    if (dosingHeadInfo.DosingHeadType == DosingHeadType.Liquid)
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            var automatedDosingTask = (IAutomatedDosingTask)_weighingTaskService.CurrentTask;
                            var weighingMethod = (IAutomatedDosingMethod)automatedDosingTask.Method;
                            _weighingService.CurrentToleranceProfile = weighingMethod.ToleranceProfileConfiguration.ToleranceProfile;
                        }
                    }

                    ContinueOrStop(() =>
                        OnDosingProcessFinished(outcome, dosingProcess, onSuccess, onError));
                });
            }, "DosingAbstraction.ExecuteDosing");
        }

        /// <summary>
        ///     Cancel currently running dosing processes and the dosing job.
        /// </summary>
        /// <param name="onCancellationFinished">
        ///     Callback that is called when cancellation is finished, maybe <c>null</c> if no action
        ///     is required
        /// </param>
        public void Cancel(Action onCancellationFinished)
        {
            // The callback is stored first, so a process completion arriving from here on can be
            // routed to it by ContinueOrStop instead of the caller's continuation.
            lock (_lockObject)
            {
                _onCancellationFinished = onCancellationFinished;

                PowderAndLiquidDosingHeadReader dosingHeadReader;
                lock (_lockObject)
                {
                    // The reader is taken and cleared together, so its own completion callback and
                    // a second Cancel find nothing to stop; head reads are not part of the
                    // condition that finishes a cancellation.
                    dosingHeadReader = _dosingHeadReader;
                    _dosingHeadReader = null;
                }

                if (dosingHeadReader != null)
                {
                    dosingHeadReader.StopReading();
                }

                IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> goToHomeProcess;
                lock (_lockObject)
                {
                    goToHomeProcess = _goToHomeProcess;
                }

                if (goToHomeProcess != null)
                {
                    // When cancellation starts and completes, the field is cleared through
                    // OnGoToHomeCancelationFinished, which is also passed as the second argument.
                    // A start that did not complete is only logged through HandleAsyncError with
                    // an empty follow-up, leaving the field for the process's own outcome callback
                    // to clear.
                    goToHomeProcess.Cancel(cancelStartedResult =>
                        {
                            cancelStartedResult.HandleWithNotCompleted(
                                completedResult => OnGoToHomeCancelationFinished(),
                                notCompletedResult => HandleAsyncError(notCompletedResult, "Cancel go to home process", () => { }));
                        },
                        OnGoToHomeCancelationFinished);
                }

                IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> dosingProcess;
                lock (_lockObject)
                {
                    dosingProcess = _dosingProcess;
                }

                if (dosingProcess != null)
                {
                    // Dosing cancellation follows the same pattern as the go-home cancellation
                    // above.
                    dosingProcess.Cancel(cancelStartedResult =>
                        {
                            cancelStartedResult.HandleWithNotCompleted(
                                completedResult => OnDosingProcessCancelationFinished(),
                                notCompletedResult => HandleAsyncError(notCompletedResult, "Cancel dosing process", () => { }));
                        },
                        OnDosingProcessCancelationFinished);
                }

                // If neither process field is set at this point, the callback fires here
                // synchronously, still under the lock.
                CallCancellationCallbackIfRequestedAndFinished();
            }
        }

        /// <summary>
        /// Repeated calls are harmless: the pending callback is cleared before it is invoked, so it
        /// runs only once.
        /// </summary>
        private void OnGoToHomeCancelationFinished()
        {
            lock (_lockObject)
            {
                _goToHomeProcess = null;
            }

            CallCancellationCallbackIfRequestedAndFinished();
        }

        /// <summary>
        /// Counterpart of OnGoToHomeCancelationFinished for the dosing process; it finishes the
        /// cancellation once the go-home field is also null.
        /// </summary>
        private void OnDosingProcessCancelationFinished()
        {
            lock (_lockObject)
            {
                _dosingProcess = null;
            }

            CallCancellationCallbackIfRequestedAndFinished();
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_dosingActionCallbackEvent")]
        private void Dispose(bool disposing)
        {
            // _disposed is set before Cancel, so completion callbacks arriving during or after
            // cancellation are dropped by ContinueOrStop. Cancel(null) requests no notification,
            // and the fields are then cleared whether or not the processes have stopped. With
            // disposing false, nothing happens.
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    Cancel(null);
                    _goToHomeProcess = null;
                    _dosingHeadReader = null;
                    _dosingProcess = null;
                }
            }
        }

        /// <summary>
        /// Starts from the method's stored position configuration and replaces its dosing position
        /// and vial-detect offset with the current task's values.
        /// </summary>
        private static DosingPositionConfiguration GetDosingPositionConfiguration(IAutomatedDosingTask automatedDosingTask,
            IAutomatedDosingMethod automatedDosingMethod)
        {
            var dosingPositionConfiguration = automatedDosingMethod.DosingPositionConfiguration
                .ChangeDosingPosition(automatedDosingTask.DosingPosition)
                .ChangeVialDetectPositionOffset(automatedDosingTask.VialDetectPositionOffset);
            return dosingPositionConfiguration;
        }

        private static AntistaticConfiguration GetAntistaticConfiguration(IAutomatedDosingMethod automatedDosingMethod)
        {
            // A null StaticDetectMode counts as detection off; only Enabled turns it on. The
            // ionizer flag and threshold are copied unchanged into the dosing-process
            // configuration type.
            var antistaticConfiguration = automatedDosingMethod.AntistaticConfiguration;
            var isStaticDetectionActive = antistaticConfiguration.StaticDetectMode != null &&
                                          antistaticConfiguration.StaticDetectMode.Value == StaticDetectMode.Enabled;
            var mdmAntistaticConfiguration = new AntistaticConfiguration(
                antistaticConfiguration.IsIonizerEnabled,
                isStaticDetectionActive,
                antistaticConfiguration.StaticDetectDetectionThreshold);
            return mdmAntistaticConfiguration;
        }

        private static void OnGoToHomeFinished(ProcessOutcome processOutcome,
            IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> goToHomeProcess, Action onSuccess, Action<DosingJobError> onError)
        {
            // Maps each outcome to exactly one callback. Success calls onSuccess, Canceled reports
            // SubProcessCancelled, Abort reports GoToHomeError with the process's abort reason,
            // and Exception adds the exception message after a prefix. An unknown outcome throws
            // instead of calling either callback.
            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    onSuccess();
                    break;
                case ProcessOutcome.Canceled:
                    onError(new DosingJobError(DosingJobErrorState.SubProcessCancelled, String.Empty));
                    break;
                case ProcessOutcome.Abort:
                    onError(new DosingJobError(DosingJobErrorState.GoToHomeError, String.Empty)
                    {
                        GoToHomeProcessAbortReason = goToHomeProcess.AbortReason
                    });
                    break;
                case ProcessOutcome.Exception:
                    onError(new DosingJobError(DosingJobErrorState.GoToHomeError, "GoToHome failed: " + goToHomeProcess.Exception.Message));
                    break;
                default:
                    throw new NotSupportedException(
                        StringHelper.Format("Value '{0}' of '{1}' is not known.", processOutcome, typeof(ProcessOutcome)));
            }
        }

        private static void OnDosingProcessFinished(ProcessOutcome processOutcome, IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> dosingProcess,
            Action<DosingProcessResult> onSuccess, Action<DosingJobError> onError)
        {
            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    // Single throws unless the process produced exactly one DosingProcessResult,
                    // so a success with zero or several results throws here and neither callback
                    // is called.
                    var dosingProcessResult = (DosingProcessResult)dosingProcess.GetResults(typeof(DosingProcessResult)).Single();
                    onSuccess(dosingProcessResult);
                    break;
                case ProcessOutcome.Canceled:
                    onError(new DosingJobError(DosingJobErrorState.SubProcessCancelled, String.Empty));
                    break;
                // The abort reason is copied from the process so the receiver of the error can
                // tell why dosing stopped.
                case ProcessOutcome.Abort:
                    onError(new DosingJobError(DosingJobErrorState.DosingError, String.Empty)
                    {
                        DosingProcessAbortReason = dosingProcess.AbortReason
                    });
                    break;
                case ProcessOutcome.Exception:
                    onError(new DosingJobError(DosingJobErrorState.DosingError, "Dosing failed: " + dosingProcess.Exception.Message));
                    break;
                default:
                    throw new NotSupportedException(
                        StringHelper.Format("Value '{0}' of '{1}' is not known.", processOutcome, typeof(ProcessOutcome)));
            }
        }

        /// <summary>
        /// Every completion callback goes through here. After disposal nothing runs, and while a
        /// cancellation is pending with both processes gone, the cancellation callback replaces the
        /// continuation. Example: Cancel is called during dosing and the outcome callback arrives
        /// before the cancel completion; it clears _dosingProcess, finds the pending callback with
        /// both fields null and calls it, and OnDosingProcessFinished is skipped.
        /// </summary>
        private void ContinueOrStop(Action continueAction)
        {
            if (_disposed)
            {
                return;
            }

            if (!CallCancellationCallbackIfRequestedAndFinished())
            {
                continueAction();
            }
        }

        private bool CallCancellationCallbackIfRequestedAndFinished()
        {
            lock (_lockObject)
            {
                // The callback is copied and cleared before it is invoked, so a reentrant check
                // from inside it returns false instead of running it again; it is invoked while
                // _lockObject is held.
                if (_onCancellationFinished != null && _goToHomeProcess == null && _dosingProcess == null)
                {
                    var onCancellationFinished = _onCancellationFinished;
                    _onCancellationFinished = null;
                    onCancellationFinished();
                    return true;
                }

                return false;
            }
        }

        private DosingJobError GetErrorIfAnyProcessIsRunning(DosingJobErrorState errorContext)
        {
            // All callers hold _lockObject, so the three fields are read consistently. Checks go
            // in the order go-home, dosing, head reader, and the first hit wins; errorContext only
            // sets the reported state. Example: GoToHomePosition called while dosing runs yields
            // GoToHomeError with "Dosing process is already running!".
            if (_goToHomeProcess != null)
            {
                return new DosingJobError(errorContext, "Go to home process is already running!");
            }

            if (_dosingProcess != null)
            {
                return new DosingJobError(errorContext, "Dosing process is already running!");
            }

            if (_dosingHeadReader != null)
            {
                return new DosingJobError(errorContext, "Dosing head reader is already running!");
            }

            return null;
        }

        private static void HandleError(DosingJobError error, Action<DosingJobError> onErrorAction)
        {
            // onError is queued as a background task instead of being called directly from within
            // the start method's lock; the task name carries the error state, for example
            // DosingAbstraction.GoToHomeError.
            BlUtilities.Task.QueueBackgroundTask(() => onErrorAction(error), StringHelper.Format("DosingAbstraction.{0}", error.DosingJobErrorState));
        }


        private static void HandleAsyncError(AsyncResult notCompletedResult, String context, Action onErrorAction)
        {
            try
            {
                // The stored failure is rethrown so it can be filtered by type: only
                // SpectraException is caught, cancellation exceptions are not logged, and any
                // other exception propagates.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException e)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(Level.Warn, StringHelper.Format("{0} failed", context), e);
                }

                onErrorAction();
            }
        }

        private static void HandleReadDosingHeadError(Action<DosingJobError> onFailure, ReadDosingHeadErrorState errorState, String specificException)
        {
            // The message starts from the enum name and appends the specific detail when present;
            // for ErrorReadingDosingHead with detail "timeout" it becomes "ErrorReadingDosingHead:
            // timeout". The raw state is also attached to the error.
            var errorMessage = errorState.ToString();

            if (!String.IsNullOrEmpty(specificException))
            {
                errorMessage = StringHelper.Format("{0}: {1}", errorMessage, specificException);
            }

            onFailure(new DosingJobError(DosingJobErrorState.DosingHeadInvalid, errorMessage)
            {
                ReadDosingHeadErrorState = errorState
            });
        }
    }
}
