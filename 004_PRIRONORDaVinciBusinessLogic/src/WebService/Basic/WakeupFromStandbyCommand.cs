namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    using System.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Basic;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;

    /// <summary>
    /// Command to execute WakeupFromStandby web service call.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class WakeupFromStandbyCommand
        : SyncCommand<WakeupFromStandbyRequest, WakeupFromStandbyResponse>
    {
        /// <summary>
        /// Standby service to use.
        /// </summary>
        private readonly IStandbyService _standbyService;

        /// <summary>
        /// Upper bound, 10 000 ms = 10 s, on how long the request thread waits for the standby
        /// service's feedback.
        /// </summary>
        private const int TimeoutInMilliseconds = 10000;

        /// <summary>
        /// Initializes a new instance of the WakeupFromStandbyCommand
        /// </summary>
        /// <param name="standbyService">Standby service to use.</param>        
        public WakeupFromStandbyCommand(IStandbyService standbyService)
        {
            _standbyService = standbyService;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="request">The validated request.</param>
        /// <returns>The command response.</returns>  
        public override WakeupFromStandbyResponse Execute(WakeupFromStandbyRequest request)
        {
            var isAwakenFromStandby = false;

            // Waking is refused up front when the device is not in standby, so the standby service
            // is never asked to leave a state it is not in.
            if (!_standbyService.IsStandbyActive)
            {
                var response = new WakeupFromStandbyResponse()
                {
                    IsStandbyActive = false,
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.WakeupFromStandbyInactiveStandby
                };

                return response;
            }

            // The event is disposed when this block ends; a callback that comes only after the
            // timeout finds it disposed, and its Set throws on the service's worker, which logs it.
            using (var waitHandle = new AutoResetEvent(false))
            {
                // The false argument asks the service to leave standby. The callback may run on
                // another thread, and it reports back through the captured flag and the wait
                // handle.
                _standbyService.TriggerStandbyWithFeedback(false, isAwakenFromStandbyResponse =>
                {
                    isAwakenFromStandby = isAwakenFromStandbyResponse;
                    waitHandle.Set();
                });

                // If the service does not call back within the timeout, for example because it
                // stopped and dropped the request, the Timeout branch below answers.
                bool successful = waitHandle.WaitOne(TimeoutInMilliseconds, false);
                if (!successful)
                {
                    var response = new WakeupFromStandbyResponse()
                    {
                        IsStandbyActive = true,
                        Outcome = Outcome.Timeout,
                        ErrorMessage = WebServiceValidationResources.WakeupFromStandbyTimeout
                    };

                    return response;
                }
            }

            WakeupFromStandbyResponse result;
            // A false result from the service gives an Error outcome. In both branches the standby
            // state is read again after the call, so the response reflects the state after the
            // attempt.
            if (!isAwakenFromStandby)
            {
                result = new WakeupFromStandbyResponse()
                {
                    IsStandbyActive = _standbyService.IsStandbyActive,
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.WakeupFromStandbyFailed
                };
            }
            else
            {
                result = new WakeupFromStandbyResponse()
                {
                    IsStandbyActive = _standbyService.IsStandbyActive,
                    Outcome = Outcome.Success,
                };
            }

            return result;
        }
    }
}
