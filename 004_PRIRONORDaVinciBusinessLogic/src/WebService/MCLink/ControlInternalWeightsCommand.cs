/*
 * Handles a web-service request to load or unload a device's internal weights after checking the
 * caller's session. Load sets the position and returns at once. Unload sets the position, starts a
 * 200 ms polling timer and blocks on an event. The timer callback reads the position on the
 * business worker; once it reads NoWeightPlaced, it stops the timer and signals the event.
 * RequestCancel also stops the timer and signals, releasing the blocked Execute, which then
 * returns Success.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class ControlInternalWeightsCommand : SyncCommand<ControlInternalWeightsRequest, ControlInternalWeightsResponse>, IDisposable
    {
        /// <summary>
        /// Change(0, 200) runs the first check immediately, then every 200 ms until stopped.
        /// </summary>
        private const int WaitPeriodInMiliseconds = 200;

        private readonly IRemoteWeighingService _weighingService;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Not readonly because ReleaseTimer sets it to null after disposing it.
        /// </summary>
        private ITimer _internalWeightPositionSetToNoWeightPoolingTimer;
        
        /// <summary>
        /// Starts unsignaled, so an Unload blocks until the poll callback or RequestCancel calls
        /// Set.
        /// </summary>
        private readonly AutoResetEvent _waitNoTotalWeightPlaced = new AutoResetEvent(false);
        private readonly IAuthenticationManager _authenticationManager;
        private bool _disposed;

        public ControlInternalWeightsCommand(IRemoteWeighingService weighingService, IWorker businessWorker, ITimerFactory timerFactory
            ,IAuthenticationManager authenticationManager)
        {
            _weighingService = weighingService;
            _businessWorker = businessWorker;
            _authenticationManager = authenticationManager;
            // Created with -1 for due time and period, the same values later passed to Change to
            // stop it, so polling begins only when an Unload calls Change.
            _internalWeightPositionSetToNoWeightPoolingTimer = timerFactory.CreateTimer(IsInternalWeightPositionSetToNoWeight, null, -1, -1);
        }

        public override ControlInternalWeightsResponse Execute(ControlInternalWeightsRequest controlInternalWeightsRequest)
        {
            // An invalid session gets an Error response before any call reaches the weighing
            // service.
            if (!_authenticationManager.IsAuthenticationValid(controlInternalWeightsRequest.SessionId))
            {
                return new ControlInternalWeightsResponse {Outcome = WebServiceContracts.Responses.Outcome.Error, ErrorMessage = WebServiceValidationResources.McLinkPermissionNotProvided};
            }

            switch (controlInternalWeightsRequest.InternalWeightsAction)
            {

                case InternalWeightsAction.Load:
                    _weighingService.SetInternalWeightPosition(InternalWeightPosition.Load);
                    break;
                case InternalWeightsAction.Unload:
                    _weighingService.SetInternalWeightPosition(InternalWeightPosition.NoWeightPlaced);
                    _internalWeightPositionSetToNoWeightPoolingTimer.Change(0, WaitPeriodInMiliseconds);
                    // Blocks the request thread with no timeout.
                    _waitNoTotalWeightPlaced.WaitOne();
                    break;
                default:
                    // Any other enum value throws rather than returning a response.
                    throw new InvalidOperationException("Unknown InternalWeightsAction: " + controlInternalWeightsRequest.InternalWeightsAction);
            }
            // Cancelled unloads also return here, so Success does not by itself show the position
            // was read back.
            return new ControlInternalWeightsResponse { Outcome = WebServiceContracts.Responses.Outcome.Success }; 
        }

        private void IsInternalWeightPositionSetToNoWeight(object state)
        {
            // The position read and the stop run as a task on the business worker, not directly on
            // the timer callback.
            _businessWorker.DoTask(() =>
                                       {
                                           bool isInternalWeightPositionSetToNoWeight = _weighingService.GetInternalWeightPosition() == InternalWeightPosition.NoWeightPlaced;
                                           if (isInternalWeightPositionSetToNoWeight)
                                           {
                                               // Stops the timer before signaling, so it schedules
                                               // no more checks once the waiter is released.
                                               _internalWeightPositionSetToNoWeightPoolingTimer.Change(-1, -1);
                                               _waitNoTotalWeightPlaced.Set();
                                           }
                                       });  
        }

        public override void RequestCancel()
        {
            // A local copy keeps the null check and the call on the same reference, even if
            // ReleaseTimer clears the field meanwhile.
            ITimer timer = _internalWeightPositionSetToNoWeightPoolingTimer;
            if (timer != null)
            {
                timer.Change(-1, -1);
            }
            _waitNoTotalWeightPlaced.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitNoTotalWeightPlaced")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ReleaseTimer();
                    DisposeHelper.Dispose(_waitNoTotalWeightPlaced);
                }
            }
            // Set on every call; a second Dispose skips the release step.
            _disposed = true;
        }

        private void ReleaseTimer()
        {
            // The null check makes a repeated release do nothing.
            if (_internalWeightPositionSetToNoWeightPoolingTimer != null)
            {
                _internalWeightPositionSetToNoWeightPoolingTimer.Dispose();
                _internalWeightPositionSetToNoWeightPoolingTimer = null;
            }
        }
    }
}
