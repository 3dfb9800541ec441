namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using System.Linq;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Proxy interface of the asynchronous LabX peripheral service.
    /// </summary>
    /// <remarks>
    /// Instances of this services are returned by <see cref="ILabXDataService.GetPeripheralService"/>
    /// </remarks>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXPeripheralServiceCallbackProxy : IProxy  {
                /// <summary>
/// Occurs when input bar- or QR code information was scanned.
/// </summary>
void OnBarcodeScanned(BarcodeScannedNotification parameters);				
                /// <summary>
/// Occurs when an external device requests line printing of a set of pre-defined text lines.<para/>
/// </summary>
void OnPrintLinesNotification(PrintLinesNotification parameters);				
                /// <summary>
/// Occurs when a device sends a message e.g. 'Printer out of paper'.<para/>
/// </summary>
void OnDeviceNotification(DeviceNotification parameters);				
                /// <summary>
/// Occurs when a device sends a text dependent message.
/// </summary>
void OnTextDeviceNotification(TextDeviceNotification parameters);				
                /// <summary>
/// Occurs when a PnP device sends information about the connected device.<para/>
/// </summary>
void OnPnPDeviceReceived(PnPDeviceReceivedNotification notification);				
                /// <summary>
/// Occurs when a device sends status information for LV12 antistatic device. 
/// </summary>
void OnStatusUpdateLV12Notification(StatusUpdateLV12Notification notification);				
                /// <summary>
/// Occurs when information is reported about a connected device.<para/>
/// </summary>
void OnGetRfidDeviceInfo(GetRfidDeviceInfoAnswer notification);				
                /// <summary>
/// Occurs when information is reported about the peripheral devices that are connected to the DAVINCi.
/// 
/// Be careful if call this after XXpress.
/// Otherwise that you do not use ILabXConnector.GetPeripheralService("NotificationPeripheralService",ILabXSystemService), because it is only for LabX-driven notification.
/// Please use ILabXDataService.GetPeripheralService(), OnGetConnectedPeripherals to update the peripheral information after peripheral status changed or received peripheral notification. 
/// </summary>
void OnGetConnectedPeripherals(GetConnectedPeripheralsNotification notification);				
                /// <summary>
/// Occurs when information about number of available rfid tags will be send.
/// </summary>
void OnRfidTagInfo(RfidTagInfoNotification notification);				
                /// <summary>
/// Occurs when data from the RFID/NFC tag have been read or the read operation failed.
/// </summary>
void OnRfidTagReadData(RfidTagReadDataNotification notification);				
                /// <summary>
/// Occurs when sending data to the RFID/NFC tag has been done or the write operation failed.
/// </summary>
void OnRfidTagWriteState(RfidTagWriteDataNotification notification);				
                /// <summary>
/// Occurs when static discharge has been started or failed.
/// </summary>
void OnDetectStaticCharge(DetectStaticChargeAnswer answer);				
                /// <summary>
/// Occurs when static detection has been stopped or failed.
/// </summary>
void OnStopStaticDetect(StopStaticDetectAnswer answer);				
                /// <summary>
/// Occurs when a peripheral device (for example the printer) is connected/disconnected.
/// </summary>
void OnPeripheralDeviceConnectionChange(PeripheralDeviceConnectionChangeNotification notification);				
                /// <summary>
/// Occurs when setting the ionizer state has been started or failed.
///  </summary>
void OnSetOuterIonizerState(SetOuterIonizerStateAnswer answer);				
                /// <summary>
/// Occurs when setting the ionizer state has been started or failed.
///  </summary>
void OnSetInnerIonizerState(SetInnerIonizerStateAnswer answer);				
    }
}
