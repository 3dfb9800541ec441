/*
 * Runs a one-off sensitivity routine test that uses the balance's built-in weights in place of an
 * external test weight, then reports the step error and weight deviation to the caller. Execute
 * builds a transient test, subscribes to its events and starts it through the application facade.
 * Property-change events enable the secret weight for the zero step, place the internal weight for
 * the weight step, and complete the test once a final result is set. When progress reaches its
 * last step or the test is canceled, the internal weight is lowered and a 250 ms timer polls the
 * weighing service until no weight is placed. FinishTest then disables the secret weight, reads
 * the deviation, disposes the test and calls the completion callback once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Carries the step that has just run and the error it ended with; the controller keeps the
    /// error to pass to its completion callback.
    /// </summary>
    public class TestStepExecutedEventArgs : EventArgs
    {
        public TestStepExecutedEventArgs(BaseRoutineTestStep testStep, TestStepError error) {
            TestStep = testStep;
            Error = error;
        }

        public BaseRoutineTestStep TestStep { get; private set; }

        public TestStepError Error { get; private set; }
    }

    public class SensitivityTestWithBuiltInWeightController : IDisposable {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SensitivityTestWithBuiltInWeightController));

        private bool _disposed;
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        private readonly IDaVinciWeighingService _weighingService;
        /// <summary>
        /// Source of the nominal weight and unit written into the transient test's weight step and
        /// test weight.
        /// </summary>
        private readonly WeightValue _internalWeightsValue;
        /// <summary>
        /// Created disarmed; RemoveInternalWeight arms it and Test disarms it once the weight reads
        /// as removed.
        /// </summary>
        private ITimer _internalWeightPositionPollingTimer;

        private BaseRoutineTest _routineTest;
        /// <summary>
        /// Set from each TestStepExecuted event, so the last executed step's error wins, or set to
        /// Canceled on cancellation.
        /// </summary>
        private TestStepError _testStepError;
        /// <summary>
        /// Stored only after the facade confirms the start; cleared after one call so the result is
        /// reported once.
        /// </summary>
        private Action<TestStepError, decimal?> _completedCallback;
        /// <summary>
        /// Token returned by EnableSecretWeight and required by DisableSecretWeight; null while the
        /// secret weight is not enabled.
        /// </summary>
        private Guid? _disableSecretWeightId;

        public SensitivityTestWithBuiltInWeightController(IRoutineTestApplicationFacade routineTestApplicationFacade,
            IDaVinciWeighingService weighingService, WeightValue internalWeightsValue, ITimerFactory timerFactory) {
            _routineTestApplicationFacade = routineTestApplicationFacade.ThrowIfNull("routineTestApplicationFacade");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _internalWeightsValue = internalWeightsValue.ThrowIfNull("internalWeightsValue");
            // Timeout.Infinite for both due time and period creates the timer without starting it.
            _internalWeightPositionPollingTimer = timerFactory.ThrowIfNull("timerFactory").CreateTimer(InternalWeightPositionPollingTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public void Execute(Action<bool> startedCallback, Action<TestStepError, decimal?> completedCallback) {
            // A test is already in progress, so the new start is refused.
            if (_routineTest != null) {
                startedCallback(false);
            } else {
                _routineTest = CreateTransientSensitivityTest();

                using(new LockScope(ServiceLock.Instance)) {
                    // Handlers are attached before StartTest so no early ExecutingStep change is
                    // missed.
                    _routineTest.PropertyChanged += RoutineTestOnPropertyChanged;
                    _routineTest.TestStepExecuted += RoutineTestOnTestStepExecuted;
                    _routineTest.OutputProgressChanged += RoutineTestOnOutputProgressChanged;

                    _routineTestApplicationFacade.StartTest(_routineTest, RoutineTestTrigger.Manual, true,
                        started => {
                            if (started) {
                                _completedCallback = completedCallback;
                            }
                            else {
                                // The start was refused: detaching and disposing resets
                                // _routineTest to null so Execute can be called again.
                                UnregisterEventsAndDisposeRoutineTest();
                            }

                            if (startedCallback != null) {
                                startedCallback(started);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Returns true only to say a stop was requested; the outcome arrives later through the
        /// test's events. A cancellation exception from the stop is expected and not logged, other
        /// SpectraExceptions are logged as warnings, and other exception types are not caught here.
        /// </summary>
        public bool TryCancel() {
            if (_routineTest == null) {
                return false;
            }

            ServiceLock.Instance.DoSafe(() => {
                _routineTestApplicationFacade.StopTest(RoutineTestStopAction.None, result => {
                    try {
                        result.RethrowException();
                    } catch (SpectraException) {
                        if (!(result.Exception is SpectraOperationCanceledException)) {
                            Log.Warn("SpectraException has occurred.", result.Exception);
                        }
                    }
                });
            });

            return true;
        }

        private SensitivityTest CreateTransientSensitivityTest() {
            var sensitivityTest = new SensitivityTest(1, false, true) {
                UnattendedExecution = true
            };
            
            // Only the weight step is reconfigured for the internal weights; without one the test
            // cannot run.
            var weightTestStep = sensitivityTest.TestSteps.FirstOrDefault(step => step.StepType == RoutineTestStepType.Weight) as WeightTestStep;
            if (weightTestStep == null) {
                throw new InvalidOperationException("Sensitivity test contains no weight step.");
            }

            WeightUnit unit = _internalWeightsValue.Unit;
            // Rounded to the unit's precision so the step and the test weight hold the same value;
            // for example, with precision 2, 199.996 becomes 200.00.
            decimal weight = NumberHelper.RoundAndAddUnwantedTrailingZeros((decimal)_internalWeightsValue.Weight, unit.GetPrecision());

            weightTestStep.NominalWeightUnit = unit;
            weightTestStep.NominalWeight = weight;

            weightTestStep.AreInternalWeightsUsed = true;
            weightTestStep.WeightClass = WeightClass.Own;

            Guid weightId = Guid.NewGuid();
            // Nominal and actual weight are both set to the same rounded internal weight value,
            // with the class and unit matching the step.
            IIndividualTestWeight testWeight = TestWeightFactory.CreateIndividualTransientTestWeight(weightId, weightId);
            testWeight.Name = "InternalWeight";
            testWeight.NominalWeight = weight;
            testWeight.NominalWeightUnit = unit;
            testWeight.WeightClass = WeightClass.Own;
            testWeight.ActualWeight = weight;
            testWeight.ActualWeightUnit = unit;
            testWeight.NextCalibrationDate = DateTime.Now.Date;

            weightTestStep.TestWeight= testWeight;

            return sensitivityTest;
        }

        private void RoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs args) {
            // Only changes of the executing step drive the hardware; other property changes are
            // ignored.
            if (args.IsPropertyNotified("ExecutingStep")) {
                using(new LockScope(ServiceLock.Instance)) {
                    if (_routineTest != null) {
                        BaseRoutineTestStep executingStep = _routineTest.ExecutingStep;

                        // No step running means the test has either been canceled or run through
                        // all its steps.
                        if (executingStep == null) {
                            if (_routineTest.ExecutionState == RoutineTestExecutionState.Canceled) {
                                _testStepError = TestStepError.Canceled;
                                // Lowering the weight starts the polling that ends in FinishTest,
                                // which reports Canceled.
                                RemoveInternalWeight();
                            } else {
                                RoutineTestResult result = _routineTest.ResultData.Result;

                                // Only a final result completes the test; any other result leaves
                                // it open.
                                switch (result) {
                                    case RoutineTestResult.Failed:
                                    case RoutineTestResult.Passed:
                                    case RoutineTestResult.PassedWithWarning:
                                        _routineTest.Complete();
                                        break;
                                }
                            }
                        } else if (executingStep is ZeroTestStep) {
                            // The token is kept so FinishTest can switch the secret weight off
                            // again.
                            _disableSecretWeightId = _weighingService.EnableSecretWeight();
                        } else if (executingStep is WeightTestStep) {
                            PlaceInternalWeight();
                        }
                    }
                }
            }
        }

        private void RoutineTestOnTestStepExecuted(object sender, TestStepExecutedEventArgs args) {
            _testStepError = args.Error;
        }

        private void RoutineTestOnOutputProgressChanged(object sender, ProgressEventArgs args) {
            // Reaching the total, for example step 3 of 3, means every step has produced output,
            // so the weight can be lowered.
            if (args.CurrentStep == args.TotalSteps) {
                RemoveInternalWeight();
            }
        }

        private void PlaceInternalWeight() {
            _weighingService.SetInternalWeightPosition(InternalWeightPosition.TotalWeightPlaced);
        }

        private void RemoveInternalWeight() {
            _weighingService.SetInternalWeightPosition(InternalWeightPosition.NoWeightPlaced);
            // Polls immediately and then every 250 ms until the weight reads as removed.
            _internalWeightPositionPollingTimer.Change(0, 250);
        }

        private void InternalWeightPositionPollingTimerCallback(object state) {
            // The timer callback only hands the check to the "BusinessWorker" worker, so the
            // weighing service is queried there.
            IWorker worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            worker.DoTask(Test);
        }

        /// <summary>
        /// Does nothing once the test is gone; the timer is stopped before FinishTest so a later
        /// tick cannot finish the test again.
        /// </summary>
        private void Test() {
            if (_routineTest != null) {
                bool isComplete = _weighingService.GetInternalWeightPosition() == InternalWeightPosition.NoWeightPlaced;
                if (isComplete) {
                    _internalWeightPositionPollingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    FinishTest();
                }
            }
        }

        private void FinishTest() {
            // The secret weight is disabled first, even when no test is left to report.
            if (_disableSecretWeightId.HasValue) {
                _weighingService.DisableSecretWeight(_disableSecretWeightId.Value);
                _disableSecretWeightId = null;
            }

            if (_routineTest != null) {
                decimal? weightDeviationValue = null;

                // A deviation is reported only when the test ended without error; otherwise the
                // callback receives null.
                if (_testStepError == TestStepError.None) {
                    WeightTestStep weightTestStep = _routineTest.TestSteps.OfType<WeightTestStep>().FirstOrDefault(step => step.StepType == RoutineTestStepType.Weight);
                    if (weightTestStep != null && weightTestStep.ResultData != null) {
                        weightDeviationValue = weightTestStep.ResultData.WeightDeviationValue;
                    }
                }

                // Disposing before the callback leaves _routineTest null, so the callback can
                // start a new test through Execute.
                UnregisterEventsAndDisposeRoutineTest();

                if (_completedCallback != null) {
                    _completedCallback(_testStepError, weightDeviationValue);
                    _completedCallback = null;
                }
            }
        }

        /// <summary>
        /// Requires _routineTest to be non-null; afterwards no event from the old test reaches this
        /// controller.
        /// </summary>
        private void UnregisterEventsAndDisposeRoutineTest() {
            _routineTest.PropertyChanged -= RoutineTestOnPropertyChanged;
            _routineTest.TestStepExecuted -= RoutineTestOnTestStepExecuted;
            _routineTest.OutputProgressChanged -= RoutineTestOnOutputProgressChanged;

            _routineTest.Dispose();
            _routineTest = null;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the polling timer; a running test is neither stopped nor disposed here,
        /// and _disposed makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    _disposed = true;

                    if (_internalWeightPositionPollingTimer != null) {
                        _internalWeightPositionPollingTimer.Dispose();
                        _internalWeightPositionPollingTimer = null;
                    }
                }
            }
        }
    }
}
