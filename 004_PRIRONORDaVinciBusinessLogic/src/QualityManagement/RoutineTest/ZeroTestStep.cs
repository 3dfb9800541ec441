/*
 * Runs a zero routine-test step: once the auto doors close, it starts a zero through the
 * environment-aware weighing service, then requests a main result for the legal details, and turns
 * that result and the zero's adjustment state into a TestStepError for the caller. IsExecutable
 * doubles as the busy flag: DoZero clears it, and each completion, failure path or Cancel sets it
 * again. Cancel and both asynchronous callbacks take _lock and check the flag, so a cancel that
 * lands between stages makes the next callback report Canceled instead of evaluating.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public class ZeroTestStep : BaseRoutineTestStep
    {
        /// <summary>
        /// Serializes Cancel against the two completion callbacks, so reading and resetting
        /// IsExecutable cannot interleave with them.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;

        /// <summary>
        /// Builds a fresh entity typed as Zero; Clone uses this path.
        /// </summary>
        public ZeroTestStep() : this(new RoutineTestStepEntity { StepType = (int)RoutineTestStepType.Zero })
        {
        }

        private ZeroTestStep(RoutineTestStepEntity entity)
            : base(entity)
        {
            // Resolved once per instance, so the weighing service must be registered before any
            // step is constructed.
            _environmentAwareWeighingService = ServiceLocator.Default.GetInstance<IEnvironmentAwareWeighingService>();

            // A null ResultId becomes an empty string, and IsExecutable true marks the step as
            // idle and ready to run.
            ResultId = ResultId ?? string.Empty;
            IsExecutable = true;
        }

        internal static ZeroTestStep Create(RoutineTestStepEntity entity)
        {
            return new ZeroTestStep(entity);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Callback must be called in any case.")]
        internal override void Cancel(AsyncCallback cancelDoneCallback)
        {
            // Checked before the try block, so a null callback throws to the caller instead of
            // being routed to itself.
            ParameterHelper.ThrowIfNull(cancelDoneCallback, "cancelDoneCallback");

            try
            {
                lock (_lock)
                {
                    // Acts only while a zero is running; setting the flag first makes any pending
                    // callback report Canceled rather than evaluate.
                    if (IsExecutable == false)
                    {
                        IsExecutable = true;
                        var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
                        // A main result still being created is cancelled; otherwise the loadcell
                        // is cleared.
                        if (loadcell.MainResultCreationState != ResultCreationState.Off)
                        {
                            loadcell.CancelMainResult();
                        }
                        else
                        {
                            loadcell.Clear();
                        }
                    }
                }

                // Completion is signalled even when nothing was running, and any exception goes to
                // NotifyFaulted, so the callback is invoked in every case.
                AsyncResult.NotifyCompleted(cancelDoneCallback);
            }
            catch (Exception ex)
            {
                AsyncResult.NotifyFaulted(cancelDoneCallback, ex);
            }
        }

        internal override void CaptureResult(Action<TestStepError> resultCallback)
        {
            // A false flag means a zero was started and has not finished, so a second start is
            // refused.
            if (IsExecutable == false)
            {
                throw new InvalidOperationException("Step is already executing!");
            }

            // DoZero runs only as the continuation of closing the doors, with this text given for
            // the failure case.
            CloseAutoDoorsWithResultHandling(() => DoZero(resultCallback), "ZeroTestStep close auto doors failed.");
        }

        private void DoZero(Action<TestStepError> resultCallback)
        {
            // Marked busy before StartZero, so a Cancel issued during the zero finds a running
            // step.
            IsExecutable = false;

            try
            {
                _environmentAwareWeighingService.StartZero(state => EvaluateResultAndFetchWeight(resultCallback, state), Initiator.Balance);
            }
            catch (OperationRefusedException ex)
            {
                // A refused start leaves the step idle again and reports Error through the
                // callback instead of throwing; any other exception resets the flag and
                // propagates.
                IsExecutable = true;
                Log.Info("DoZero() failed. " + ex.GetFullMessage());
                if (resultCallback != null) { resultCallback(TestStepError.Error); }
            }
            catch (Exception)
            {
                IsExecutable = true;
                throw;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void EvaluateResultAndFetchWeight(Action<TestStepError> resultCallback, AdjustmentState state)
        {
            lock (_lock)
            {
                // The flag is set again here only if Cancel ran since the zero started, so the
                // main result is skipped.
                if (IsExecutable)
                {
                    NotifyCaller(resultCallback, TestStepError.Canceled);
                    return;
                }

                // Fetch MainResult is needed for legal details
                try
                {
                    // The zero's adjustment state is carried into EvaluateMainResult together with
                    // the fetched result.
                    _environmentAwareWeighingService.CreateMainResult(0, 0, true, result => EvaluateMainResult(resultCallback, state, result));
                }
                catch(Exception exc)
                {
                    Log.Error("Error starting CreateMainResult!", exc);
                    // If the request throws synchronously, the step becomes idle and Error is
                    // reported.
                    IsExecutable = true;
                    NotifyCaller(resultCallback, TestStepError.Error);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void EvaluateMainResult(Action<TestStepError> resultCallback, AdjustmentState state, MainResult result)
        {
            lock (_lock)
            {
                if (IsExecutable)
                {
                    NotifyCaller(resultCallback, TestStepError.Canceled);
                    return;
                }

                try
                {
                    // A failed zero marks the result as Failed before it is stored, so the saved
                    // data shows the failure even though a weight was fetched.
                    if (state != AdjustmentState.Ok)
                    {
                        result.Properties.State = ResultState.Failed;
                    }

                    var data = CreateData(result);
                    SetResult(result, data);

                    ResultData = data;
                }
                catch (Exception exception)
                {
                    Log.Error("Error converting ZeroTestStep result!", exception);
                    // Forcing UnknownError makes the finally block derive the error from the state
                    // rather than from the unconverted result.
                    state = AdjustmentState.UnknownError;
                }
                finally
                {
                    // Always reset; the error comes from the result only when the zero was Ok, and
                    // IsExecutionDone is updated only when a callback exists.
                    IsExecutable = true;

                    if (resultCallback != null)
                    {
                        var error = (state == AdjustmentState.Ok) ? GetError(result) : GetError(state);
                        IsExecutionDone = error == TestStepError.None;

                        resultCallback(error);
                    }
                }
            }
        }

        public override object Clone()
        {
            // Only TestId and RoutineTest are copied onto a new Zero entity; result data is not,
            // and ResetChanged makes the clone start unmodified.
            var newZeroStep = new ZeroTestStep { TestId = TestId, RoutineTest = RoutineTest };
            newZeroStep.ResetChanged();

            return newZeroStep;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ZeroTestStep));
    }
}
