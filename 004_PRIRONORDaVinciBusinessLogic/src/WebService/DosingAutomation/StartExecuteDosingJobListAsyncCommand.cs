/*
 * Validates a requested dosing job list, turns it into executor jobs and starts the dosing job
 * list executor. It then relays each executor event as an asynchronous notification until the list
 * ends. Execute subscribes to the executor's event before starting and unsubscribes only if the
 * start is refused; otherwise the handler stays attached until Dispose. Cancel sets a volatile
 * flag and asks the executor to stop. From then on, action-request notifications are dropped,
 * while job-end and list-end notifications still go out, the list-end one bypassing the producer's
 * cancelling check. Dispose removes the handler first and then cancels.
 */
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using INotificationProducer = PRIRONOR.DaVinci.BusinessLogic.WebService.Notification.INotificationProducer;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    using DosingJobActionType = WebServiceContracts.DosingAutomation.DosingJobActionType;
    using Methods.DosingJobList;
    using Base.Helpers;
    using Base.Exceptions;

    /// <summary>
    /// The start execute dosing job list async command.
    /// </summary>
    internal class StartExecuteDosingJobListAsyncCommand
        : AsyncCommand<StartExecuteDosingJobListAsyncRequest, StartExecuteDosingJobListAsyncResponse,
            DosingAutomationAsyncNotification>, IDisposable
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StartExecuteDosingJobListAsyncCommand));
        /// <summary>
        /// The dosing job list executor.
        /// </summary>
        private readonly IDosingJobListExecutor _dosingJobListExecutor;

        /// <summary>
        /// The dosing job list validator.
        /// </summary>
        private readonly IDosingJobListValidator _dosingJobListValidator;

        /// <summary>
        /// The loadcell settings.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Indicates if whole operation of <see cref="IDosingJobListExecutor"/> has been canceled. True indicates that it has been canceled. False otherwise.
        /// </summary>
        private volatile bool _isCancelled;

        /// <summary>
        /// The disposed.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Each dependency is assigned through ThrowIfNull, so the executor, validator and loadcell
        /// settings are all given when the object is built.
        /// </summary>
        public StartExecuteDosingJobListAsyncCommand(IDosingJobListExecutor dosingJobListExecutor,
            IDosingJobListValidator dosingJobListValidator, ILoadcellSettings loadcellSettings)
        {
            _dosingJobListExecutor = dosingJobListExecutor.ThrowIfNull(nameof(dosingJobListExecutor));
            _dosingJobListValidator = dosingJobListValidator.ThrowIfNull(nameof(dosingJobListValidator));
            _loadcellSettings = loadcellSettings.ThrowIfNull(nameof(loadcellSettings));
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="notificationProducer">The notification producer.</param>
        /// <returns>The response, which indicates the status of the command execution.</returns>
        protected override StartExecuteDosingJobListAsyncResponse Execute(StartExecuteDosingJobListAsyncRequest request,
            INotificationProducer notificationProducer)
        {
            // A null result means the list passed validation. A non-null result is itself the
            // response returned to the caller, and in that case nothing is started and no handler
            // is attached.
            var validationResult = _dosingJobListValidator.ValidateDosingJobList(request.DosingJobList);
            if (validationResult != null)
            {
                return validationResult;
            }

            // Select is deferred, so DosingJob objects are built, and each tolerance and target
            // converted with ToWeight, only when the executor enumerates the sequence. Each
            // enumeration builds new objects.
            var dosingJobs = request.DosingJobList.Select(d => new Methods.DosingJobList.DosingJob(d.VialName, d.SubstanceName,
                d.TargetWeight.ToWeight(), d.LowerTolerance.ToWeight(), d.UpperTolerance.ToWeight())).OfType<IDosingJob>();

            // The handler is attached before StartExecuting so that events the executor raises as
            // soon as it starts are not missed.
            _dosingJobListExecutor.DosingJobListExecutionEvent +=
                OnDosingJobListExecutionEvent;
            try
            {
                _dosingJobListExecutor.StartExecuting(dosingJobs);
            }
            catch (SpectraOperationRefusedException exception)
            {
                // A refused start is logged at Warn level. The handler is then removed so this
                // command does not relay events from the run that is already in progress.
                Logger.LogSpectraException(Level.Warn, "Start dosing job failed.", exception);
                // Another execution is in progress.
                _dosingJobListExecutor.DosingJobListExecutionEvent -=
                    OnDosingJobListExecutionEvent;
                return CreateErrorResponse(WebServiceValidationResources.DosingJobListAlreadyRunning);
            }
            // Success here only means execution was started; dosing outcomes arrive later through
            // the event handler as notifications.
            return CreateSuccessResponse();
        }

        /// <summary>
        /// Cancels the command.
        /// </summary>
        protected override bool Cancel()
        {
            // The flag is set before StopExecuting so that events raised while stopping already
            // see the cancelled state. NotifyRequiredAction drops them, and
            // ExecutionOfJobListFinished is reported as Canceled.
            _isCancelled = true;
            if (_dosingJobListExecutor != null)
            {
                _dosingJobListExecutor.StopExecuting();
            }
            // Returns false in every case, whether or not StopExecuting was called.
            return false;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Repeated calls return at once. _disposed is set only on the disposing path, so
            // Dispose(false) does nothing at all.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposed = true;
                // Deregister notification of _dosingJobListExecutor.
                if (_dosingJobListExecutor != null)
                {
                    // The handler is removed before Cancel, so any event the executor raises after
                    // this point, including a list-end event caused by stopping, no longer reaches
                    // this command.
                    _dosingJobListExecutor.DosingJobListExecutionEvent -= OnDosingJobListExecutionEvent;
                }
                Cancel();
            }
        }
        
        // Private methods ----------------------------------------------------
        #region notification methods

        /// <summary>
        /// Sends the notification that matches the type of <paramref name="dosingJobListExecutionEventArgs">event</paramref> raised by <see cref="IDosingJobListExecutor"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="dosingJobListExecutionEventArgs">The execution event arguments.</param>
        private void OnDosingJobListExecutionEvent(object sender, DosingJobListExecutionEventArgs dosingJobListExecutionEventArgs)
        {
            // The five action-request event types map one-to-one to contract action types and go
            // to NotifyRequiredAction. Event types not listed here produce no notification.
            switch (dosingJobListExecutionEventArgs.DosingJobListExecutionEventType)
            {
                case DosingJobListExecutionEventType.PlaceVialRequested:
                    NotifyRequiredAction(DosingJobActionType.PlaceVial, dosingJobListExecutionEventArgs.ActionItem,
                        dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.RemoveVialRequested:
                    NotifyRequiredAction(DosingJobActionType.RemoveVial, dosingJobListExecutionEventArgs.ActionItem,
                        dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.PlaceDosingHeadRequested:
                    NotifyRequiredAction(DosingJobActionType.PlaceDosingHead,
                        dosingJobListExecutionEventArgs.ActionItem, dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.RemoveDosingHeadRequested:
                    NotifyRequiredAction(DosingJobActionType.RemoveDosingHead,
                        dosingJobListExecutionEventArgs.ActionItem, dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.WaitForAdjustmentToFinish:
                    NotifyRequiredAction(DosingJobActionType.WaitForAdjustmentToFinish,
                        dosingJobListExecutionEventArgs.ActionItem, dosingJobListExecutionEventArgs.Error);
                    break;
                // An explicit cancellation event reports Canceled even when an error is attached.
                case DosingJobListExecutionEventType.ExecutionOfJobListCancelled:
                    NotifyJobListEnd(true, dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.ExecutionOfJobFinished:
                    NotifyJobEnd(dosingJobListExecutionEventArgs.DosingResult, dosingJobListExecutionEventArgs.Error);
                    break;
                case DosingJobListExecutionEventType.ExecutionOfJobListFinished:
                    // A normal finish reports Canceled only if Cancel was called on this command.
                    // Otherwise the outcome is Success or Error, depending on whether an error
                    // came with the event.
                    NotifyJobListEnd(_isCancelled, dosingJobListExecutionEventArgs.Error);
                    break;
            }
        }

        private void NotifyRequiredAction(DosingJobActionType dosingJobNotificationType, string actionMessage, DosingJobError error)
        {
            // Skipping here leaves job-end and list-end notifications as the only ones sent after
            // cancellation.
            if (_isCancelled)
            {
                // Once we are in cancelling state, we should not send any more notification except for the Finished notification.
                return;
            }
            // Outcome is Success even when an error is passed; the error only fills the reason and
            // the dosing head errors.
            var notification = new DosingAutomationActionAsyncNotification
            {
                Outcome = Outcome.Success,
                DosingJobActionType = dosingJobNotificationType,
                ActionItem = actionMessage
            };

            // When the mapper yields null, DosingJobActionReason keeps the value the notification
            // was created with.
            var dosingJobActionReason = DosingJobListErrorTypeMapper.GetWebServiceActionReason(error);
            if (dosingJobActionReason != null)
            {
                notification.DosingJobActionReason =  dosingJobActionReason.Value;
            }
            // Head errors are filled only for the DosingHeadInvalid state with a non-empty
            // validation list. Entries the mapper returns as null are dropped, so three validation
            // errors with one unmappable entry give a two-element array.
            if ((error != null) && (error.DosingJobErrorState == DosingJobErrorState.DosingHeadInvalid) && (error.DosingWorkflowValidationError != null)
                && (error.DosingWorkflowValidationError.Any()))
            {
                var dosingHeadErrors = error.DosingWorkflowValidationError.Select(DosingJobListErrorTypeMapper.GetWebServiceError);
                notification.DosingHeadError = dosingHeadErrors.Where(e => e.HasValue).Select(e => e.Value).ToArray();
            }
            SendNotification(notification);
        }

        private void NotifyJobEnd(KeyValuePair<IDosingJob, Dosing.DosingProcess.DosingProcessResult> dosingResult,
                                  DosingJobError error)
        {
            // Any error makes the outcome Error, but the dosing result is built and sent in both
            // cases.
            var notification = new DosingAutomationJobFinishedAsyncNotification
            {
                Outcome = error == null ? Outcome.Success : Outcome.Error,
                DosingResult = CreateDosingResult(dosingResult)
            };

            if (error != null)
            {
                notification.DosingError = DosingJobListErrorTypeMapper.GetDosingError(error);
            }
            SendNotification(notification);
        }

        private void NotifyJobListEnd(bool isCancelled, DosingJobError error)
        {
            // Cancellation takes precedence over error, and error over success. With isCancelled
            // true and an error present, the outcome is Canceled, yet FailureReason is still
            // filled below.
            var notification = new DosingAutomationFinishedAsyncNotification{ Outcome = isCancelled ? Outcome.Canceled :
                            error == null ? Outcome.Success : Outcome.Error };

            if (error != null)
            {
                notification.FailureReason = DosingJobListErrorTypeMapper.GetJobListError(error);
                // The free-text description from the error is attached only when the mapped reason
                // is UnexpectedError; other reasons carry no description.
                if ((notification.FailureReason != null) && (notification.FailureReason == DosingJobListError.UnexpectedError))
                {
                    notification.FailureDescription = error.ErrorDescription;
                }
            }
            // Send this notification directly, because the producer could be in cancelling state (we have to bypass cancelling check)
            SendNotification(notification, true);
        }

        private DosingResult CreateDosingResult(KeyValuePair<IDosingJob, Dosing.DosingProcess.DosingProcessResult>
            dosingResult)
        {
            // The custom unit is read from the loadcell settings on every call and is used only to
            // convert the displayed weight into a weight sample.
            CustomUnitDefinition dosingHeadCustomUnit = _loadcellSettings.GetCustomUnit(CustomUnit.BalanceWHeadE);
            // Key is the job that was dosed; Value is its process result, which may be null.
            IDosingJob dosingJob = dosingResult.Key;
            Dosing.DosingProcess.DosingProcessResult result = dosingResult.Value;
            // Target and tolerances are copied back from the job itself, so the caller sees the
            // converted values the executor worked with.
            return new DosingResult
            {
                DosingJob = new WebServiceContracts.DosingAutomation.DosingJob
                {
                    SubstanceName = dosingJob.SubstanceName,
                    VialName = dosingJob.VialName,
                    TargetWeight = dosingJob.TargetWeight.ToWeightWithUnit(),
                    LowerTolerance = dosingJob.LowerTolerance.ToWeightWithUnit(),
                    UpperTolerance = dosingJob.UpperTolerance.ToWeightWithUnit()
                },
                DurationInSeconds = (uint)(result?.DosingDurationInS ?? 0),
                WeightSample = result?.MainResult.DisplayWeight.ToWeightSample(dosingHeadCustomUnit)
            };
        } 

        #endregion
    }
}
