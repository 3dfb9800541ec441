/*
 * Runs a routine test requested over LabX RPC and reports its start, result and end through the
 * LabX weight notifier. PerformTest, holding ServiceLock, has CheckTestParameters look up a stored
 * test or build one from the request, subscribes to that test and to the routine test service, and
 * starts it through the GUI operation service. The start callback sends whether the test started
 * and writes the requested user name into the result data. When the test reaches Canceled or
 * Completed a result notification is sent, and when the routine test service no longer reports an
 * executing test the finished notification is sent. Both handlers take the same ServiceLock as
 * PerformTest.
 */
using System;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    public class LabXRoutineTestService : IDisposable
    {
        #region Constructor & Destructor

        public LabXRoutineTestService(IRoutineTestService routineTestService,
                                      IToleranceProfileService toleranceProfileService,
                                      ILabXWeightNotifier weightNotifier,
                                      ILabXGuiOperationService guiOperationService)
        {
            // Each dependency is passed through ParameterHelper.ThrowIfNull and its returned value
            // is stored.
            _routineTestService = ParameterHelper.ThrowIfNull(routineTestService, "routineTestService");
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _labXWeightNotifier = ParameterHelper.ThrowIfNull(weightNotifier, "weightNotifier");
            _labXGuiOperationService = ParameterHelper.ThrowIfNull(guiOperationService, "guiOperationService");
        }
        #endregion
        
        #region Private Fields

        private IRoutineTestService _routineTestService;
        private IToleranceProfileService _toleranceProfileService;
        private ILabXWeightNotifier _labXWeightNotifier;
        private ILabXGuiOperationService _labXGuiOperationService;
        /// <summary>
        /// The test started by the last PerformTest; the start callback uses it to detach on
        /// failure and to write the user name.
        /// </summary>
        private BaseRoutineTest _executingTest;
        #endregion

        #region Public Methods

        public void PerformTest(PerformTestRequest parameters)
        {
            // ServiceLock.Instance is the lock also taken by the handlers below and by
            // LabXTestWeightProvider while it reads test steps.
            using (new LockScope(ServiceLock.Instance))
            {
                _executingTest = CheckTestParameters(parameters);
                _executingTest.PropertyChanged += RoutineTestOnPropertyChangedHandler;
                _routineTestService.PropertyChanged += RoutineTestServiceOnPropertyChangedHandler;
                // Every trigger other than Automatic maps to Manual, and the flag passed on is the
                // inverse of ShowResultMessage.
                _labXGuiOperationService.StartRoutineTest(_executingTest,
                                                          parameters.Trigger == TestTrigger.Automatic
                                                              ? RoutineTestTrigger.Automatic
                                                              : RoutineTestTrigger.Manual,
                                                          !parameters.ShowResultMessage,
                                                          (success) => RoutineTestStartedHandler(success, parameters.UserName));
            }
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Checks run in a fixed order: lookup, enabling, enabled check, repeatability tolerance,
        /// then no other executing test. A stored test is found by ExternalId matching the request
        /// Id, a test from the request definition is converted and always enabled, so only stored
        /// tests can fail the enabled check. A missing test raises InstrumentArgumentException; a
        /// disabled stored test, a repeatability test whose tolerance limits do not validate, or
        /// another test already running raises InstrumentInvalidOperationException.
        /// </summary>
        private BaseRoutineTest CheckTestParameters(PerformTestRequest parameters)
        {
            bool isTestDefinitionRpcParameter = !parameters.UseStoredTestDefinition;
            var routineTest = parameters.UseStoredTestDefinition ? _routineTestService.RoutineTests.FirstOrDefault(t => t.ExternalId == parameters.Id.ToGuid()) : parameters.TestDefinition.ToRoutineTest(isTestDefinitionRpcParameter);
            if (routineTest == null)
            {
                // Logs the id that was used: the request Id for a stored test, otherwise the id of
                // the test definition.
                Log.ErrorFormat("PerformTest: No test definition found for Id = '{0}' and UseStoredTestDefinition = '{1}'",
                                parameters.UseStoredTestDefinition ? (object)parameters.Id : parameters.TestDefinition.Id, parameters.UseStoredTestDefinition);
                throw new InstrumentArgumentException();
            }
            if (isTestDefinitionRpcParameter)
                routineTest.IsEnabled = true;
            if (!routineTest.IsEnabled)
            {
                Log.ErrorFormat("PerformTest: The test '{0}' is disabled.", routineTest.Name);
                throw new InstrumentInvalidOperationException();
            }
            var repeatabilityTest = routineTest as RepeatabilityTest;
            if (repeatabilityTest != null && !repeatabilityTest.ValidateToleranceLimit())
            {
                Log.ErrorFormat("PerformTest: The test '{0}' is defined with invalid tolerance limits.", routineTest.Name);
                throw new InstrumentInvalidOperationException();
            }
            // This check comes last, so a valid request is still refused while the routine test
            // service reports a running test.
            if (_routineTestService.ExecutingTest != null)
            {
                Log.Error("PerformTest: Another test is executing.");
                throw new InstrumentInvalidOperationException();
            }
            return routineTest;
        }

        /// <summary>
        /// On a failed start both handlers are detached; the started notification is sent in either
        /// case, before the user name is written.
        /// </summary>
        private void RoutineTestStartedHandler(bool success, string username)
        {
            if (!success)
            {
                _executingTest.PropertyChanged -= RoutineTestOnPropertyChangedHandler;
                _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChangedHandler;
            }
            _labXWeightNotifier.SendPerformTestNotification(new OnPerformTestNotification {TestStartedSuccessfully = success});
            // The user name is written only when one was given and the test already has result
            // data; names of 128 characters or more keep their first 128, for example a
            // 200-character name is cut to 128.
            if (!string.IsNullOrEmpty(username) && _executingTest.ResultData != null)
            {
                var userName = username;
                _executingTest.ResultData.UserName = userName.Length < 128 ? userName : userName.Substring(0, 128);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The sender must be a BaseRoutineTest; it is checked with ParameterHelper.ThrowIfNull
        /// before its state is read.
        /// </summary>
        private void RoutineTestOnPropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            BaseRoutineTest test = sender as BaseRoutineTest;
            ParameterHelper.ThrowIfNull(test, "sender");

            switch (args.PropertyName)
            {
                case "ExecutionState":
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if(test.ExecutionState == RoutineTestExecutionState.Canceled ||
                           test.ExecutionState == RoutineTestExecutionState.Completed)
                        {
                            // The test weight reported is the one of the last weight-number step,
                            // or null when the test has none, paired with the default tolerance
                            // profile's ExternalId.
                            var weightTestStep = test.TestSteps.LastOrDefault(step => step.StepType == RoutineTestStepType.WeightNumber) as WeightTestStep;
                            var testWeight = weightTestStep != null ? weightTestStep.TestWeight : null;
                            _labXWeightNotifier.SendTestResultCreatedNotification(new OnTestResultCreatedNotification { Result = test.ResultData.ToTestResult(_toleranceProfileService.DefaultToleranceProfile.ExternalId, testWeight) });
                            // Detaching after Canceled or Completed means a test produces at most
                            // one result notification from this handler.
                            test.PropertyChanged -= RoutineTestOnPropertyChangedHandler;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void RoutineTestServiceOnPropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "ExecutingTest":
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // A null executing test marks the end of the run, so the finished
                        // notification is sent and the handler detaches from the service.
                        if (_routineTestService.ExecutingTest == null)
                        {
                            _labXWeightNotifier.SendTestFinishedNotification();
                            _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChangedHandler;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches from the service and from the test it currently reports as executing, then
        /// drops all dependency references.
        /// </summary>
        void Dispose(bool disposing)
        {
            if(disposing)
            {
                _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChangedHandler;
                if(_routineTestService.ExecutingTest != null)
                    _routineTestService.ExecutingTest.PropertyChanged -= RoutineTestOnPropertyChangedHandler;

                _routineTestService = null;
                _toleranceProfileService = null;
                _labXWeightNotifier = null;
                _labXGuiOperationService = null;
            }
        }
        #endregion

        #region Private Static Fields
        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXRoutineTestService));
        #endregion
    }
}
