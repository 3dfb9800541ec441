/*
 * Runs a sensitivity test with the built-in weight as an asynchronous web-service command. Execute
 * first checks that the test is available, then StartTest creates a controller and blocks until
 * the controller's start callback reports whether the test began. That result becomes the
 * immediate response. When the test later finishes, CompletedCallback sends the weight deviation
 * and failure reason as a notification. The controller field is the state shared by starting,
 * completion, Cancel and Dispose, and each of these clears it or checks it for null.
 */
using System;
using System.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest
{
    /// <summary>
    /// This class on top of <see cref="SensitivityTestWithBuiltInWeightController"/> 
    /// uses the <see cref="AsyncCommand"/> functionality
    /// </summary>
    internal class StartTestWithBuiltInWeightAsyncCommand : AsyncCommand<StartTestWithBuiltInWeightAsyncRequest, StartTestWithBuiltInWeightAsyncResponse, StartTestWithBuiltInWeightAsyncNotification>, IDisposable
    {
        /// <summary>
        /// Set once by Dispose(true), so later calls to Dispose do nothing.
        /// </summary>
        private bool _disposed;
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly WeightValue _internalWeightsValue;
        private readonly ITimerFactory _timerFactory;

        /// <summary>
        /// Holds a controller from StartTest until the test fails to start, completes, or the
        /// command is disposed. Otherwise it is null, which Cancel treats as nothing to cancel.
        /// </summary>
        private SensitivityTestWithBuiltInWeightController _sensitivityTestWithBuiltInWeightController;

        public StartTestWithBuiltInWeightAsyncCommand(IRoutineTestApplicationFacade routineTestApplicationFacade, IDaVinciWeighingService weighingService, WeightValue internalWeightsValue, ITimerFactory timerFactory)
        {
            // Each dependency is checked for null here and passed unchanged to every controller
            // that StartTest creates.
            _routineTestApplicationFacade = ParameterHelper.ThrowIfNull(routineTestApplicationFacade, "routineTestApplicationFacade");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _internalWeightsValue = ParameterHelper.ThrowIfNull(internalWeightsValue, "internalWeightsValue");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
        }
        #region Overrides of Command<StartTestWithBuiltInWeightAsyncRequest,StartTestWithBuiltInWeightAsyncResponse,StartTestWithBuiltInWeightAsyncNotification>

        /// <summary>
        /// Overrides <see cref="AsyncCommand{TRequest,TResponse,TNotification}.Execute"/>.
        /// </summary>
        /// <param name="request">The Request</param>
        /// <param name="notificationProducer">The notification producer for notifying the caller asynchronously</param>
        /// <returns>
        /// An instance of <see cref="StartTestWithBuiltInWeightAsyncResponse"/> upon completetion
        /// </returns>
        protected override StartTestWithBuiltInWeightAsyncResponse Execute(StartTestWithBuiltInWeightAsyncRequest request, INotificationProducer notificationProducer)
        {
            // When the facade reports the test as unavailable, no controller is created and the
            // caller gets an error response carrying a validation message instead.
            if (_routineTestApplicationFacade.IsSensitivityTestWithBuiltInWeightAvailable == false)
            {
                return new StartTestWithBuiltInWeightAsyncResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.TestWithBuiltInWeightsIsNotAvailable
                };
            }

            StartTestWithBuiltInWeightAsyncResponse result = StartTest();
            return result;
        }

        /// <summary>
        /// Overrides <see cref="AsyncCommand{TRequest,TResponse,TNotification}.Cancel"/>.
        /// </summary>        
        protected override bool Cancel()
        {
            // Null here means no test is in progress: it was never started, failed to start,
            // already completed, or the command was disposed. In each of these cases Cancel
            // returns false.
            if (_sensitivityTestWithBuiltInWeightController != null)
            {
                bool cancelReasonWasRegistered = _sensitivityTestWithBuiltInWeightController.TryCancel();
                // Returns the TryCancel result.
                return cancelReasonWasRegistered;
            }

            return false;
        }

        #endregion

        private StartTestWithBuiltInWeightAsyncResponse StartTest()
        {
            StartTestWithBuiltInWeightAsyncResponse response = null;

            // The event turns the controller's callback-style start into a synchronous result: the
            // calling thread waits at WaitOne until the start callback calls Set.
            using (var waitHandle = new AutoResetEvent(false))
            {

                // A new controller is built for every start, replacing whatever reference the
                // field held before.
                _sensitivityTestWithBuiltInWeightController = new SensitivityTestWithBuiltInWeightController(_routineTestApplicationFacade, _weighingService, _internalWeightsValue, _timerFactory);
                _sensitivityTestWithBuiltInWeightController.Execute(
                    started =>
                    {
                        if (started)
                        {
                            response = new StartTestWithBuiltInWeightAsyncResponse
                            {
                                Outcome = Outcome.Success
                            };
                        }
                        else
                        {
                            // A test that did not start has nothing to cancel, so the field is
                            // cleared before the error response is built. Otherwise Cancel would
                            // still call TryCancel on it.
                            _sensitivityTestWithBuiltInWeightController = null;
                            response = new StartTestWithBuiltInWeightAsyncResponse
                            {
                                Outcome = Outcome.Error
                            };
                        }
                        // Set comes after response is assigned, so the thread released from
                        // WaitOne returns a filled-in response rather than null.
                        waitHandle.Set();
                    },
                    CompletedCallback);
                waitHandle.WaitOne();
            }

            return response;
        }

        private void CompletedCallback(TestStepError testStepError, decimal? weightDeviation)
        {
            // Clearing the field first means a Cancel arriving after completion returns false, and
            // Dispose leaves the finished controller alone.
            _sensitivityTestWithBuiltInWeightController = null;

            // The internal TestStepError is mapped to the web-service contract type, and the
            // deviation is passed through as is, including null.
            var notification = new StartTestWithBuiltInWeightAsyncNotification
            {
                WeightDeviation = weightDeviation,
                FailureReason = TestStepErrorConverter.ToWebServiceContract(testStepError)
            };
            SendNotification(notification, true);
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Free managed resources
                if (disposing)
                {
                    // The flag is set before the controller is disposed, so a repeated call skips
                    // this whole block.
                    _disposed = true;
                       
                    if (_sensitivityTestWithBuiltInWeightController != null)
                    {
                        // Only a controller still held in the field is disposed, which means a
                        // test that is still running when the command is disposed.
                        _sensitivityTestWithBuiltInWeightController.Dispose();
                        _sensitivityTestWithBuiltInWeightController = null;
                    }
                }
            }
        }

        #endregion
    }
}
