namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using System.Linq;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the asynchronous LabX peripheral service.
    /// </summary>
    /// <remarks>
    /// Instances of this services are returned by <see cref="ILabXDataService.GetPeripheralService"/>
    /// </remarks>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXPeripheralServiceServer : IServer  {
                /// <summary>
/// Notification that can be used to print lines on external printers.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void PrintLines(PrintLinesRequest parameters);				
                /// <summary>
/// Sends a command to a device.
/// 
/// Within this MIDL interface "void SendCommandToDeviceExtended(SendCommandToDeviceExtendedRequest parameters)" 
/// is the only restriction that the command argument must not exceed a 64 byte limit for the command request string. 
/// This restriction is lifted in the newly-created signature:
///     "void SendCommandToDevice(SendCommandToDeviceRequest parameters);" 
/// To distinguish between the two signatures the method name is identical but the parameter is different. Also today the number 
/// 64 character restrictions is independent of the number of arguments sent via SendCommandToDevice.
/// However in this version the 64 character restriction is removed. A new method wrapper SendCommandToDeviceExtended(SendCommandToDeviceExtendedRequest parameters) 
/// is created in MIDL and is internally used to do the communication specific parameter processing and remapping of the existing method, 
/// to ensure backward compatibility.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SendCommandToDevice(SendCommandToDeviceRequest parameters);				
                /// <summary>
/// Control the outer ionizer (MTDV-12875).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetOuterIonizerState(SetOuterIonizerStateRequest parameters);				
                /// <summary>
/// Control the inner ionizer (MTDV-12875).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetInnerIonizerState(SetInnerIonizerStateRequest parameters);				
                /// <summary>
/// Stop LV12 antistatic device.
/// </summary>
void StopLV12();				
                /// <summary>
/// Trigger single feed for LV12 antistatic device.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void FeedLV12(FeedLV12Request parameters);				
                /// <summary>
/// Discharge weighing pan across the LV12 antistatic device.
/// </summary>
void DischargeLV12();				
                /// <summary>
/// Signal the I/O driver that this interface is ready to receive and process rfid device information.
/// </summary>
void GetRfidDeviceInfo();				
                /// <summary>
/// Signal the I/O driver that this interface is ready to receive and process peripheral.
/// devices information.
/// </summary>
void GetConnectedPeripherals();				
                /// <summary>
/// Start/restart the RFID scanning device
/// </summary>
/// <param name="parameters">Input parameters.</param>
void RfidScanningStart(RfidScanningRequest parameters);				
                /// <summary>
/// Stop the RFID scanning device
/// </summary>
/// <param name="parameters">Input parameters.</param>
void RfidScanningStop(RfidScanningRequest parameters);				
                /// <summary>
/// Read contents from the RFID tag
/// </summary>
/// <param name="parameters">Input parameters.</param>
RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters);				
                /// <summary>
/// Write contents to the RFID tag
/// </summary>
/// <param name="parameters">Input parameters.</param>
RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters);				
                /// <summary>
/// Perform a static discharge
/// </summary>
/// <param name="parameters">Input parameters.</param>
void DetectStaticCharge(DetectStaticChargeRequest parameters);				
                /// <summary>
/// Stop static detection
/// </summary>
void StopStaticDetect();				
                /// <summary>
/// Read the ionizer state
/// </summary>
GetIonizerStateReply GetIonizerState();				
                /// <summary>
/// Set the ionizer configuration (parameters in not supported for do status = true).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters);				
    }
}
