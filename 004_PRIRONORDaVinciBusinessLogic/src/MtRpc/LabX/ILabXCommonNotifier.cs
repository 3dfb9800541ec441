namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Notifier for messages that concern every running LabX operation at once.
    /// </summary>
    public interface ILabXCommonNotifier
    {
        /// <summary>
        /// Sends notification to the client, that all current operations were canceled - e.g. calibration, dosing, lift move, rack move.
        /// </summary>
        void SendCancelAllNotification();
    }
}
