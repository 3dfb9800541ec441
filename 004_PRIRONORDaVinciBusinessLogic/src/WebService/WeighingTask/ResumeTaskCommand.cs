/*
 * Resumes a weighing task through a synchronous web-service command and turns the outcome into a
 * response. Execute looks up the task by its handle under ServiceLock and checks the task's state
 * and whether an adjustment is running; each failed check returns an error response right away. If
 * all checks pass, it asks the facade to continue the task and blocks until the facade's callback
 * or RequestCancel signals the shared event, or until the timeout ends. The callback writes the
 * response into a local that Execute returns after the wait.
 */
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
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class ResumeTaskCommand : SyncCommand<ResumeTaskRequest, ResumeTaskResponse>, IDisposable
    {
        /// <summary>
        /// Longest time Execute waits for the continue callback: 30000 ms, which is 30 seconds.
        /// </summary>
        private const int TimeoutInMilliseconds = 30000;

        /// <summary>
        /// Starts unsignaled. The continue callback or RequestCancel sets it, and that ends the
        /// wait in Execute.
        /// </summary>
        private readonly ManualResetEvent _taskContinuedEvent = new ManualResetEvent(false);

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IAdjustmentService _adjustmentService;
        private bool _disposed;

        public ResumeTaskCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                 IAdjustmentService adjustmentService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
        }

        public override ResumeTaskResponse Execute(ResumeTaskRequest request)
        {
            ResumeTaskResponse resultResponse = null;
            string errorMessage;

            // The first lookup matches the handle only, so an unknown handle gets a "not found"
            // message instead of an invalid-state one. SingleOrDefault throws if more than one
            // task has the same handle.
            IWeighingTask requestedWeighingTask = ServiceLock.Instance.DoSafe(() =>
            {
                if (_weighingTaskApplicationFacade.Tasks == null)
                {
                    return null;
                }

                return _weighingTaskApplicationFacade.Tasks.SingleOrDefault(task => task.TaskHandle == request.TaskHandle);
            });

            if (requestedWeighingTask == null)
            {
                errorMessage = StringHelper.Format(WebServiceValidationResources.ResumeTaskIdNotFound, request.TaskHandle);
                resultResponse = CreateErrorResponse(errorMessage);
                return resultResponse;
            }

            // The second lookup adds the state filter. A task that exists but fails
            // TaskInAllowedStateToResume therefore gets the invalid-state message.
            requestedWeighingTask =
                ServiceLock.Instance.DoSafe(
                    () => _weighingTaskApplicationFacade.Tasks.SingleOrDefault(
                              task => task.TaskHandle == request.TaskHandle && TaskInAllowedStateToResume(task)));

            if (requestedWeighingTask == null)
            {
                errorMessage = StringHelper.Format(WebServiceValidationResources.ResumeTaskInInvalidState, request.TaskHandle);
                resultResponse = CreateErrorResponse(errorMessage);
                return resultResponse;
            }

            errorMessage = ValidateExecutionConstraints();

            if (errorMessage != null)
            {
                resultResponse = CreateErrorResponse(errorMessage);
                return resultResponse;
            }

            // The callback assigns resultResponse before it sets the event. Because of that order,
            // the value is already written when WaitOne returns true.
            _weighingTaskApplicationFacade.ContinueTask(requestedWeighingTask, startTaskPreventionReason =>
            {
                resultResponse = ContinueTaskCallback(startTaskPreventionReason);
                _taskContinuedEvent.Set();
            }, true);

            // If nothing signals the event within 30 seconds, a timeout response is returned
            // instead of resultResponse.
            if (!_taskContinuedEvent.WaitOne(TimeoutInMilliseconds, false))
            {
                return CreateTimeoutResponse();
            }

            return resultResponse;
        }

        public override void RequestCancel()
        {
            _taskContinuedEvent.Set();
        }

        /// <summary>
        /// A missing prevention reason means the task continued, so the response reports success.
        /// Any reason is turned into an error message by PreventionMessageProvider.
        /// </summary>
        private static ResumeTaskResponse ContinueTaskCallback(StartTaskPreventionReason? startTaskPreventionReason)
        {
            if (!startTaskPreventionReason.HasValue)
            {
                return new ResumeTaskResponse { Outcome = Outcome.Success };
            }

            string errorMessage = PreventionMessageProvider.GetPreventionErrorMessage(startTaskPreventionReason.Value);
            return CreateErrorResponse(errorMessage);
        }

        private static bool TaskInAllowedStateToResume(IWeighingTask internalWeighingTask)
        {
            // Only a task that is not executing and whose status is still Created can be resumed.
            return !internalWeighingTask.IsExecuting && internalWeighingTask.Status == TaskStatus.Created;
        }

        private string ValidateExecutionConstraints()
        {
            // Resuming is refused while the adjustment service reports that it is executing.
            if (_adjustmentService.IsExecuting)
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, 
                    WebServiceValidationResources.ResumingOfTaskNotPossible,
                    WebServiceValidationResources.AdjustmentIsRunning);
                return errorMessage;
            }

            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_taskContinuedEvent")]
        private void Dispose(bool disposing)
        {
            // A second call to Dispose returns at once, so the event is released only one time.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposed = true;
                DisposeHelper.Dispose(_taskContinuedEvent);
            }
        }
    }
}
