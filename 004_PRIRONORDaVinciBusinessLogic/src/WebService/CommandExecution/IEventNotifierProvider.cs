/*
 * Looks up the event notifier belonging to a web service session id.
 */
using PRIRONOR.DaVinci.BusinessLogic.WebService.Event;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    interface IEventNotifierProvider
    {
        IEventNotifier GetEventNotifier(string sessionId);
    }
}
