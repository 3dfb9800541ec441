/*
 * Serves a web service request that moves draft shields to given positions. It validates each
 * entry, issues asynchronous door service calls and blocks the calling thread until they report
 * back. Execute checks the request, sets a counter of outstanding calls, then SetDraftShields
 * sends the Radial2 entry to a close or side-specific open call and all other shields to one Open
 * call. Each callback, on success or on a caught failure, records any failure on the shared
 * response and decrements the counter. The callback that reaches zero signals the AutoResetEvent
 * that Execute waits on for at most 60 seconds, and RequestCancel signals the same event early.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using Base.Exceptions;
    using Base.Helpers;
    using Base.Threading;
    using Devices.Door;
    using Helpers;
    using log4net;
    using log4net.Core;
    using PRIRONOR.Spectra.BaseFramework;
    using Spectra.BaseFramework.Exceptions;
    using Validation;
    using WebServiceContracts.DraftShields;
    using WebServiceContracts.Responses;
    using CommandExecution;

    /// <summary>
    /// Request set position (open/close) of draft shields
    /// </summary>
    internal class SetPositionCommand : SyncCommand<SetPositionRequest, SetPositionResponse>, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SetPositionCommand));
        /// <summary>
        /// Used as 60 * 1000 = 60000 milliseconds in the wait in Execute.
        /// </summary>
        private const int DefaultSetPositionTimeoutInSeconds = 60;
        private const string DoorOpeningWidthParameterName = "OpeningWidth";
        private const string DoorOpeningSideParameterName = "OpeningSide";
        /// <summary>
        /// Created unsignalled and resets itself after releasing one wait, so a signal given by a
        /// callback before Execute starts waiting still lets that wait return at once.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent;
        private readonly IDoorService _doorService;
        private volatile bool _disposed;
        /// <summary>
        /// Number of door service callbacks still expected for the current request; set in Execute
        /// and lowered with Interlocked by callbacks, which may run on other threads.
        /// </summary>
        private int _pendingDoorOperations;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPositionCommand"/> class.
        /// </summary>
        /// <param name="doorService">Door Service</param>
        public SetPositionCommand(IDoorService doorService)
        {
            _doorService = doorService;
            _autoResetEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Executes the set position request.
        /// </summary>
        /// <param name="setPositionRequest">The set position request contract.</param>
        /// <returns>Returns response for set position.</returns>
        public override SetPositionResponse Execute(SetPositionRequest setPositionRequest)
        {
            // check null or empty
            if (setPositionRequest.DraftShieldsPositions == null || setPositionRequest.DraftShieldsPositions.Length == 0)
            {
                return CreateErrorResponse(WebServiceValidationResources.DraftShieldIdsNotProvided);
            }

            // check inputparamaters
            string validateDraftShields = Validate(setPositionRequest.DraftShieldsPositions);
            if (!string.IsNullOrEmpty(validateDraftShields))
            {
                return CreateErrorResponse(validateDraftShields);
            }

            var response = new SetPositionResponse();

            // One door service call for the Radial2 entry and one for all other doors; the
            // response is complete once each call has called back.
            _pendingDoorOperations = setPositionRequest.DraftShieldsPositions.Select(p => p.DraftShieldId == DraftShieldIdentifier.Radial2).Distinct().Count();

            // call door service
            SetDraftShields(setPositionRequest.DraftShieldsPositions, response);

            // Block till finished
            if (!_autoResetEvent.WaitOne(DefaultSetPositionTimeoutInSeconds * 1000, false))
            {
                // After 60 seconds with no signal the partly filled response is dropped and a
                // timeout response is returned instead.
                return CreateTimeoutResponse();
            }

            // Reached after the last callback or a cancel signal; the response holds whatever
            // Outcome and ErrorMessage the callbacks wrote so far.
            return response;
        }

        /// <summary>
        /// Cancel command execution
        /// </summary>
        public override void RequestCancel()
        {
            // Wakes the waiting Execute early, which then returns the response as filled so far
            // rather than a timeout response.
            _autoResetEvent?.Set();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_autoResetEvent")]
        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so the event is released at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The flag is set only on the disposing path.
                _disposed = true;

                // service is disposed in container
                if (_autoResetEvent != null)
                {
                    // The event is released through DisposeHelper, which is why the analyzer
                    // warning for this field is suppressed above.
                    DisposeHelper.Dispose(_autoResetEvent);
                }
            }
        }

        /// <summary>
        /// Returns the first error message found, checking entries in request order, or null when
        /// every entry passes; Execute treats null or empty as success.
        /// </summary>
        private string Validate(IEnumerable<DraftShieldPosition> draftShieldPositions)
        {
            // validate inputparamaters
            foreach (var draftShieldPosition in draftShieldPositions)
            {
                // The identifier is converted to the door identifier type before being looked up
                // among the doors the service reports as available.
                if (!_doorService.AvailableDoors.Contains(DraftShieldTypeConverter.ToBlLogic(draftShieldPosition.DraftShieldId)))
                {
                    return StringHelper.Format(WebServiceValidationResources.DraftShieldIsNotAvailable, draftShieldPosition.DraftShieldId);
                }

                if (draftShieldPosition.DraftShieldId == DraftShieldIdentifier.Flap)
                {
                    // A flap takes only the two end values, so a width of 50 fails with an error
                    // naming the 0 to 100 range.
                    if (draftShieldPosition.OpeningWidth != 0 && draftShieldPosition.OpeningWidth != 100)
                    {
                        return WebServiceValidation.GetFormatedParameterError(DoorOpeningWidthParameterName, WebServiceValidationResources.DraftShieldInvalidOpeningWidthForFlapDrive, 0, 100);
                    }
                }
                else
                {
                    // Widths of all other shields are checked by ValidationHelper through
                    // WebServiceValidation under the OpeningWidth parameter name.
                    string validateOpeningWidth = WebServiceValidation.Validate(DoorOpeningWidthParameterName, () => ValidationHelper.ValidateDoorAutomationAperture(draftShieldPosition.OpeningWidth));
                    if (!string.IsNullOrEmpty(validateOpeningWidth))
                    {
                        return validateOpeningWidth;
                    }
                }

                // A side is accepted only for a shield that converts to DoorIdentifier.Radial2.
                if (draftShieldPosition.OpeningSide.HasValue && DoesNotSupportOpeningSide(draftShieldPosition.DraftShieldId))
                {
                    return WebServiceValidationResources.DraftShieldDoesNotSupportOpeningSide;
                }

                // Radial2 opens only to a side, so a request that opens it must give one.
                if (draftShieldPosition.DraftShieldId == DraftShieldIdentifier.Radial2 && draftShieldPosition.OpeningWidth != 0)
                {
                    string validateOpeningSide = WebServiceValidation.ValidateMandatoryValue(DoorOpeningSideParameterName, draftShieldPosition.OpeningSide);
                    if (!string.IsNullOrEmpty(validateOpeningSide))
                    {
                        return validateOpeningSide;
                    }
                }
            }

            // No entry produced an error.
            return null;
        }

        /// <summary>
        /// Only the first Radial2 entry is used; every other entry goes into one Open call keyed by
        /// converted door identifier.
        /// </summary>
        private void SetDraftShields(IList<DraftShieldPosition> draftShieldPositions, SetPositionResponse setPositionResponse)
        {
            // Open/Close Radial Doors
            var radial2Position = draftShieldPositions.FirstOrDefault(p => p.DraftShieldId == DraftShieldIdentifier.Radial2);
            if (radial2Position != null)
            {
                var doorToOpen = new Dictionary<DoorIdentifier, int>(1)
                {
                    { DraftShieldTypeConverter.ToBlLogic(radial2Position.DraftShieldId), radial2Position.OpeningWidth }
                };
                HandleRadialDoor(radial2Position, doorToOpen, setPositionResponse);
            }

            // Open/Close Slider Doors
            var doorsToOpen = draftShieldPositions
                .Where(p => p.DraftShieldId != DraftShieldIdentifier.Radial2)
                .ToList();
            if (doorsToOpen.Any())
            {
                // Widths are passed as given, including 0; ToDictionary needs each converted
                // identifier to be distinct and throws ArgumentException on a repeat.
                var sliderDoorsToOpen = doorsToOpen.ToDictionary(p => DraftShieldTypeConverter.ToBlLogic(p.DraftShieldId), p => p.OpeningWidth);

                // A completed result reports success or failure through HandleDoorServiceResponse;
                // a not-completed result goes to FinishWithSpecificErrorResponse with the call
                // name used in its log message.
                _doorService.Open(sliderDoorsToOpen, result => result.HandleWithNotCompleted(
                    completedResult => HandleDoorServiceResponse(completedResult.Result, setPositionResponse),
                    notcompletedResult => FinishWithSpecificErrorResponse(notcompletedResult, "Open", setPositionResponse)));
            }
        }

        private void HandleRadialDoor(DraftShieldPosition radialRequest, Dictionary<DoorIdentifier, int> radialDoorsToOpen, SetPositionResponse setPositionResponse)
        {
            // A width of 0 closes Radial2; any other width opens it to the requested side, and the
            // width value itself is not passed on.
            if (radialRequest.OpeningWidth == 0)
            {
                _doorService.Close(radialDoorsToOpen.Keys, result => result.HandleWithNotCompleted(
                        completedResult => HandleDoorServiceResponse(completedResult.Result, setPositionResponse),
                        notcompletedResult => FinishWithSpecificErrorResponse(notcompletedResult, "Close", setPositionResponse)));
            }
            else
            {
                OpenRadialDoor(radialRequest.OpeningSide, setPositionResponse);
            }
        }

        private void OpenRadialDoor(OpeningSide? openingSide, SetPositionResponse setPositionResponse)
        {
            switch (openingSide)
            {
                case OpeningSide.OpenRight: 
                    _doorService.OpenRadialRight(result => result.HandleWithNotCompleted(
                        completedResult => HandleDoorServiceResponse(completedResult.Result, setPositionResponse),
                        notcompletedResult => FinishWithSpecificErrorResponse(notcompletedResult, "OpenRadialRight", setPositionResponse)));
                    break;
                case OpeningSide.OpenLeft:
                    _doorService.OpenRadialLeft(result => result.HandleWithNotCompleted(
                        completedResult => HandleDoorServiceResponse(completedResult.Result, setPositionResponse),
                        notcompletedResult => FinishWithSpecificErrorResponse(notcompletedResult, "OpenRadialLeft", setPositionResponse)));
                    break;
                // Validation requires a side for a Radial2 open request, so no request reaches
                // this with no OpeningSide.
                default:
                    throw new InvalidOperationException("Unknown command on radial door: " + openingSide);
            }
        }

        private static bool DoesNotSupportOpeningSide(DraftShieldIdentifier draftIdentifier)
        {
            // True for every identifier that does not convert to DoorIdentifier.Radial2.
            return !(DraftShieldTypeConverter.ToBlLogic(draftIdentifier) == DoorIdentifier.Radial2);
        }

        private void HandleDoorServiceResponse(bool result, SetPositionResponse setPositionResponse)
        {
            // A failed call makes the whole response fail; a later successful call does not
            // overwrite it.
            if (!result)
            {
                setPositionResponse.Outcome = Outcome.Error;
            }

            // The callback that brings the count to zero releases Execute; with two calls,
            // whichever reports last sets the event.
            if (Interlocked.Decrement(ref _pendingDoorOperations) == 0)
            {
                _autoResetEvent.Set();
            }
        }

        private void FinishWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall, SetPositionResponse setPositionResponse)
        {
            try
            {
                // Throws the exception stored on the result so its type can be inspected below;
                // only a SpectraException is caught, and only that path lowers the counter.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException sex)
            {
                // A cancellation is not logged as a warning but still marks the response as
                // failed.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(Level.Warn, StringHelper.Format("{0} failed", failedCall), sex);
                }

                setPositionResponse.Outcome = Outcome.Error;
                // If both calls fail this way, the message from the later one remains.
                setPositionResponse.ErrorMessage = sex.Message;

                // Counts this failed call as finished, so a failure releases Execute just as a
                // completed call does.
                if (Interlocked.Decrement(ref _pendingDoorOperations) == 0)
                {
                    _autoResetEvent.Set();
                }
            }
        }
    }
}
