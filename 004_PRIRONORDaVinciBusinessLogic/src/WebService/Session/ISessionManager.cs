/*
 * Activatable session registry: opens, keeps alive, validates and closes sessions by id, lists
 * current ids, and raises an event when a session times out.
 */
using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    interface ISessionManager : IActivatableService, IDisposable
    {
        string OpenSession();

        bool CloseSession(string sessionId);

        void KeepAlive(string sessionId);

        bool IsSessionValid(string sessionId);

        string[] SessionIds { get; }

        event EventHandler<SessionTimeoutEventArgs> SessionTimedOut;
    }
}
