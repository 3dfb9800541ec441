/*
 * Puts the device into standby on request and waits synchronously for the standby service to
 * confirm. If standby is already active, it returns an error without triggering anything.
 * Otherwise it triggers standby with a callback that records the reported result and signals an
 * AutoResetEvent, and then blocks the request thread on that event. The outcome is Timeout when no
 * callback arrives in time. It is Success only when the callback reported true and the service
 * still says standby is active afterwards. In every other case it is Error.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class GoToStandbyCommand : SyncCommand<GoToStandbyRequest, GoToStandbyResponse>
    {
        /// <summary>
        /// Upper bound, 10 000 ms = 10 s, on how long the request thread waits for the standby
        /// service's feedback.
        /// </summary>
        private const int TimeoutInMilliseconds = 10000;

        private readonly IStandbyService _standbyService;

        public GoToStandbyCommand(IStandbyService standbyService)
        {
            _standbyService = standbyService;
        }

        public override GoToStandbyResponse Execute(GoToStandbyRequest request)
        {
            // Written by the callback and read after the wait. The wait on the event orders the
            // write before the read.
            var toStandbyChanged = false;

            var currentStandbyStatus = _standbyService.IsStandbyActive;
            if (currentStandbyStatus)
            {
                // already in standby.
                return new GoToStandbyResponse
                {
                    IsStandbyActive = _standbyService.IsStandbyActive,
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.GoToStandbyAlreadyInStandby
                };
            }

            using (var waitHandle = new AutoResetEvent(false))
            {
                // The first argument requests entering standby. The callback may run on another
                // thread, which is why the request thread blocks on the event below.
                _standbyService.TriggerStandbyWithFeedback(true, toStandbyCallbackResponse =>
                {
                    toStandbyChanged = toStandbyCallbackResponse;
                    waitHandle.Set();
                });

                // Without the callback within the timeout, for example when the service stopped
                // and dropped the request, the timeout response below is produced.
                var signalled = waitHandle.WaitOne(TimeoutInMilliseconds, false);

                if (!signalled)
                {
                    // On timeout IsStandbyActive is reported as false without asking the service
                    // again.
                    return new GoToStandbyResponse
                    {
                        IsStandbyActive = false,
                        Outcome = Outcome.Timeout,
                        ErrorMessage = WebServiceValidationResources.GoToStandbyTimeout
                    };
                }
            }

            // check.
            var isInStandby = _standbyService.IsStandbyActive && toStandbyChanged;

            // IsStandbyActive is read again while building each response, so it reflects the state
            // at that moment.
            return !isInStandby
                ? new GoToStandbyResponse
                {
                    Outcome = Outcome.Error,
                    IsStandbyActive = _standbyService.IsStandbyActive,
                    ErrorMessage = WebServiceValidationResources.GoToStandbyFailed
                }
                : new GoToStandbyResponse { Outcome = Outcome.Success, IsStandbyActive = _standbyService.IsStandbyActive };
        }
    }
}
