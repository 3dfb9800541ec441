using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    /// <summary>
    /// Delegate called upon notifications of tag connection state changes.
    /// </summary>
    public delegate void TagConnectionStateChangedNotificationHandler(RfidReaderType rfidReaderType, TagInfo tagInfo);

    /// <summary>
    /// Interface for event sources that provide notifications on tag connection states.
    /// </summary>
    public interface IRfidTagEventSource
    {
        /// <summary>
        /// Subscribes a handler for tag connection state changed notifications.
        /// If the tag connection state changes from empty (no tag inside the field) to available (exactly one tag inside the field), the TagConnectionStateChangedNotificationHandler will be called.
        /// Note that this notification might not be sent again until the RFID radio generated a tag lost event (for instance, when silent periods are active).
        /// Do not block the caller thread in the TagConnectionStateChangedNotificationHandler.
        /// </summary>
        /// <param name="tagConnectionStateChangedNotificationHandler">Tag connection state changed notfication delegate</param>
        void SubscribeForTagConnectionStateChangedNotifications(TagConnectionStateChangedNotificationHandler tagConnectionStateChangedNotificationHandler);

        /// <summary>
        /// Unsubscribes a handler for tag connection state changed notifications.
        /// </summary>
        /// <param name="tagConnectionStateChangedNotificationHandler">Tag connection state changed notfication delegate</param>
        void UnsubscribeForTagConnectionStateChangedNotifications(TagConnectionStateChangedNotificationHandler tagConnectionStateChangedNotificationHandler);
    }
}
