using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Enumerator for command executer. Each session has its own command executer.
    /// </summary>
    interface ICommandExecuterManager
    {
        /// <summary>
        /// One executer per session id, paired with that session's notification producer.
        /// </summary>
        void CreateCommandExecuter(string sessionId, INotificationProducer notificationProducer);

        ICommandExecuter GetCommandExecuter(string sessionId);

        void RemoveCommandExecuter(string sessionId);
    }
}
