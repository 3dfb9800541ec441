namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
    using PRIRONOR.Spectra.BaseFramework;

    using OutputResult = PRIRONOR.DaVinci.BusinessLogic.Output.Common.OutputResult;
    using WeighingItem = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.WeighingItem;

    #endregion Using Directives

    /// <summary>Represents the command for the Web service to complete the current task.</summary>
    /// <remarks>The command is meant to be used once and then to be discarded.</remarks>
    internal class CompleteCurrentTaskCommand : SyncCommand<CompleteCurrentTaskRequest, CompleteCurrentTaskResponse>
        , IDisposable
    {
        private readonly ManualResetEvent _startCompleteFinished = new ManualResetEvent(false);

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingResultItemConverter _weighingResultItemConverter;
        private readonly IAdjustmentService _adjustmentService;

        private readonly IList<OutputResult> _automaticOutputFailureResults = new List<OutputResult>();

        private bool _isCommandCanceled;
        private bool _disposed;

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="CompleteCurrentTaskCommand" /> class.</summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        /// <param name="weighingResultItemConverter">
        /// The weighing result item converter.
        /// </param>
        /// <param name="adjustmentService">The adjustment service.</param>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when at least one of the specified parameters is null.</exception>
        public CompleteCurrentTaskCommand(
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IWeighingResultItemConverter weighingResultItemConverter,
            IAdjustmentService adjustmentService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _weighingResultItemConverter = weighingResultItemConverter.ThrowIfNull("weighingResultItemConverter");
            _adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
        }

        #endregion Constructors and Destructors

        #region Public override methods

        /// <summary>
        /// Executes the command for the Web service to complete the current task.
        /// </summary>
        /// <param name="request">The request parameters.</param>
        /// <returns>The response from the command exection.</returns>
        public override CompleteCurrentTaskResponse Execute(CompleteCurrentTaskRequest request)
        {
            string validationError = ValidateExecutionConstraints();
            if (validationError != null)
            {
                return CreateErrorResponse(validationError);
            }

            // Subscribed before StartCompleteTask so that output failures raised while completing
            // are collected. It is removed only after the wait, before the response is built.
            _weighingTaskApplicationFacade.OutputProgressChanged += WeighingTaskApplicationFacadeOnOutputProgressChanged;

            // Cleared before starting so the wait ends only on a signal from this run.
            _startCompleteFinished.Reset();

            IEnumerable<WeighingItem> weighingItems = null;
            FinishTaskPreventionReason? finishTaskPreventionReason = null;
            ServiceLock.Instance.DoSafe(() => finishTaskPreventionReason =
                _weighingTaskApplicationFacade.StartCompleteTask(
                    () =>
                        {
                            weighingItems = FinishCompleteAndGetResults();
                            // Set only after weighingItems is assigned, so Execute reads the final
                            // value after waking.
                            _startCompleteFinished.Set();
                        }));
            if (finishTaskPreventionReason == null)
            {
                // The wait is skipped when StartCompleteTask returns a prevention reason, because
                // the response is then built from that reason alone. Otherwise it ends only when
                // the completion callback or RequestCancel sets the event.
                _startCompleteFinished.WaitOne();
            }

            _weighingTaskApplicationFacade.OutputProgressChanged -= WeighingTaskApplicationFacadeOnOutputProgressChanged;

            CompleteCurrentTaskResponse response = CreateCompleteCurrentTaskResponse(weighingItems, finishTaskPreventionReason);
            return response;
        }

        /// <summary>
        /// Requests cancel from the query execution.
        /// </summary>
        public override void RequestCancel()
        {
            // The flag is set before the event is signalled, so a woken Execute reports Aborted
            // rather than a result.
            _isCommandCanceled = true;

            ServiceLock.Instance.DoSafe(() => _weighingTaskApplicationFacade.CancelCompleteTask());

            // Signalling here releases Execute's wait even if the completion callback never runs.
            _startCompleteFinished.Set();
        }

        #endregion  Public override methods

        #region Private methods

        /// <summary>
        /// Handles the OutputProgressChanged event of the WeighingTaskApplicationFacade object.
        /// </summary>
        /// <param name="sender">Specifies the object that raised this event. Not used in the method.The object is the
        /// ApplicationFacade object</param>
        /// <param name="progressEventArgs">The attached ProgressEventArgs object.</param>
        private void WeighingTaskApplicationFacadeOnOutputProgressChanged(
            object sender,
            ProgressEventArgs progressEventArgs)
        {
            var outputResultEventArgs = progressEventArgs as OutputResultProgressEventArgs;

            // Only OutputResultProgressEventArgs carry a result, and other progress events are
            // ignored. Every result except Completed counts as a failure, and repeated results are
            // all kept.
            if ((outputResultEventArgs != null) && (outputResultEventArgs.Result != OutputResult.Completed))
            {
                _automaticOutputFailureResults.Add(outputResultEventArgs.Result);
            }
        }

        private IEnumerable<WeighingItem> FinishCompleteAndGetResults()
        {
            IEnumerable<WeighingItem> weighingItems = null;
            // Any collected output failure cancels the completion instead of finishing it. Null is
            // then returned, and the response reports the failures.
            if (!_automaticOutputFailureResults.Any())
            {
                // Results are read from CurrentTask before FinishCompleteAndStartTask is called.
                weighingItems = GetMappedWeighingItems();

                ServiceLock.Instance.DoSafe(() => _weighingTaskApplicationFacade.FinishCompleteAndStartTask());
            }
            else
            {
                ServiceLock.Instance.DoSafe(() => _weighingTaskApplicationFacade.CancelCompleteTask());
            }

            return weighingItems;
        }

        /// <summary>Gets the mapped weighing items.</summary>
        /// <returns>The mapped weighing items from the current task.</returns>
        private IEnumerable<WeighingItem> GetMappedWeighingItems()
        {
            IEnumerable<IWeighingResultItem> weighingResultItems = null;
            ServiceLock.Instance.DoSafe(
                () => weighingResultItems = _weighingTaskApplicationFacade.CurrentTask.Items.OfType<IWeighingResultItem>().Where(item => item.HasResult).ToList());

            var items = new List<WeighingItem>();
            foreach (IWeighingResultItem weighingResultItem in weighingResultItems)
            {
                WeighingItem item = _weighingResultItemConverter.Convert(weighingResultItem);
                items.Add(item);
            }

            return items;
        }

        /// <summary>Creates the complete current task response.</summary>
        /// <param name="weighingItems">The weighing items.</param>
        /// <param name="finishTaskPreventionReason">The finish task prevention reason.</param>
        /// <returns>
        /// A created CompleteCurrentTaskResponse instance.
        /// </returns>
        private CompleteCurrentTaskResponse CreateCompleteCurrentTaskResponse(
            IEnumerable<WeighingItem> weighingItems,
            FinishTaskPreventionReason? finishTaskPreventionReason)
        {
            var response = new CompleteCurrentTaskResponse();
            // Precedence: cancellation beats a prevention reason, which beats output failures. A
            // cancelled run is reported as Aborted even if failures were collected.
            if (_isCommandCanceled)
            {
                response.Outcome = Outcome.Canceled;
            }
            else if (finishTaskPreventionReason != null)
            {
                response.Outcome = Outcome.Error;
                string preventionMessage =
                    PreventionMessageProvider.GetPreventionErrorMessage(
                        (FinishTaskPreventionReason)finishTaskPreventionReason,
                        WebServiceValidationResources.CompletingOfTaskNotPossible);
                response.ErrorMessage = preventionMessage;
            }
            else if (_automaticOutputFailureResults.Any())
            {
                response.Outcome = Outcome.Error;
                response.ErrorMessage = WebServiceValidationResources.TaskCompletionFailed;

                // Failures are reported in the order they were raised, one entry per failure.
                var outputResults = _automaticOutputFailureResults.Select(result => result.ToWebServiceContract()).ToArray();
                response.OutputErrors = outputResults;
            }
            else
            {
                response.Outcome = Outcome.Success;
                response.WeighingItems = weighingItems.ToArray();
            }

            return response;
        }

        /// <summary>
        /// Validates that no important actions are currently being executed
        /// </summary>
        /// <returns>Validation error or null</returns>
        private string ValidateExecutionConstraints()
        {
            // Refused before subscribing or taking the service lock, so a rejected request leaves
            // no handler attached. The reason text fills the CompletingOfTaskNotPossible format.
            if (_adjustmentService.IsExecuting)
            {
                string validationError = string.Format(
                     CultureInfo.InvariantCulture,
                     WebServiceValidationResources.CompletingOfTaskNotPossible,
                     WebServiceValidationResources.AdjustmentIsRunning);
                return validationError;
            }

            return null;
        }

        #endregion Private methods

        #region Dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c>
        /// to release only unmanaged resources.</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_startCompleteFinished")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set only on the disposing path, so the event is released at most
                    // once.
                    _disposed = true;
                    DisposeHelper.Dispose(_startCompleteFinished);
                }
            }
        }
        #endregion
    }
}
