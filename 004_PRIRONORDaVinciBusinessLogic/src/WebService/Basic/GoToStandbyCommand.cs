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
        private readonly IStandbyService _standbyService;

        public GoToStandbyCommand(IStandbyService standbyService)
        {
            _standbyService = standbyService;
        }

        public override GoToStandbyResponse Execute(GoToStandbyRequest request)
        {
            var toStandbyChanged = false;

            // A request while already in standby is rejected up front, so the trigger is never
            // sent twice.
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
                // The callback may arrive on another thread; the event hands its result back to
                // this waiting request.
                _standbyService.TriggerStandbyWithFeedback(true, toStandbyCallbackResponse =>
                {
                    toStandbyChanged = toStandbyCallbackResponse;
                    waitHandle.Set();
                });

                // WaitOne without a timeout blocks until the callback fires and returns true, so
                // the timeout response below is never produced.
                var signalled = waitHandle.WaitOne();

                if (!signalled)
                {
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
