/*
 * Holds a web service session's id and its inactivity timeout, both fixed at construction, plus an
 * inactivity count in minutes that outside code may change.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    internal class DaVinciServiceSession : IDaVinciServiceSession
    {
        public string SessionId
        {
            get;
            private set;
        }

        public int InactivityTimeoutInMinutes
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at zero and is the only property writable after construction.
        /// </summary>
        public int InactivityInMinutes
        {
            get;
            set;
        }

        public DaVinciServiceSession(string sessionId, int inactivityTimeoutInMinutes)
        {
            SessionId = sessionId;
            InactivityTimeoutInMinutes = inactivityTimeoutInMinutes;
        }
    }
}
