namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This task will be executed on webservice thread. Scale methods can only be executed on mainthread since
    /// they make use of windows components (i.e. focus). Therefore we need to change the context to mainthread.
    /// <para />
    /// The webservice thread needs to be blocked until the scale method has finished execution.
    /// Otherwise we cannot retrieve the HandlingUnitHandle nor the TaskHandle since there is no current working item in the facade.
    /// If we do not wait for th task to complete and send the response,
    /// we return an for clients rather useless response (IDs), since the task will be created much later.
    /// </summary>
    internal class StartTaskCommand : SyncCommand<StartTaskRequest, StartTaskResponse>, IDisposable
    {
        /// <summary>
        /// Upper bound, 30 000 ms = 30 s, on how long the request thread waits for the task to
        /// start.
        /// </summary>
        private const int TimeoutInMilliseconds = 30000;

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingMethodService _weighingMethodService;
        private readonly IAdjustmentService _adjustmentService;
        private readonly ManualResetEvent _taskStartedEvent = new ManualResetEvent(initialState: false);
        private bool _disposed;

        public StartTaskCommand(
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IWeighingMethodService weighingMethodService,
            IAdjustmentService adjustmentService)
        {
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
        }

        public override StartTaskResponse Execute(StartTaskRequest request)
        {
            StartTaskResponse response = null;
            // Clear the signal left by an earlier call or cancel so that WaitOne below blocks
            // until this start completes.
            _taskStartedEvent.Reset();

            // SingleOrDefault throws if two methods share the name. It yields null when none
            // matches, which leads to the MethodDoesNotExist error below.
            IWeighingMethod weighingMethod = ServiceLock.Instance.DoSafe(() => _weighingMethodService.Methods.SingleOrDefault(method => method.MethodName == request.MethodName));
            if (weighingMethod != null)
            {
                // A non-null message means a constraint forbids starting, so the facade is never
                // called.
                string executionConstraintConflictMessage = ValidateExecutionConstraints(weighingMethod.MethodName);
                if (executionConstraintConflictMessage != null)
                {
                    response = CreateErrorResponse(executionConstraintConflictMessage);
                    return response;
                }

                // Messages may not be sent asynchronous since the call should be pending.
                _weighingTaskApplicationFacade.StartTask(weighingMethod, startTaskPreventionReason => { response = StartTaskCallback(startTaskPreventionReason, weighingMethod.MethodName); _taskStartedEvent.Set(); }, forceCancel: false);
            }
            else
            {
                string errorMessage = WebServiceValidation.GetFormatedParameterError("MethodName", WebServiceValidationResources.MethodDoesNotExist, request.MethodName);
                response = CreateErrorResponse(errorMessage);
                return response;
            }

            // The callback runs later on the main thread and assigns response before setting the
            // event. The request thread blocks here so that the reply can carry the task handle.
            // After 30 s it returns a timeout response, and any later callback result is
            // discarded.
            if (!_taskStartedEvent.WaitOne(TimeoutInMilliseconds, exitContext: false))
            {
                return CreateTimeoutResponse();
            }

            return response;
        }

        private StartTaskResponse StartTaskCallback(StartTaskPreventionReason? startTaskPreventionReason, string methodName)
        {
            StartTaskResponse response;
            // A null prevention reason means the facade allowed the start.
            bool startTaskAllowed = !startTaskPreventionReason.HasValue;
            if (startTaskAllowed)
            {
                // Read CurrentTask inside the callback, while the task just started is the
                // facade's current working item.
                response = new StartTaskResponse { Outcome = Outcome.Success, TaskHandle = _weighingTaskApplicationFacade.CurrentTask.TaskHandle };
            }
            else
            {
                string message = PreventionMessageProvider.GetPreventionErrorMessage(startTaskPreventionReason.Value, methodName);
                response = CreateErrorResponse(message);
            }

            return response;
        }

        public override void RequestCancel()
        {
            // Signals the event so a blocked Execute stops waiting. In that case response holds
            // whatever the callback has assigned so far.
            _taskStartedEvent.Set();
        }

        private string ValidateExecutionConstraints(string methodName)
        {
            if (_adjustmentService.IsExecuting)
            {
                string message = string.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.StartingOfTaskNotPossible, methodName, WebServiceValidationResources.AdjustmentIsRunning);
                return message;
            }

            return null;
        }

        private static StartTaskResponse CreateErrorResponse(string errorMessage)
        {
            // Error responses always carry Guid.Empty as the task handle.
            StartTaskResponse response = new StartTaskResponse { ErrorMessage = errorMessage, Outcome = Outcome.Error, TaskHandle = Guid.Empty };
            return response;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_taskStartedEvent")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    DisposeHelper.Dispose(_taskStartedEvent);
                }
            }
        }
    }
}
