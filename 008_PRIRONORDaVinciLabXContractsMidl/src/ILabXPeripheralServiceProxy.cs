namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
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
    public interface ILabXPeripheralServiceProxy : IProxy  {
                /// <summary>
/// Notification that can be used to print lines on external printers.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void PrintLines(PrintLinesRequest parameters);		
void PrintLines(PrintLinesRequest parameters, Int32? millisecondsTimeout);		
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
void SendCommandToDevice(SendCommandToDeviceRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Control the outer ionizer (MTDV-12875).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetOuterIonizerState(SetOuterIonizerStateRequest parameters);		
void SetOuterIonizerState(SetOuterIonizerStateRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Control the inner ionizer (MTDV-12875).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetInnerIonizerState(SetInnerIonizerStateRequest parameters);		
void SetInnerIonizerState(SetInnerIonizerStateRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Stop LV12 antistatic device.
/// </summary>
void StopLV12();		
void StopLV12(Int32? millisecondsTimeout);		
                /// <summary>
/// Trigger single feed for LV12 antistatic device.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void FeedLV12(FeedLV12Request parameters);		
void FeedLV12(FeedLV12Request parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Discharge weighing pan across the LV12 antistatic device.
/// </summary>
void DischargeLV12();		
void DischargeLV12(Int32? millisecondsTimeout);		
                /// <summary>
/// Signal the I/O driver that this interface is ready to receive and process rfid device information.
/// </summary>
void GetRfidDeviceInfo();		
void GetRfidDeviceInfo(Int32? millisecondsTimeout);		
                /// <summary>
/// Signal the I/O driver that this interface is ready to receive and process peripheral.
/// devices information.
/// </summary>
void GetConnectedPeripherals();		
void GetConnectedPeripherals(Int32? millisecondsTimeout);		
                /// <summary>
/// Start/restart the RFID scanning device
/// </summary>
/// <param name="parameters">Input parameters.</param>
void RfidScanningStart(RfidScanningRequest parameters);		
void RfidScanningStart(RfidScanningRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Stop the RFID scanning device
/// </summary>
/// <param name="parameters">Input parameters.</param>
void RfidScanningStop(RfidScanningRequest parameters);		
void RfidScanningStop(RfidScanningRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Read contents from the RFID tag
/// </summary>
/// <param name="parameters">Input parameters.</param>
RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters);		
RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Write contents to the RFID tag
/// </summary>
/// <param name="parameters">Input parameters.</param>
RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters);		
RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Perform a static discharge
/// </summary>
/// <param name="parameters">Input parameters.</param>
void DetectStaticCharge(DetectStaticChargeRequest parameters);		
void DetectStaticCharge(DetectStaticChargeRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Stop static detection
/// </summary>
void StopStaticDetect();		
void StopStaticDetect(Int32? millisecondsTimeout);		
                /// <summary>
/// Read the ionizer state
/// </summary>
GetIonizerStateReply GetIonizerState();		
GetIonizerStateReply GetIonizerState(Int32? millisecondsTimeout);		
                /// <summary>
/// Set the ionizer configuration (parameters in not supported for do status = true).
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters);		
void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters, Int32? millisecondsTimeout);		
    }
}
