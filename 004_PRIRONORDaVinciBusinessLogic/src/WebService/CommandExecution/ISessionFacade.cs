/*
 * Session-level facade: opens, keeps alive, validates and closes sessions, and cancels a session's
 * commands, either all of them, the current synchronous one, or one asynchronous command by id.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    interface ISessionFacade
    {
        string OpenSession();

        void KeepAlive(string sessionId);

        void CloseSession(string sessionId);

        void CloseAllSessions();

        bool IsSessionValid(string sessionId);

        void CancelAll(string sessionId);

        IEnumerable<TCommand> GetAsyncCommands<TCommand>() where TCommand : ICommand;

        bool CancelCurrentSync(string sessionId);

        bool CancelAsync(string sessionId, int commandId);
    }
}
