/*
 * Disposable per-session notifier; RegisterForEvents chooses which event types it reports.
 */
using System;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Event
{
    interface IEventNotifier : IDisposable
    {
        void RegisterForEvents(EventTypes requestedEventTypes);
    }
}
