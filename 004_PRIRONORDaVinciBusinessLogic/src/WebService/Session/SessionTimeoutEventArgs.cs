/*
 * Event arguments that carry a single session identifier to event handlers.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    internal class SessionTimeoutEventArgs : EventArgs
    {
        public SessionTimeoutEventArgs(string sessionId)
        {
            SessionId = sessionId;
        }

        /// <summary>
        /// The private setter fixes the identifier at construction, and the constructor passes null
        /// through unchecked.
        /// </summary>
        public string SessionId { private set; get; }
    }
}
