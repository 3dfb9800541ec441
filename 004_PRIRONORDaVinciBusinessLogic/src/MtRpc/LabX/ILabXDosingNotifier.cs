using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Dosing messages pushed to the LabX client. The started message takes the StartDosingAnswer
    /// contract rather than a notification type. Completion, head moves, rack moves and head user
    /// data each have their own contract.
    /// </summary>
    public interface ILabXDosingNotifier
    {
        /// <summary>
        /// Sends the dosing started notification.
        /// </summary>
        /// <param name="answer">The used dosing data.</param>
        void SendOnDosingStarted(StartDosingAnswer answer);

        /// <summary>
        /// Sends the dosing completed notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnDosingCompleted(DosingCompletedNotification notification);

        /// <summary>
        /// Sends the MoveDosingHeadCompleted Notification
        /// </summary>
        /// <param name="notification"></param>
        void SendOnMoveDosingHeadCompleted(MoveDosingHeadCompletedNotification notification);

        /// <summary>
        /// Sends the MoveRackCompleted Notification
        /// </summary>
        /// <param name="notification"></param>
        void SendOnMoveRackCompletedNotification(MoveRackCompletedNotification notification);

        /// <summary>
        /// Sends notification information about dosing head user data changed by dosing only
        /// </summary>
        /// <param name="notification"></param>
        void SendOnDosingHeadUserDataChangedNotification(DosingHeadUserDataChangedNotification notification);
    }
}
