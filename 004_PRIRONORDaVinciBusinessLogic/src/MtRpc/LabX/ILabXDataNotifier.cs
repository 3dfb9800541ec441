using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// This interface is used to enable other subsystems send notifications to the LabX over the MtRpc adapter
    /// </summary>
    public interface ILabXDataNotifier
    {
        /// <summary>
        /// Sends a GetAdjustmentHistory notification
        /// </summary>
        /// <param name="notification"></param>
        void SendOnGetAdjustmentHistoryNotification(GetAdjustmentHistoryAnswer notification);

        /// <summary>
        /// Sends the proposed status light changed notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnProposedStatusLightChanged(ProposedStatusLightChangedNotification notification);

        /// <summary>
        /// Sends the system state changed notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnSystemStateChangedNotification(SystemStateChangedNotification notification);

        /// <summary>
        /// Sends the adjustment trigger notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnAdjustmentTriggerNotification(AdjustmentTriggerNotification notification);

        /// <summary>
        /// Sends the inclinometer state changed notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnInclinometerStateChanged(OnInclinometerStateChangedNotification notification);

        /// <summary>
        /// Sends the drafthield operation finished notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer notification);

        /// <summary>
        /// Sends the user settings changed notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendOnUserSettingsChanged(OnUserSettingsChangedNotification notification);

        /// <summary>
        /// Sends the draft shield state changed notification
        /// </summary>
        /// <param name="notification"></param>
        void SendOnDraftShieldStateChanged(DraftShieldStateChangedNotification notification);
    }
}
