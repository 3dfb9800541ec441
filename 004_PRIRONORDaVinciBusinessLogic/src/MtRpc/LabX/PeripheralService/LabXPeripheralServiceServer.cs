/*
 * Exposes peripheral operations to a LabX client over RPC. Each request is routed to one of six
 * helper services built in the constructor: devices, printer, feeder, RFID, antistatic and
 * pass-through. Every handler is marked to run on the business worker, and most wrap their work in
 * InvokeWithLog or InvokeWithLogAndInstrumentArgumentExceptionHandling, together with an operation
 * name and an optional, lazily built parameter text. Some requests return a reply object, while
 * GetConnectedPeripherals and GetRfidDeviceInfo answer through notifications sent by the shared
 * peripheral notifier. CancelAll forwards cancellation to the feeder and antistatic services, and
 * Dispose releases all six helpers once and nulls their fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.InternalIonizer;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Base;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    /// Class representing the RPC service responsible for managing the LabX peripheral device service.
    /// </summary>
    /// <remarks>The handlers are executed in active mode on the the business thread, see <see cref="LabXServiceServer"/> for more details.</remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LabXPeripheralServiceServer : BaseLabXServiceServer, ILabXPeripheralServiceServer, ILabXCancelProvider
    {
        #region Fields

        /// <summary>
        /// Storage of reference to business worker (used pass calls to main thread)
        /// </summary>
        private readonly IWorker _businessWorker;

        /// <summary>
        /// Storage of reference to <see cref="ILabXPeripheralNotifier"/> used by this class for generating events.
        /// </summary>
        private readonly ILabXPeripheralNotifier _labXPeripheralNotifier;

        /// <summary>
        /// Storage of reference to <see cref="IPeripheralManager"/> used by this class.
        /// </summary>
        private readonly IPeripheralManager _peripheralManager;

        /// <summary>
        /// Storage of reference to <see cref="LabXPeripheralDevicesService"/> object.
        /// </summary>
        private LabXPeripheralDevicesService _devicesServer;

        /// <summary>
        /// Storage of reference to <see cref="LabXPrinterService"/> object.
        /// </summary>
        private LabXPrinterService _printerService;

        /// <summary>
        /// Storage of reference to <see cref="LabXFeederService"/> object.
        /// </summary>
        private LabXFeederService _feederService;

        /// <summary>
        /// Storage of reference to <see cref="LabXRfidService"/> object.
        /// </summary>
        private LabXRfidService _rfidService;

        /// <summary>
        /// Storage of reference to <see cref="LabXAntistaticService"/> object.
        /// </summary>
        private LabXAntistaticService _antistaticService;

        /// <summary>
        /// Storage of reference to <see cref="LabXPassThroughService"/> object.
        /// </summary>
        private LabXPassThroughService _passThroughService;

        /// <summary>
        /// Indicates whether the object was disposed already.
        /// </summary>
        private volatile bool _disposed;

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXPeripheralServiceServer"/> class.
        /// </summary>
        public LabXPeripheralServiceServer(IInstanceProvider instanceProvider, ILabXGuiStateProvider guiStateProvider)
            : base()
        {
            // The "BusinessWorker" key is the same name used in every RpcRequestHandler attribute
            // below. The worker is handed to the printer, feeder, antistatic and pass-through
            // services, and is also used here to queue work with DoTask.
            _businessWorker = instanceProvider.GetInstance<IWorker>("BusinessWorker");
            _labXPeripheralNotifier = instanceProvider.GetInstance<ILabXPeripheralNotifier>();
            _peripheralManager = instanceProvider.GetInstance<IPeripheralManager>();

            // These are resolved only to build the helper services and are not kept in fields. The
            // two RFID readers are looked up by name, so the RFID service gets the dosing reader
            // and the SmartScan reader as separate arguments.
            var peripheralManagementService = instanceProvider.GetInstance<IPeripheralManagementService>();
            var dosingRfidReader = instanceProvider.GetInstance<IRfidReaderDevice>("DosingRfidReader");
            var smartScanRfidReader = instanceProvider.GetInstance<IRfidReaderDevice>("SmartScanRfidReader");

            // Each helper is built and then activated in turn. The same notifier instance is
            // passed to all six, so their events go out through one channel.
            _devicesServer = new LabXPeripheralDevicesService(_peripheralManager, peripheralManagementService, instanceProvider.GetInstance<IPluggedDeviceEventsCache>(), _labXPeripheralNotifier, guiStateProvider);
            _devicesServer.Activate();

            // The printer service is the only helper created here without an Activate call.
            _printerService = new LabXPrinterService(instanceProvider.GetInstance<IPrintService>(), _labXPeripheralNotifier, _businessWorker);

            _feederService = new LabXFeederService(_peripheralManager, _labXPeripheralNotifier, _businessWorker);
            _feederService.Activate();

            _rfidService = new LabXRfidService(_peripheralManager, instanceProvider.GetInstance<IRfidReaderService>(), dosingRfidReader, smartScanRfidReader, _labXPeripheralNotifier);
            _rfidService.Activate();

            // The antistatic service combines the antistatic and static detection resource
            // managers with the door, the timer factory, the internal ionizer, the business worker
            // and the load cell.
            _antistaticService = new LabXAntistaticService(
                instanceProvider.GetInstance<IResourceManager<IAntistaticService>>(),
                instanceProvider.GetInstance<IResourceManager<IStaticDetectionService>>(),
                instanceProvider.GetInstance<IDoorService>(),
                instanceProvider.GetInstance<ITimerFactory>(),
                _labXPeripheralNotifier,
                instanceProvider.GetInstance<IInternalIonizerRpcDevice>(),
                _businessWorker,
                instanceProvider.GetInstance<ILoadcell>());
            _antistaticService.Activate();

            _passThroughService = new LabXPassThroughService(_peripheralManager, _businessWorker, _labXPeripheralNotifier);
            _passThroughService.Activate();
        }

        #endregion

        #region ILabXPeripheralServiceServer Members

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [RpcRequestHandler("BusinessWorker")]
        public void GetConnectedPeripherals()
        {
            // The work is queued on the business worker, so the method returns before the list is
            // built. The result reaches the client only as a GetConnectedPeripheralsNotification.
            _businessWorker.DoTask(delegate
            {
                try
                {
                    var peripherals = new List<PeripheralDevice>();
                    // Only peripherals whose IsAttached is true are reported. Each one is mapped
                    // to its name and a LabX device type, which the converter derives from both
                    // the peripheral type and the device object.
                    var connectedPeripherals = _peripheralManager.Peripherals.Where(ph => ph.IsAttached);
                    foreach (var dev in connectedPeripherals)
                    {
                        var lxDev = new PeripheralDevice
                        {
                            Name = dev.Name,
                            DeviceType = LabXPeripheralValueConverter.ToPeripheralDeviceType(dev.PeripheralType, dev)
                        };
                        peripherals.Add(lxDev);
                    }

                    var response = new GetConnectedPeripheralsNotification
                    {
                        ConnectedPeripherals = peripherals.ToArray()
                    };
                    _labXPeripheralNotifier.SendConnectedPeripheralsNotification(response);
                }
                catch (Exception ex)
                {
                    // Any exception while building or sending the list is logged, and then an
                    // empty peripheral array is sent. This way the client still receives a
                    // notification after a failure, unless that second send throws as well.
                    Log.Error("'GetConnectedPeripherals' failed.", ex);
                    var response = new GetConnectedPeripheralsNotification {ConnectedPeripherals = new PeripheralDevice[0]};
                    _labXPeripheralNotifier.SendConnectedPeripheralsNotification(response);
                }
            });
        }

        #endregion

        #region RPC: PrinterService

        [RpcRequestHandler("BusinessWorker")]
        public void PrintLines(PrintLinesRequest parameters)
        {
            // The third argument builds the log text only when it is invoked. For example,
            // DeviceType X with lines "A" and "B" reads DeviceType=[X] Lines=[A | B], and a null
            // request is written as null.
            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("PrintLines",
                () => _printerService.PrintLines(parameters.Lines, parameters.DeviceType),
                () => "'PrintLines' parameters: " + (parameters == null ? "null" :
                    "DeviceType=[" + parameters.DeviceType + "] " +
                    "Lines=[" + string.Join(" | ", parameters.Lines) + "]"));
        }

        #endregion

        #region RPC: Feeder service

        [RpcRequestHandler("BusinessWorker")]
        public void StopLV12()
        {
            // Passes null in place of a parameter text builder, since the request carries no
            // arguments.
            InvokeWithLog("StopLV12", null, ()=>
            {
                _feederService.Stop();
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void FeedLV12(FeedLV12Request parameters)
        {
            // The null check runs before the wrapper. A null request is therefore logged and
            // rejected with InstrumentArgumentException without ever entering InvokeWithLog.
            if (parameters == null)
            {
                Log.Error("Parameters for FeedLV12 cannot be null.");
                throw new InstrumentArgumentException();
            }

            this.InvokeWithLog("FeedLV12",null,() =>
            {
                // The LabX level is converted to a feed rate level before it reaches the feeder
                // service.
                var feedRate = LabXPeripheralValueConverter.ToFeedRateLevel(parameters.Level);
                _feederService.Feed(feedRate);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void DischargeLV12()
        {
            InvokeWithLog("DischargeLV12", null, () =>
            {
              // Discharge, like Stop, takes no arguments and goes straight to the feeder service.
              _feederService.Discharge();
            });
        }
        #endregion

        #region RPC: Rfid service

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [RpcRequestHandler("BusinessWorker")]
        public void GetRfidDeviceInfo()
        {
            InvokeWithLog("GetRfidDeviceInfo", null, () =>
            {
                // The RFID query is queued with DoTask inside the logging wrapper, so the wrapper
                // covers only the queueing. The device list is read later on the worker, and its
                // errors are caught by the inner try block.
                _businessWorker.DoTask(() =>
                {
                    try
                    {
                        var rfidDeviceInfos = _rfidService.GetRfidDevices();

                        var response = new GetRfidDeviceInfoAnswer
                        {
                            DeviceInfo = rfidDeviceInfos.ToArray()
                        };

                        // The answer goes out as a notification rather than a return value,
                        // because the method itself is void.
                        _labXPeripheralNotifier.SendRfidDeviceInfoNotification(response);
                    }
                    catch (Exception ex)
                    {
                        // On failure an empty device info array is sent, so the client still gets
                        // an answer.
                        Log.Error("'GetRfidDeviceInfo' failed.", ex);
                        _labXPeripheralNotifier.SendRfidDeviceInfoNotification(new GetRfidDeviceInfoAnswer(){DeviceInfo = new RfidDeviceInfo[0]});
                    }
                });
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void RfidScanningStart(RfidScanningRequest parameters)
        {
            // When the request marks its driver list as nil, the drivers the RFID service lists
            // for the device number are scanned. Otherwise the given port numbers are copied into
            // a new list; for example, ports 1 and 3 give a list holding 1 and 3.
            var driverList = parameters.IsDriverListNil
                ? new List<int>(_rfidService.GetRfidDriverList(parameters.DeviceNumber))
                : new List<int>(parameters.PortNumber);

            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("StartRfidScanning",()=>
            {
                _rfidService.StartScanning(parameters.DeviceNumber, driverList);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void RfidScanningStop(RfidScanningRequest parameters)
        {
            // Chooses drivers the same way as RfidScanningStart, so stopping with a nil list
            // targets the drivers the service reports for the device.
            var driverList = parameters.IsDriverListNil
                ? new List<int>(_rfidService.GetRfidDriverList(parameters.DeviceNumber))
                : new List<int>(parameters.PortNumber);

            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("StopSmartskanRfidScanning", () =>
            {
                _rfidService.StopScanning(parameters.DeviceNumber, driverList);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters)
        {
            // requestId starts at 0 and is set from the RFID service inside the lambda. If the
            // wrapper returns normally without the call having assigned it, the reply carries 0.
            var requestId = 0;
            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("RfidTagReadData", ()=>
            {
                requestId =_rfidService.TagReadData(parameters.DeviceNumber, parameters.Driver, parameters.Uid, parameters.Address, parameters.Size);
            });
            return new RfidTagReadDataReply { RequestId = requestId };
        }

        [RpcRequestHandler("BusinessWorker")]
        public RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters)
        {
            var requestId = 0;
            // Follows the same pattern as RfidTagReadData: the id from WriteTagData is captured by
            // the lambda and returned, with 0 left in place when no assignment happens.
            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("RfidTagWriteData", () =>
            {
                requestId = _rfidService.WriteTagData(parameters.DeviceNumber, parameters.Driver, parameters.Uid, parameters.Address, parameters.TagData);
            });
            return new RfidTagWriteDataResponse { RequestId = requestId };
        }

        #endregion

        #region RPC: Antistatic service

        [RpcRequestHandler("BusinessWorker")]
        public void DetectStaticCharge(DetectStaticChargeRequest parameters)
        {
            // The parameter text uses null-conditional access, so the log line can be built even
            // for a null request or threshold, falling back to the word null.
            InvokeWithLog("DetectStaticCharge", ()=>
                //Included to fix potential nullReferenceException in RpcStringExtensions
                "Parameter:[" + (parameters?.Threshold?.Value.ToStringOrNull() ?? "null")+"]",
                () =>
                {
                    // The threshold arrives as an RPC value plus a unit. It is turned into a
                    // Weight, with the unit mapped by LabXValueConverter, before static detection
                    // starts.
                    var thresholdAsWeight = Weight.Create(parameters.Threshold.Value.ToDecimal(),
                        LabXValueConverter.ToWeightUnit(parameters.Threshold.Unit));
                    _antistaticService.StartStaticDetection(thresholdAsWeight);
                });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void StopStaticDetect()
        {
            InvokeWithLog("StopStaticDetect", null,()=>
            {
                _antistaticService.StopStaticDetection();
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void SetOuterIonizerState(SetOuterIonizerStateRequest parameters)
        {
            // The log text reads parameters with ?., so a null request logs as Parameter:[]
            // instead of throwing while the message is built.
            InvokeWithLog("SetOuterIonizerState",()=>"Parameter:["+parameters?.ActivateOuterIonizer+"]",()=>
            {
                _antistaticService.SetExternalIonizerState(parameters.ActivateOuterIonizer);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void SetInnerIonizerState(SetInnerIonizerStateRequest parameters)
        {
            // Uses the same logging pattern as the outer ionizer. The LabX inner ionizer maps to
            // the service's internal ionizer, just as the outer one maps to the external ionizer.
            InvokeWithLog("SetInnerIonizerState", ()=> "Parameter:[" + parameters?.ActivateInnerIonizer + "]", ()=>
            {
                _antistaticService.SetInternalIonizerState(parameters.ActivateInnerIonizer);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public GetIonizerStateReply GetIonizerState()
        {
            // Both states default to Off and are overwritten inside the wrapper. If the lambda
            // does not complete but the wrapper returns normally, the reply reports Off for
            // whichever state was not read.
            var internalState = IonizerState.Off;
            var externalState = IonizerState.Off;
            InvokeWithLog("GetIonizerStateReply", null, ()=>
            {
                internalState = _antistaticService.GetInternalIonizerState();
                externalState = _antistaticService.GetExternalIonizerState();
            });
            return new GetIonizerStateReply { InnerIonizerState = internalState, OuterIonizerState = externalState };
        }

        [RpcRequestHandler("BusinessWorker")]
        public void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters)
        {
            InvokeWithLog("SetIonizerConfiguration", ()=> "Parameter:["+ parameters?.IonizerNumber + "]", ()=>
            {
                // The whole request is passed to the antistatic service; only its ionizer number
                // is logged.
                _antistaticService.SetIonizerConfiguration(parameters);
            });
        }

        #endregion

        #region RPC: Pass through

        [RpcRequestHandler("BusinessWorker")]
        public void SendCommandToDevice(SendCommandToDeviceRequest parameters)
        {
            // A null command is logged as the word null, and the command text itself goes
            // unchanged to the pass-through service.
            this.InvokeWithLogAndInstrumentArgumentExceptionHandling("SendCommandToDevice",
                () => _passThroughService.SendCommand(parameters.Command),
                () => "'SendCommandToDevice' parameters: " + (parameters == null ? "null" :
                    "Command=[" + (parameters.Command ?? "null") + "]."));
        }

        #endregion

        #region ILabXCancelProvider Members

        /// <summary>
        /// Cancels all the operations currently performed by the server.
        /// </summary>
        /// <param name="completedCallback">The callback to call once all the operations
        /// have been successfully canceled.</param>
        public void CancelAll(Action completedCallback)
        {
            // The null checks matter after disposal, when ReleaseResources has cleared these
            // fields; in that case only the callback runs.
            if(_feederService != null)
            {
                _feederService.CancelAll();
            }
            if (_antistaticService != null)
            {
                _antistaticService.CancelAll();
            }
            // The callback may be null and is invoked right after both CancelAll calls have
            // returned.
            completedCallback?.Invoke();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this <see cref="LabXPeripheralServiceServer"/> object.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the actual work, and SuppressFinalize keeps a finalizer from
            // running it again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="LabXPeripheralServiceServer"/> object. Do not call
        /// explicitly unless you are disposing this object from another Dispose method.
        /// </summary>
        /// <param name="disposing">Indicates whether also managed resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the helpers. Once the first call has finished,
            // _disposed turns any later call into a no-op.
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();

                    // The flag is set only after ReleaseResources returns, so it becomes true only
                    // once all six helpers have been disposed.
                    _disposed = true;
                }
            }
        }

        private void ReleaseResources()
        {
            // Each helper is disposed and its field nulled, in the same order they were created.
            // CancelAll relies on these nulled fields to skip the feeder and antistatic services
            // after disposal.
            _devicesServer.Dispose();
            _devicesServer = null;

            _printerService.Dispose();
            _printerService = null;

            _feederService.Dispose();
            _feederService = null;

            _rfidService.Dispose();
            _rfidService = null;

            _antistaticService.Dispose();
            _antistaticService = null;

            _passThroughService.Dispose();
            _passThroughService = null;
        }
        #endregion
    }
}
