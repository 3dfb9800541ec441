using System.Linq;
using PRIRONOR.DaVinci.LabXContracts.Midl;


namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    /// Callback relay for peripheral events: every public method hands its notification unchanged
    /// to InvokeOperation, which runs the same proxy call for the callback proxies held by the
    /// LabXNotifier base. Delivery, failure handling and proxy lifetime belong to the base, so none
    /// of these methods checks for null or catches errors.
    /// </summary>
    class LabXPeripheralNotifier : LabXNotifier<ILabXPeripheralServiceCallbackProxy>, ILabXPeripheralNotifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LabXPeripheralNotifier()
        {
            
        }

        #region Device Notification Methods

        /// <summary>
        /// Notifies about the reading of a barcode from a barcode scanner
        /// </summary>
        /// <param name="notification"></param>
        public void SendBarcodeScannedNotification(BarcodeScannedNotification notification)
        {
            // The lambda captures the notification, so every client receives the same object
            // instance rather than a copy made here.
            this.InvokeOperation(proxy => proxy.OnBarcodeScanned(notification));
        }

        /// <summary>
        /// Notifies about retrieved label printer lines from the hardware printer
        /// </summary>
        public void SendPrintLinesNotification(PrintLinesNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnPrintLinesNotification(notification));
        }


        /// <summary>
        /// Notifies about result of device socket process operation
        /// </summary>
        public void SendDeviceNotification(DeviceNotification notification)
        {
            // Raw byte results of the device socket go out here; OnTextDeviceNotification carries
            // the same kind of result as text, so a socket result may arrive through either path.
            this.InvokeOperation(proxy => proxy.OnDeviceNotification(notification));
        }

        /// <summary>
        /// Notifies about result of text device socket process operation. E.g. Balance on transfer.
        /// This method is for easer debugging, because debugging of MtSics communication can
        /// be done with strings instead of raw bytes.
        /// </summary>
        public void SendTextDeviceNotification(TextDeviceNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnTextDeviceNotification(notification));
        }


        /// <summary>
        /// Notifies MtRpc clients via callback that a PNP Device has been received.
        /// </summary>
        /// <param name="msg"></param>
        public void SendPnPDeviceReceivedNotification(
            PnPDeviceReceivedNotification msg)
        {
            // The parameter is named msg, unlike the others, but it is forwarded the same way.
            this.InvokeOperation(proxy => proxy.OnPnPDeviceReceived(msg));
        }

        /// <summary>
        /// Notifies about result of status update on LV12.
        /// </summary>
        /// <param name="notification"></param>
        public void SendStatusUpdateLV12Notification(StatusUpdateLV12Notification notification)
        {
            this.InvokeOperation(proxy => proxy.OnStatusUpdateLV12Notification(notification));
        }

        /// <summary>
        /// Notifies about result of the request operation
        /// </summary>
        /// <param name="notification"></param>
        public void SendConnectedPeripheralsNotification(GetConnectedPeripheralsNotification notification)
        {
            // Answers a connected-peripherals request through the callback channel, so the reply
            // reaches clients asynchronously rather than as a return value.
            this.InvokeOperation(proxy => proxy.OnGetConnectedPeripherals(notification));
        }

        /// <summary>
        /// Notifies about the result of the GetRfidDeviceInfo method
        /// </summary>
        /// <param name="notification"></param>
        public void SendRfidDeviceInfoNotification(GetRfidDeviceInfoAnswer notification)
        {
            this.InvokeOperation(proxy => proxy.OnGetRfidDeviceInfo(notification));
        }

        /// <summary>
        /// RFID tag reads, writes and data each have their own callback, so clients must subscribe
        /// to all three to follow a full tag exchange.
        /// </summary>
        public void SendRfidTagInfoNotification(RfidTagInfoNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnRfidTagInfo(notification));
        }

        public void SendRfidTagWriteDataNotification(RfidTagWriteDataNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnRfidTagWriteState(notification));
        }

        public void SendRfidTagReadDataNotification(RfidTagReadDataNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnRfidTagReadData(notification));
        }

        /// <summary>
        /// Start and stop of static charge detection are reported as separate answers; clients pair
        /// them themselves.
        /// </summary>
        public void SendDetectStaticChargeNotification(DetectStaticChargeAnswer notification)
        {
            this.InvokeOperation(proxy => proxy.OnDetectStaticCharge(notification));
        }

        public void SendStopStaticDetectNotification(StopStaticDetectAnswer notification)
        {
            this.InvokeOperation(proxy => proxy.OnStopStaticDetect(notification));
        }

        public void SendPeripheralDeviceConnectionChange(PeripheralDeviceConnectionChangeNotification notification)
        {
            this.InvokeOperation(proxy => proxy.OnPeripheralDeviceConnectionChange(notification));
        }

        #endregion

        #region Ionizer Methods

        /// <summary>
        /// The inner and outer ionizers report state through separate callbacks and are not
        /// combined here.
        /// </summary>
        public void SendSetInnerIonizerStateAnswer(SetInnerIonizerStateAnswer notification)
        {
            this.InvokeOperation(proxy => proxy.OnSetInnerIonizerState(notification));
        }

        public void SendSetOuterIonizerStateAnswer(SetOuterIonizerStateAnswer notification)
        {
            this.InvokeOperation(proxy => proxy.OnSetOuterIonizerState(notification));
        }

        #endregion
    }
}
