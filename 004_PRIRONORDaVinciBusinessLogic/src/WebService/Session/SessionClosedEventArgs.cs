/*
 * Event data that carries only the id of the session that was closed.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    public class SessionClosedEventArgs : EventArgs
    {
        public SessionClosedEventArgs(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { private set; get; }
    }
}
