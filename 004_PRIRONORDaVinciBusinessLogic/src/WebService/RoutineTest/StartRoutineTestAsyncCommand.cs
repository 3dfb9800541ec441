/*
 * Starts a named routine test for unattended execution on behalf of a web service request, then
 * reports its progress to the client through asynchronous notifications. Execute validates the
 * request while holding the service lock: the test name, one test weight per weight step in step
 * order, the user's permission and the execution constraints. As a side effect, Validate stores
 * the found test in _routineTest and assigns the weights to its steps, and StartTest then hands
 * that test to the facade. Once the facade reports the start, handlers on the test's property,
 * step and output-progress events send instructions (empty pan, tare, place weight) and record the
 * last step error and output result. A final finished notification carries those recorded values,
 * unhooks the handlers and clears _routineTest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using OutputResult = PRIRONOR.DaVinci.BusinessLogic.Output.Common.OutputResult;
using RoutineTestResult = PRIRONOR.DaVinci.Database.RoutineTestResult;
using RoutineTestTrigger = PRIRONOR.DaVinci.Database.RoutineTestTrigger;
using StartRoutineTestResource = PRIRONOR.DaVinci.BusinessLogic.WebService.Validation.WebServiceValidationResources;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class StartRoutineTestAsyncCommand :
        AsyncCommand<StartRoutineTestAsyncRequest, StartRoutineTestAsyncResponse, StartRoutineTestAsyncNotification>
    {
        #region Constants and Fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(StartRoutineTestAsyncCommand));

        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        private readonly ITestWeightService _testWeightService;
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Set by Validate and used by StartTest and the event handlers; SendFinishedNotification
        /// sets it back to null, which is why the property handler checks it for null before use.
        /// </summary>
        private BaseRoutineTest _routineTest;
        /// <summary>
        /// Starts as Completed and is overwritten by each OutputResultProgressEventArgs; only a
        /// value other than Completed is reported as OutputError in the finished notification.
        /// </summary>
        private OutputResult _outputError = OutputResult.Completed;
        /// <summary>
        /// Overwritten on every executed step, so the finished notification carries the error of
        /// the most recently executed step only.
        /// </summary>
        private TestStepError _testStepError;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StartRoutineTestAsyncCommand"/> class.
        /// </summary>
        /// <param name="routineTestApplicationFacade">The routine test application facade.</param>
        /// <param name="testWeightService">The test weight service.</param>
        /// <param name="permissionService">The permission service.</param>
        public StartRoutineTestAsyncCommand(
            IRoutineTestApplicationFacade routineTestApplicationFacade,
            ITestWeightService testWeightService,
            IPermissionService permissionService)
        {
            _routineTestApplicationFacade =
                ParameterHelper.ThrowIfNull(routineTestApplicationFacade, "routineTestApplicationFacade");
            _testWeightService = ParameterHelper.ThrowIfNull(testWeightService, "testWeightService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        /// <summary>
        /// Executes the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="notificationProducer">The notification producer.</param>
        /// <returns>
        /// Routine test response.
        /// </returns>
        protected override StartRoutineTestAsyncResponse Execute(
            StartRoutineTestAsyncRequest request,
            INotificationProducer notificationProducer)
        {
            StartRoutineTestAsyncResponse response;
            // Validate returns null when every check passes, otherwise the first error message; it
            // also sets _routineTest and the step weights, so StartTest is only reached after a
            // successful validation.
            string validationResult = ServiceLock.Instance.DoSafe(
                () => Validate(request.RoutineTestName, request.TestWeightNames));
            if (validationResult != null)
            {
                // On a validation error no test is started; the response carries the message and
                // an Error outcome.
                response = new StartRoutineTestAsyncResponse
                                   {
                                       ErrorMessage = validationResult,
                                       Outcome = Outcome.Error
                                   };
            }
            else
            {
                response = StartTest();
            }

            return response;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns>
        /// <c>True</c> if command supports cancellation and the cancel is successful.
        /// </returns>
        protected override bool Cancel()
        {
            // Asks the facade to stop the running test with the Cancel action; the callback
            // rethrows any exception carried by the stop result so it can be inspected by type.
            ServiceLock.Instance.DoSafe(
                () => _routineTestApplicationFacade.StopTest(
                    RoutineTestStopAction.Cancel,
                    result =>
                        {
                            try
                            {
                                result.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                // SpectraExceptions are swallowed; a warning is logged only when
                                // the exception is not a SpectraOperationCanceledException, and
                                // exceptions of other types propagate out of the callback.
                                if (!(result.Exception is SpectraOperationCanceledException))
                                {
                                    Log.Warn("SpectraException has occurred.", result.Exception);
                                }

                                // ignore spectra exceptions caused by the cancel operation
                            }
                        }));

            // Returns false whatever the outcome of the stop request.
            return false;
        }

        #endregion

        #region Methods

        private StartRoutineTestAsyncResponse StartTest()
        {
            StartRoutineTestAsyncResponse response = null;
            // Marks the test as unattended before it is handed to the facade for starting.
            _routineTest.UnattendedExecution = true;

            // The event blocks the calling thread until the facade's started callback has built
            // the success response, so Execute returns only after the test has actually started.
            using (var waitHandle = new AutoResetEvent(false))
            {
                // The start call is made while holding ServiceLock, but WaitOne comes after this
                // scope is disposed, so the thread does not hold the lock while it blocks.
                using (new LockScope(ServiceLock.Instance))
                {
                    _routineTestApplicationFacade.StartTest(
                        _routineTest,
                        RoutineTestTrigger.None,
                        true,
                        started =>
                        {
                            // The handlers are attached only inside the started callback, so no
                            // step instructions are sent for events raised before the facade
                            // reports the start.
                            _routineTest.PropertyChanged += RoutineTestOnPropertyChanged;
                            _routineTest.TestStepExecuted += RoutineTestOnTestStepExecuted;
                            _routineTest.OutputProgressChanged += RoutineTestOnOutputProgressChanged;
                            response = new StartRoutineTestAsyncResponse { Outcome = Outcome.Success };
                            waitHandle.Set();
                        });
                }

                // No timeout is given, so Execute waits for as long as the started callback takes
                // to fire.
                waitHandle.WaitOne();
            }

            return response;
        }

        private void RoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only changes of ExecutingStep trigger a notification; the lock and null check cover
            // the case where the finished notification has already cleared _routineTest.
            if (args.IsPropertyNotified("ExecutingStep"))
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_routineTest != null)
                    {
                        SendStepInstructions(_routineTest.ExecutingStep);
                    }
                }
            }
        }

        /// <summary>
        /// Translates the currently executing step into a client instruction by its type; a null
        /// step means no step is executing, so the test is either canceled or between steps or
        /// finished.
        /// </summary>
        private void SendStepInstructions(BaseRoutineTestStep testStep)
        {
            if (testStep == null)
            {
                // A canceled test is finished at once, without completing it.
                if (_routineTest.ExecutionState == RoutineTestExecutionState.Canceled)
                {
                    SendFinishedNotification();
                    return;
                }

                // For a final Passed, Failed or Indifferent result the test is completed here, but
                // the finished notification is not sent from this method; it comes from the output
                // progress handler when progress reaches its last step.
                RoutineTestResult routineTestResult = _routineTest.ResultData.Result;
                switch (routineTestResult)
                {
                    case RoutineTestResult.Passed:
                    case RoutineTestResult.Failed:
                    case RoutineTestResult.Indifferent:
                        _routineTest.Complete();
                        break;

                    // NotDefined and Error results fall through here and send nothing.
                    default:
                        // due to intermediate state wait for next step
                        break;
                }
            }
            else if (testStep is ZeroTestStep)
            {
                SendNotification(RoutineTestStepInstruction.PlaceEmptyWeighPan);
            }
            else if (testStep is TareTestStep)
            {
                SendNotification(RoutineTestStepInstruction.Tare);
            }
            else
            {
                // Step types other than zero, tare and weight steps produce no notification.
                var weightTestStep = testStep as WeightTestStep;
                if (weightTestStep != null)
                {
                    SendPlaceWeightNotification(weightTestStep);
                }
            }
        }

        private void SendFinishedNotification()
        {
            // The result is read before _routineTest is cleared below, because afterwards it is no
            // longer reachable.
            RoutineTestResult result = _routineTest.ResultData.Result;

            // Removing all three handlers stops any further notifications for this test, so the
            // finished notification is the last one sent.
            _routineTest.PropertyChanged -= RoutineTestOnPropertyChanged;
            _routineTest.TestStepExecuted -= RoutineTestOnTestStepExecuted;
            _routineTest.OutputProgressChanged -= RoutineTestOnOutputProgressChanged;
            _routineTest = null;

            // Stays null when output completed or no output result was reported; for example, if
            // the last progress event carried Completed, the notification has no OutputError.
            WebServiceContracts.Common.OutputResult? outputError = null;
            if (_outputError != OutputResult.Completed)
            {
                outputError = OutputResultConverter.ToWebServiceContract(_outputError);
            }

            var notification = new StartRoutineTestAsyncNotification
                                   {
                                       TestStepInstruction = RoutineTestStepInstruction.Finished,
                                       TestResult = ToWebServiceContract(result),
                                       OutputError = outputError,
                                       FailureReason = TestStepErrorConverter.ToWebServiceContract(_testStepError)
                                   };
            // The true flag is passed only for the finished notification; step instructions pass
            // false.
            SendNotification(notification, true);
        }

        private void SendNotification(RoutineTestStepInstruction testStepInstruction)
        {
            // Plain instruction notification with no weight, result or error data.
            var notification = new StartRoutineTestAsyncNotification { TestStepInstruction = testStepInstruction };
            SendNotification(notification, false);
        }

        private void SendPlaceWeightNotification(WeightTestStep weightTestStep)
        {
            // The nominal unit is nullable; without it no place-weight notification can be built,
            // and the exception is thrown instead of sending one.
            if (weightTestStep.NominalWeightUnit == null)
            {
                throw new InvalidOperationException("No nominal weight unit set");
            }

            // The nominal weight and its converted unit tell the client which weight to place.
            var testWeight = new WeightWithUnit
                                 {
                                     Value = weightTestStep.NominalWeight,
                                     Unit = UnitConverter.ToWebServiceContract(weightTestStep.NominalWeightUnit.Value)
                                 };
            var notification = new StartRoutineTestAsyncNotification
                                   {
                                       TestStepInstruction = RoutineTestStepInstruction.PlaceWeight,
                                       TestWeight = testWeight
                                   };
            SendNotification(notification, false);
        }

        private void RoutineTestOnTestStepExecuted(object sender, TestStepExecutedEventArgs args)
        {
            // Replaces the recorded error on every executed step, including with a null error when
            // the step has none.
            _testStepError = args.Error;
        }

        private void RoutineTestOnOutputProgressChanged(object sender, ProgressEventArgs args)
        {
            // Only OutputResultProgressEventArgs carry an output result; other progress arguments
            // leave _outputError unchanged but can still end the test below.
            var outputError = args as OutputResultProgressEventArgs;
            if (outputError != null)
            {
                _outputError = outputError.Result;
            }

            // Progress at its last step ends the run; for example, 3 of 3 sends the finished
            // notification under the service lock, while 2 of 3 sends nothing.
            if (args.CurrentStep == args.TotalSteps)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    SendFinishedNotification();
                }
            }
        }

        /// <summary>
        /// Maps each database result to the contract member of the same name; any other value
        /// throws NotSupportedException with the value in an invariant-culture message.
        /// </summary>
        private static WebServiceContracts.RoutineTest.RoutineTestResult ToWebServiceContract(
            RoutineTestResult routineTestResult)
        {
            switch (routineTestResult)
            {
                case RoutineTestResult.NotDefined:
                    return WebServiceContracts.RoutineTest.RoutineTestResult.NotDefined;

                case RoutineTestResult.Passed:
                    return WebServiceContracts.RoutineTest.RoutineTestResult.Passed;

                case RoutineTestResult.Failed:
                    return WebServiceContracts.RoutineTest.RoutineTestResult.Failed;

                case RoutineTestResult.Indifferent:
                    return WebServiceContracts.RoutineTest.RoutineTestResult.Indifferent;

                case RoutineTestResult.Error:
                    return WebServiceContracts.RoutineTest.RoutineTestResult.Error;

                default:
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        "Routine test result {0} is not supported.",
                        routineTestResult);
                    throw new NotSupportedException(message);
            }
        }

        private string Validate(string routineTestName, IList<string> testWeightNames)
        {
            // Checks run in this order and stop at the first failure: mandatory name, test lookup,
            // test weights, then execution constraints.
            string outcome = WebServiceValidation.Validate("RoutineTestName", () =>
                ValidationHelper.ValidateMandatoryInput(routineTestName));
            if (outcome != null)
            {
                return outcome;
            }

            // Matches the name with string.Equals, which is ordinal and case-sensitive;
            // SingleOrDefault throws if more than one test has that name.
            _routineTest = _routineTestApplicationFacade.RoutineTests.SingleOrDefault(testName => testName.Name.Equals(routineTestName));
            if (_routineTest == null)
            {
                outcome = WebServiceValidation.GetFormatedParameterError(
                    "RoutineTestName", StartRoutineTestResource.RoutineTestDoesNotExist, routineTestName);
                return outcome;
            }

            outcome = ValidateTestWeights(routineTestName, testWeightNames);
            if (outcome != null)
            {
                return outcome;
            }

            outcome = ValidateExecutionConstraints(routineTestName);
            return outcome;
        }

        private string ValidateTestWeights(string routineTestName, IList<string> testWeightNames)
        {
            // Collects the weight steps in their step order, skipping zero, tare and other steps,
            // so names are matched against weight steps only.
            var weightTestSteps = _routineTest.TestSteps.Where(
                step => step is WeightTestStep).Cast<WeightTestStep>().ToArray();

            // A null list fails even for a test without weight steps; for example, a test with two
            // weight steps and three names fails with an expected count of two.
            if (testWeightNames == null || testWeightNames.Count != weightTestSteps.Length)
            {
                string outcome = WebServiceValidation.GetFormatedParameterError(
                    "TestWeightNames",
                    StartRoutineTestResource.RoutineTestNeedsTestWeightDefinitions,
                    routineTestName,
                    weightTestSteps.Length);
                return outcome;
            }

            // Names are paired with weight steps by position, and the index passed on is 1-based,
            // so the first weight step is reported as step 1. The loop stops at the first rejected
            // weight, leaving weights already assigned to earlier steps in place.
            for (int iterator = 0; iterator < weightTestSteps.Length; iterator++)
            {
                WeightTestStep weightTestStep = weightTestSteps[iterator];
                string testWeightName = testWeightNames[iterator];
                string validationResult = ValidateAndSetTestWeight(
                    iterator + 1, testWeightName, weightTestStep);
                if (validationResult != null)
                {
                    return validationResult;
                }
            }

            return null;
        }

        private string ValidateAndSetTestWeight(int testStepIndex, string testWeightName, WeightTestStep testStep)
        {
            // Test weights are looked up by exact, case-sensitive name, and SingleOrDefault throws
            // if two weights share that name.
            ITestWeight testWeight = _testWeightService.TestWeights.SingleOrDefault(testName => testName.Name.Equals(testWeightName));
            if (testWeight == null)
            {
                string outcome = WebServiceValidation.GetFormatedParameterError(
                    "TestWeightNames",
                    StartRoutineTestResource.TestWeightNotFound,
                    testWeightName);
                return outcome;
            }

            // The step decides whether the weight meets its specification; a rejected weight
            // reports the test weight name and the 1-based step index.
            if (!testStep.IsAcceptable(testWeight))
            {
                string outcome = WebServiceValidation.GetFormatedParameterError(
                    "TestWeightNames",
                    StartRoutineTestResource.TestWeightDoesNotMeetTestStepSpecification,
                    testWeightName,
                    testStepIndex);
                return outcome;
            }

            // The weight is assigned only after both the lookup and the specification checks pass.
            testStep.TestWeight = testWeight;
            return null;
        }

        private string ValidateExecutionConstraints(string routineTestName)
        {
            // Checks run in order and the first failing one decides the message: permission,
            // enabled state, repeatability tolerance limit, already executing, then dosing
            // automation.
            string outcome = null;
            if (!_permissionService.IsPermitted(Operation.ExecuteRoutineTests))
            {
                // This message is used as is, while the other messages insert the routine test
                // name.
                outcome = StartRoutineTestResource.CurrentUserDoesNotHavePermissionToExecuteRoutineTests;
            }
            else if (!_routineTest.IsEnabled)
            {
                outcome = string.Format(
                    CultureInfo.InvariantCulture,
                    StartRoutineTestResource.RoutineTestIsInactive,
                    routineTestName);
            }
            else if (_routineTest is RepeatabilityTest &&
                     !((RepeatabilityTest)_routineTest).ValidateToleranceLimit())
            {
                // A repeatability test whose tolerance limit fails validation is reported with the
                // same inactive message as a disabled test.
                outcome = string.Format(
                    CultureInfo.InvariantCulture,
                    StartRoutineTestResource.RoutineTestIsInactive,
                    routineTestName);
            }
            else if (_routineTestApplicationFacade.ExecutingTest == _routineTest)
            {
                // Refuses to start the test if the facade is already executing this same test
                // instance.
                outcome = string.Format(
                    CultureInfo.InvariantCulture,
                    StartRoutineTestResource.RoutineTestIsAlreadyExecuting,
                    routineTestName);
            }
            else if (_routineTest is RepeatabilityTestWithDosingAutomation)
            {
                // A test with dosing automation is rejected for unattended execution only after
                // all the earlier checks have passed.
                outcome = string.Format(
                    CultureInfo.InvariantCulture,
                    StartRoutineTestResource.RepeatabilityTestWithDosingAutomationNotAvailableForUnattendedExecution,
                    routineTestName);
            }

            return outcome;
        }

        #endregion
    }
}
