/*
 * Runs a device adjustment for a web service request and reports its progress back as asynchronous
 * notifications. Execute validates the request under the service lock, subscribes to the
 * adjustment service, starts the adjustment through the launcher and blocks until the launcher's
 * start callback has filled in the response. After that, property-change events from the
 * adjustment service and from the running adjustment drive the rest. For external adjustments they
 * supply the requested test weight and send put or remove instructions. On completion or
 * cancellation they unsubscribe and send a final notification with the result, while Dispose
 * unsubscribes, cancels any running adjustment and disposes the launcher.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using IAdjustmentService = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment.IAdjustmentService;
using AdjustmentType = PRIRONOR.DaVinci.Base.AdjustmentType;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    /// <summary>
    /// One instance follows one started adjustment: the handlers it attaches outlive Execute and
    /// are detached on completion, cancellation or disposal.
    /// </summary>
    internal class StartAdjustmentAsyncCommand : AsyncCommand<StartAdjustmentAsyncRequest, StartAdjustmentAsyncResponse, AsynchronousNotification>, IDisposable
    {
        private readonly IPermissionService _permissionService;
        private readonly IAdjustmentService _adjustmentService;
        private readonly IAdjustmentLauncher _adjustmentLauncher;
        /// <summary>
        /// Signalled when an external adjustment reaches the canceled state, and disposed in
        /// Dispose.
        /// </summary>
        private readonly AutoResetEvent _waitForSetTestWeight = new AutoResetEvent(false);
        /// <summary>
        /// Makes Dispose run its teardown once; volatile because disposal and event callbacks can
        /// run on different threads.
        /// </summary>
        private volatile bool _disposed;
        private BaseAdjustment _adjustmentInExecution;
        /// <summary>
        /// Copied from the request in Execute and read later, when the running adjustment asks for
        /// its test weight.
        /// </summary>
        private WeightWithUnit _testWeight;

        public StartAdjustmentAsyncCommand(IPermissionService permissionService, IAdjustmentService adjustmentService, IAdjustmentLauncher adjustmentLauncher)
        {
            _permissionService = permissionService;
            _adjustmentService = adjustmentService;
            _adjustmentLauncher = adjustmentLauncher;
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the previous adjustment to the new one.
        /// Assigning the same instance returns early, so the handler is never attached twice, and
        /// assigning null only detaches.
        /// </summary>
        private BaseAdjustment AdjustmentInExecution
        {
            get
            {
                return _adjustmentInExecution;
            }
            set
            {
                if (_adjustmentInExecution == value)
                {
                    return;
                }

                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged -= AdjustmentInExecutionOnPropertyChanged;
                }

                _adjustmentInExecution = value;

                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged += AdjustmentInExecutionOnPropertyChanged;
                }
            }
        }

        protected override StartAdjustmentAsyncResponse Execute(StartAdjustmentAsyncRequest request, INotificationProducer notificationProducer)
        {
            // A non-empty string is a localized error message; null or empty means the request may
            // proceed.
            var validationResult = ServiceLock.Instance.DoSafe(() => Validate(request));

            if (!string.IsNullOrEmpty(validationResult))
            {
                return CreateErrorResponse(validationResult);
            }

            // Stored before the adjustment starts, because a running external adjustment can ask
            // for the weight at any later point.
            _testWeight = request.TestWeight;

            // Subscribed before starting, so a change of AdjustmentInExecution raised while the
            // start is under way is not missed.
            _adjustmentService.PropertyChanged += AdjustmentServiceOnPropertyChanged;

            // Outcome starts as Success; HandleStartResult switches it to Error when the start
            // fails.
            var startAdjustmentAsyncResponse = new StartAdjustmentAsyncResponse { Outcome = Outcome.Success };

            using (var waitHandle = new AutoResetEvent(false))
            {
                // The lock is held only while the start is issued; the scope ends before WaitOne,
                // so this thread never blocks while holding the service lock.
                using (new LockScope(ServiceLock.Instance))
                {
                    // SuppressUserInteractions.All keeps the adjustment from prompting a local
                    // user, since the caller is remote.
                    _adjustmentLauncher.StartAdjustment(AdjustmentTrigger.ManualSelection, (startResult) =>
                        {
                            HandleStartResult(startResult, startAdjustmentAsyncResponse);
                            // Inform the main thread
                            waitHandle.Set();
                        },
                        false,
                        false,
                        SuppressUserInteractions.All);
                }

                // Waits without a timeout until the start callback has run and set the handle.
                waitHandle.WaitOne(); 
                return startAdjustmentAsyncResponse;
            }
        }

        /// <summary>
        /// Asks the launcher to cancel under the service lock with no completion callback; the end
        /// of a cancellation is reported through the Canceled execution state and CancelCompleted
        /// instead.
        /// </summary>
        protected override bool Cancel()
        {
            ServiceLock.Instance.DoSafe(() => _adjustmentLauncher.CancelAdjustment(null));

            return false;
        }

        /// <summary>
        /// Success and StartPending both count as started; any other result marks the response as
        /// Error. For an external adjustment the launcher is also asked to continue, and a false
        /// answer in that callback sets the response to Error.
        /// </summary>
        private void HandleStartResult(AdjustmentStartResult startResult, StartAdjustmentAsyncResponse startAdjustmentAsyncResponse)
        {
            switch (startResult)
            {
                case AdjustmentStartResult.Success:
                case AdjustmentStartResult.StartPending:
                    if (_adjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External)
                    {
                        _adjustmentLauncher.ContinueExternalAdjustment((continued) =>
                        {
                            if (!continued)
                            {
                                startAdjustmentAsyncResponse.Outcome = Outcome.Error;
                            }
                        });
                    }
                    break;
                default:
                    startAdjustmentAsyncResponse.Outcome = Outcome.Error;
                    break;
            }
        }

        /// <summary>
        /// Checks in order that no adjustment is running, that an adjustment type other than None
        /// is configured and, for external adjustments only, that a test weight with a value is
        /// given, lies in the allowed range and that the caller may run external adjustments.
        /// Returns the first failing message, or null when all pass.
        /// </summary>
        private string Validate(StartAdjustmentAsyncRequest request)
        {
            if (_adjustmentLauncher.IsExecuting)
            {
                return WebServiceValidationResources.AdjustmentAlreadyRunnning;
            }

            if (_adjustmentService.AdjustmentConfiguration == null || (_adjustmentService.AdjustmentConfiguration != null && _adjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.None))
            {
                return WebServiceValidationResources.NoAdjustmentConfigured;
            }

            if (_adjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External)
            {
                WeightWithUnit testWeight = request.TestWeight;
                if (testWeight == null || testWeight.Value == null)
                {
                    return WebServiceValidationResources.ExternalAdjustmentTestWeightNotDefined;
                }

                // The range message is produced under an English culture scope, which ends before
                // the permission check.
                using (var englishCulture = new EnglishCultureScope())
                {
                    // The request's unit is converted to the business-logic unit before the range
                    // is checked.
                    var validationError = AdjustmentValidation.ValidateAdjustmentWeightRange(testWeight.Value.Value, UnitConverter.ToBlService(testWeight.Unit));

                    if (validationError != null)
                    {
                        return StringHelper.Format(WebServiceValidationResources.ExternalAdjustmentTestWeightInvalid, validationError);
                    }
                }

                if (!_permissionService.IsPermitted(Operation.ExecuteExternalAdjustments))
                {
                    return StringHelper.Format(WebServiceValidationResources.CommandExecutionMissingPermission,
                        "StartAdjustmentAsync",
                        Operation.ExecuteExternalAdjustments);
                }
            }

            return null;
        }

        /// <summary>
        /// Each time the service reports a new AdjustmentInExecution, the property is repointed,
        /// which moves the state subscription to it, and its user interactions are suppressed
        /// again.
        /// </summary>
        private void AdjustmentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "AdjustmentInExecution")
            {
                AdjustmentInExecution = _adjustmentService.AdjustmentInExecution;
                if (AdjustmentInExecution != null)
                {
                    AdjustmentInExecution.SuppressUserInteractions = SuppressUserInteractions.All;
                }
            }
        }

        /// <summary>
        /// Events that arrive after the adjustment has been cleared are ignored.
        /// </summary>
        private void AdjustmentInExecutionOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (AdjustmentInExecution == null)
            {
                return;
            }

            switch (propertyChangedEventArgs.PropertyName)
            {
                case "ExecutionState":
                    {
                        HandleExecutionState(AdjustmentInExecution.ExecutionState);
                        break;
                    }

                case "AdjustmentState":
                    {
                        HandleAdjustmentState(AdjustmentInExecution.AdjustmentState);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only Canceled and Completed end the command; other execution states are ignored.
        /// </summary>
        private void HandleExecutionState(AdjustmentExecutionState executionState)
        {
            switch (executionState)
            {
                case AdjustmentExecutionState.Canceled:
                    {
                        CancelCompleted();
                        break;
                    }

                case AdjustmentExecutionState.Completed:
                    {
                        AdjustmentCompleted();
                        break;
                    }
            }
        }

        /// <summary>
        /// AdjustmentType is read before the adjustment is cleared, as clearing sets the property
        /// to null. The service handler is removed first, then the adjustment handler, and only
        /// then is the Canceled result sent.
        /// </summary>
        private void CancelCompleted()
        {
            if (AdjustmentInExecution.AdjustmentType == AdjustmentType.External)
            {
                _waitForSetTestWeight.Set();
            }

            _adjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;

            AdjustmentInExecution = null;

            SendFinishedInstruction(AdjustmentResult.Canceled);
        }

        /// <summary>
        /// The result is Successful only when the outcome summary is Passed; every other summary
        /// gives Failed. It is read before the adjustment is cleared because it comes from that
        /// adjustment's ResultData.
        /// </summary>
        private void AdjustmentCompleted()
        {
            AdjustmentResult result = BaseAdjustment.GetAdjustmentOutcomeSummary(AdjustmentInExecution.ResultData.Result) == AdjustmentOutcome.Passed
                                          ? AdjustmentResult.Successful
                                          : AdjustmentResult.Failed;
            
            _adjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;

            AdjustmentInExecution = null;

            SendFinishedInstruction(result);
        }

        /// <summary>
        /// Only external adjustments need test weight steps here. Done and Failed do nothing, since
        /// the final result is sent from the Completed or Canceled execution state.
        /// </summary>
        private void HandleAdjustmentState(AdjustmentState adjustmentState)
        {
            if (AdjustmentInExecution.AdjustmentType != AdjustmentType.External)
            {
                return;
            }

            switch (adjustmentState)
            {
                case AdjustmentState.WaitingForDetectTestWeight:
                    {
                        SetTestWeight();
                        break;
                    }

                case AdjustmentState.WaitingForRemoveTestWeight:
                    {
                        SendNotification(AdjustmentStepInstruction.RemoveTestWeight);
                        break;
                    }

                case AdjustmentState.Done:
                case AdjustmentState.Failed:
                    {
                        break;
                    }

                // The loadcell is updated with the current test weight and the user is told to put
                // the weight on again.
                case AdjustmentState.DeviationExceeded:
                    {
                        UpdateLoadcellWithCurrentTestWeight();
                        SendNotification(AdjustmentStepInstruction.PutTestWeight);
                        break;
                    }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the running adjustment is not an
        /// ExternalAdjustment.
        /// </summary>
        private void UpdateLoadcellWithCurrentTestWeight()
        {
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;
            if (externalAdjustment == null)
            {
                throw new InvalidOperationException("Not an external adjustment.");
            }

            externalAdjustment.UpdateLoadcellWithCurrentTestWeight();
        }

        /// <summary>
        /// Answers the adjustment's request for a test weight with a definition built from the
        /// request's weight.
        /// </summary>
        private void SetTestWeight()
        {
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;
            if (externalAdjustment == null)
            {
                throw new InvalidOperationException("Not an external adjustment.");
            }

            ITestWeight testWeight = LoadTestWeightDefinition();

            externalAdjustment.SetTestWeight(testWeight, false);
        }

        /// <summary>
        /// Builds a transient test weight from the stored request weight: new GUIDs as identifiers,
        /// WeightId and Name passed through Truncate(22), class Unknown and next calibration date
        /// today. A null value gives a nominal weight of 0 and a null actual weight. Returns null
        /// when the configured type is not External.
        /// </summary>
        private ITestWeight LoadTestWeightDefinition()
        {
            if (_adjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External)
            {
                var testWeight = TestWeightFactory.CreateIndividualTransientTestWeight(Guid.NewGuid(), Guid.NewGuid());
                testWeight.WeightId = Guid.NewGuid().ToString().Truncate(22);
                testWeight.Name = WebServiceValidationResources.StartAdjustmentTestWeightName.Truncate(22);
                testWeight.NominalWeight = _testWeight.Value ?? 0;
                testWeight.NominalWeightUnit = UnitConverter.ToBlService(_testWeight.Unit);
                testWeight.WeightClass = WeightClass.Unknown;
                testWeight.ActualWeight = _testWeight.Value == null ? (decimal?)null : _testWeight.Value.Value;
                testWeight.ActualWeightUnit = UnitConverter.ToBlService(_testWeight.Unit);
                testWeight.NextCalibrationDate = DateTime.Now.Date;
                return testWeight;
            }

            return null;
        }

        /// <summary>
        /// Standard dispose pattern; no finalizer work is needed once Dispose has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Teardown runs only from Dispose(), as the flag is set only when disposing is true.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitForSetTestWeight")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Set first, so a repeated call returns at once.
                    _disposed = true;

                    _adjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;

                    DisposeHelper.Dispose(_waitForSetTestWeight);

                    // Cancels with an empty callback and clears the adjustment; the launcher is
                    // disposed last because the cancel call still uses it.
                    _adjustmentLauncher.CancelAdjustment(() => { });

                    AdjustmentInExecution = null;

                    _adjustmentLauncher.Dispose();
                }
            }
        }

        /// <summary>
        /// Step notifications pass false as the second argument; only the finished notification
        /// passes true.
        /// </summary>
        private void SendNotification(AdjustmentStepInstruction adjustmentStepInstruction)
        {
            var asynchronousNotification = new StartAdjustmentAsyncNotification { AdjustmentStepInstruction = adjustmentStepInstruction };
            SendNotification(asynchronousNotification, false);
        }

        /// <summary>
        /// Sends the final notification, which pairs the AdjustmentFinished step with the
        /// Successful, Failed or Canceled result.
        /// </summary>
        private void SendFinishedInstruction(AdjustmentResult adjustmentResult)
        {
            var asynchronousNotification = new StartAdjustmentAsyncNotification
                {
                    AdjustmentStepInstruction = AdjustmentStepInstruction.AdjustmentFinished,
                    AdjustmentResult = adjustmentResult
                };

            SendNotification(asynchronousNotification, true);
        }
    }
}
