using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Peripheral events pushed to LabX: barcode scanners, print lines, generic and text devices,
    /// plug-and-play devices, labelling status, connected peripherals, RFID, static charge
    /// detection and ionizers. Several methods take an Answer contract rather than a Notification
    /// contract: RFID device info, static detection start and stop, and both ionizer states. Their
    /// payload is that answer's layout. RFID is split into device info, tag recognition, tag write
    /// and tag read, each with its own contract type. A change to one tag message therefore leaves
    /// the others untouched. Plug-and-play arrival and HID plug or unplug are separate messages.
    /// </summary>
    public interface ILabXPeripheralNotifier
    {
        /// <summary>
        /// Barcode scanned notification
        /// </summary>
        /// <param name="notification">Notification message</param>
        void SendBarcodeScannedNotification(BarcodeScannedNotification notification);

        /// <summary>
        /// PrintLines Notification
        /// </summary>
        /// <param name="notification">Notification message</param>
        void SendPrintLinesNotification(PrintLinesNotification notification);

        /// <summary>
        /// Device Notification
        /// </summary>
        /// <param name="notification">Notification message</param>
        void SendDeviceNotification(DeviceNotification notification);

        /// <summary>
        /// TextDevice Notification
        /// </summary>
        /// <param name="notification">Notification message</param>
        void SendTextDeviceNotification(TextDeviceNotification notification);

        /// <summary>
        /// PnPDeviceReceivedNotification Notification
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pn")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pn")]
        void SendPnPDeviceReceivedNotification(PnPDeviceReceivedNotification msg);

        /// <summary>
        /// LabellingDevice Notification.
        /// </summary>
        /// <param name="notification">notification message.</param>
        void SendStatusUpdateLV12Notification(StatusUpdateLV12Notification notification);

        /// <summary>
        /// NumberOfUpdatePeripheralDevices Notification.
        /// </summary>
        /// <param name="notification">notification message.</param>
        void SendConnectedPeripheralsNotification(GetConnectedPeripheralsNotification notification);

        /// <summary>
        /// Notification giving device infomation of Rfid device.
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendRfidDeviceInfoNotification(GetRfidDeviceInfoAnswer notification);

        /// <summary>
        /// Notification giving information about rfid tag which has been recognized.
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendRfidTagInfoNotification(RfidTagInfoNotification notification);

        /// <summary>
        /// Notification giving information about writing sample data on the rfid tag
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendRfidTagWriteDataNotification(RfidTagWriteDataNotification notification);

        /// <summary>
        /// Notification giving information about reading sample data from the rfid tag
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendRfidTagReadDataNotification(RfidTagReadDataNotification notification);

        /// <summary>
        /// Notification giving information about detect static charge of the system
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendDetectStaticChargeNotification(DetectStaticChargeAnswer notification);

        /// <summary>
        /// Notification giving information about stop static charge of the system
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendStopStaticDetectNotification(StopStaticDetectAnswer notification);

        /// <summary>
        /// Notification giving information about new plugged device (HID) or unplugged device
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendPeripheralDeviceConnectionChange(PeripheralDeviceConnectionChangeNotification notification);
        
        /// <summary>
        /// Notification answer for set inner inoizer state request.
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendSetInnerIonizerStateAnswer(SetInnerIonizerStateAnswer notification);

        /// <summary>
        /// Notification answer for set outer inoizer state.
        /// </summary>
        /// <param name="notification">notification message</param>
        void SendSetOuterIonizerStateAnswer(SetOuterIonizerStateAnswer notification);
    }
}
