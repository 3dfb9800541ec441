/*
 * Registers the caller for the event types given as flags in the request. Validate runs first and
 * returns an error message or null. Only on null are the flags passed unchanged to the event
 * notifier, and the outcome set to Success. Otherwise the notifier is not called and the response
 * carries an Error outcome with the message.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Event;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class RegisterForEventsCommand : SyncCommand<RegisterForEventsRequest, RegisterForEventsResponse>
    {
        private readonly IEventNotifier _eventNotifier;

        public RegisterForEventsCommand(IEventNotifier eventNotifier)
        {
            _eventNotifier = eventNotifier.ThrowIfNull("eventNotifier");
        }

        public override RegisterForEventsResponse Execute(RegisterForEventsRequest request)
        {
            // Outcome is set explicitly on both branches below.
            var response = new RegisterForEventsResponse();

            var requestedEventTypes = request.EventTypes;
            var errorMessage = Validate(requestedEventTypes);
            if (errorMessage != null)
            {
                response.Outcome = WebServiceContracts.Responses.Outcome.Error;
                response.ErrorMessage = errorMessage;
            }
            else
            {
                _eventNotifier.RegisterForEvents(requestedEventTypes);
                response.Outcome = WebServiceContracts.Responses.Outcome.Success;
            }

            return response;
        }

        /// <summary>
        /// Returns null when the flags are acceptable, and otherwise a user-facing message.
        /// </summary>
        private static string Validate(EventTypes requestedEventTypes)
        {
            // Rejects any value that contains the None flag but is not exactly None. None by
            // itself passes, so it can be sent on its own.
            if (EnumHelper.HasFlag(requestedEventTypes, EventTypes.None) && requestedEventTypes != EventTypes.None)
            {
                return WebServiceValidationResources.NoneCannotBeUsedInCombinationWithOtherEventTypes;
            }

            return null;
        }
    }
}
