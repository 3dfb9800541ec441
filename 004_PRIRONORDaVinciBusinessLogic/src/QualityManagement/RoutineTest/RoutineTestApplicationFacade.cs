/*
 * Starts and stops routine tests and passes every other routine-test query or edit straight to a
 * routine test service. StartTest builds an operation through the factory and hands it to the
 * operation controller. When the controller reports the start as executed, that operation becomes
 * the current one and its Finished event is watched. StopTest acts on the current operation, or
 * completes its callback at once when none is running. IsTestRunningStateChanged reports true for
 * an executed start, false for a start that ends in another state other than NotExecutable, and
 * false when the current operation finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public class RoutineTestApplicationFacade : IRoutineTestApplicationFacade
    {
        private readonly IRoutineTestService _routineTestService;
        private readonly IOperationController _operationController;
        private readonly RoutineTestOperationFactory _routineTestOperationFactory;

        /// <summary>
        /// Set only when the controller reports Executed and cleared in the Finished handler; null
        /// means no test started through this facade is running.
        /// </summary>
        private IRoutineTestOperation _currentRoutineTestOperation;

        public RoutineTestApplicationFacade(IRoutineTestService routineTestService, IOperationController operationController, RoutineTestOperationFactory routineTestOperationFactory)
        {
            _routineTestService =
                ParameterHelper.ThrowIfNull(routineTestService, "routineTestService");
            _operationController =
               ParameterHelper.ThrowIfNull(operationController, "operationController");
            _routineTestOperationFactory =
               ParameterHelper.ThrowIfNull(routineTestOperationFactory, "routineTestOperationFactory");
        }

        /// <summary>
        /// Optional hook for cancel requests; when it is unset, every request is answered with
        /// RoutineTestStopAction.Cancel.
        /// </summary>
        public CancelRoutineTestHandler CancelRoutineTestHandler
        {
            get;
            set;
        }

        public event EventHandler<IsTestRunningStateChangedEventArgs> IsTestRunningStateChanged;

        public void StartTest(BaseRoutineTest test, RoutineTestTrigger trigger, bool forceCancel, Action<bool> startedCallback)
        {
            // The operation gets RoutineTestOperationCancelRequested as its cancel hook, so its
            // cancel requests go through CancelRoutineTestHandler.
            IRoutineTestOperation routineTestOperation =
                _routineTestOperationFactory.Create(test, trigger, RoutineTestOperationCancelRequested);

            // The lambda captures this operation so that the start callback can adopt it as
            // current once the controller reports a state.
            _operationController.Start(routineTestOperation, true, forceCancel,
                state => RoutineTestOperationOnStart(routineTestOperation, state, startedCallback));
        }

        public void StopTest(RoutineTestStopAction action, AsyncCallback stopDoneCallback)
        {
            if (_currentRoutineTestOperation != null)
            {
                _currentRoutineTestOperation.Stop(action, stopDoneCallback);
            }
            else
            {
                // With no current operation, the stop counts as done at once, so a caller waiting
                // on stopDoneCallback still gets a completion.
                AsyncResult.NotifyCompleted(stopDoneCallback);
            }
        }

        private void RoutineTestOperationCancelRequested(bool forceCancel, Action<RoutineTestStopAction?> cancelCallback)
        {
            // The property is read once into a local, so the null check and the call use the same
            // handler.
            var handler = CancelRoutineTestHandler;
            if (handler != null)
            {
                handler.Invoke(forceCancel, cancelCallback);
            }
            else
            {
                // Without a handler the request is answered synchronously, so the operation gets
                // Cancel whatever forceCancel is.
                cancelCallback.Invoke(RoutineTestStopAction.Cancel);
            }
        }

        private void RoutineTestOperationOnStart(IRoutineTestOperation routineTestOperation, RequestState state, Action<bool> startedCallback)
        {
            // NotExecutable returns before anything else, so startedCallback is not called and no
            // running-state event is raised.
            if (state == RequestState.NotExecutable)
            {
                return;
            }

            // Only Executed adopts the operation. Any other state still calls startedCallback with
            // false and raises the event with false.
            if (state == RequestState.Executed)
            {
                _currentRoutineTestOperation = routineTestOperation;
                _currentRoutineTestOperation.Finished += RoutineTestOperationOnFinished;
            }

            if (startedCallback != null)
            {
                startedCallback(state == RequestState.Executed);
            }

            OnIsTestRunningStateChanged(new IsTestRunningStateChangedEventArgs(state == RequestState.Executed));
        }

        private void RoutineTestOperationOnFinished(object sender, EventArgs eventArgs)
        {
            // This works on the stored field rather than on sender. It detaches the handler before
            // dropping the reference, so a later Finished from the same operation is not handled
            // again.
            _currentRoutineTestOperation.Finished -= RoutineTestOperationOnFinished;
            _currentRoutineTestOperation = null;

            OnIsTestRunningStateChanged(new IsTestRunningStateChangedEventArgs(false));
        }

        private void OnIsTestRunningStateChanged(IsTestRunningStateChangedEventArgs args)
        {
            // Copied to a local so the null check and the invocation see the same subscriber list.
            var handler = IsTestRunningStateChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #region Delegation

        /// <summary>
        /// Subscriptions are stored on the service rather than on this facade, so property changes
        /// come directly from the service.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _routineTestService.PropertyChanged += value; }
            remove { _routineTestService.PropertyChanged -= value; }
        }

        public void AddTest(BaseRoutineTest test)
        {
            _routineTestService.AddTest(test);
        }

        public void DeleteTest(BaseRoutineTest test)
        {
            _routineTestService.DeleteTest(test);
        }

        public BaseRoutineTest ReloadTest(BaseRoutineTest test)
        {
            return _routineTestService.ReloadTest(test);
        }

        public IEnumerable<BaseRoutineTest> RoutineTests
        {
            get { return _routineTestService.RoutineTests; }
        }

        /// <summary>
        /// This comes from the service, not from _currentRoutineTestOperation, so it is tracked
        /// apart from the running state this facade raises.
        /// </summary>
        public BaseRoutineTest ExecutingTest
        {
            get { return _routineTestService.ExecutingTest; }
        }

        public IEnumerable<IRoutineTestData> FilterHistory(DataFilterConfiguration configuration)
        {
            return _routineTestService.FilterHistory(configuration);
        }

        public IEnumerable<string> HistoryUserIds
        {
            get { return _routineTestService.HistoryUserIds; }
        }

        public void ImportRoutineTests(IEnumerable<BaseRoutineTest> tests)
        {
            _routineTestService.ImportRoutineTests(tests);
        }

        public bool AllowDelete(BaseRoutineTest routineTest)
        {
            return _routineTestService.AllowDelete(routineTest);
        }

        public bool CanConfigureRoutineTest
        {
            get { return _routineTestService.CanConfigureRoutineTest; }
        }

        public bool CanExecuteRoutineTest
        {
            get { return _routineTestService.CanExecuteRoutineTest; }
        }

        public bool IsRepeatabilityTestWithDosingAutomationConfigurable
        {
            get { return _routineTestService.IsRepeatabilityTestWithDosingAutomationConfigurable; }
        }

        public bool IsRepeatabilityTestWithDosingAutomationExecutable
        {
            get { return _routineTestService.IsRepeatabilityTestWithDosingAutomationExecutable; }
        }

        public bool IsSensitivityTestWithBuiltInWeightAvailable
        {
            get { return _routineTestService.IsSensitivityTestWithBuiltInWeightAvailable; }
        }

        public bool IsEccentricityTestExecutable { get { return _routineTestService.IsEccentricityTestExecutable; } }

        #endregion
    }
}
