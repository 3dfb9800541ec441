/*
 * Creates the device services, most of them from an IRpcDispatcher. The inclinometer also takes a
 * polling worker, the dosing module takes a dosing stream, and the RFID reader service takes
 * device types plus a callback provider. Those three depend on objects the caller has already
 * obtained, for example a stream from CreateDosingStream and a provider from
 * CreateRfidReaderCallbackProvider. The position controller and the device configurator are built
 * on an ISerialRpcDevice instead of a dispatcher.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System.Collections.Generic;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.DaVinci.Devices.Door;
    using PRIRONOR.DaVinci.Devices.Inclinometer;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.Feeder;
    using PRIRONOR.DaVinci.Devices.Engineering;
    using PRIRONOR.DaVinci.Devices.InternalIonizer;
    using PRIRONOR.DaVinci.Devices.Mcp;
    using PRIRONOR.DaVinci.Devices.Pump;
    using PRIRONOR.DaVinci.Devices.SampleChanger;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.Devices.StaticDetection;

    public interface IDeviceFactory
    {
        IInclinometer CreateInclinometer(IWorker pollingWorker, IRpcDispatcher dispatcher);

        /// <summary>
        /// Takes the identifiers of the doors to treat as hidden.
        /// </summary>
        IDoor CreateDoor(IRpcDispatcher dispatcher, IEnumerable<DoorIdentifier> hiddenDoors);

        /// <summary>
        /// The two suspended variants take a DoorInitializationStrategy instead of a list of hidden
        /// doors.
        /// </summary>
        IDoor CreateSuspendedClosableAnalyticalDoor(
            IRpcDispatcher dispatcher,
            DoorInitializationStrategy doorInitializationStrategy);

        IDoor CreateSuspendedAnalyticalDoor(
            IRpcDispatcher dispatcher,
            DoorInitializationStrategy doorInitializationStrategy);

        IDosingLift CreateDosingLift(IRpcDispatcher dispatcher);

        IDosingModule CreateDosingModule(IDosingStream dosingStream, IRpcDispatcher dispatcher);

        IDosingStream CreateDosingStream(IRpcDispatcher dispatcher);

        IStaticDetection CreateStaticDetection(IRpcDispatcher dispatcher);

        IPumpDeviceService CreatePumpDeviceService(IRpcDispatcher dispatcher);

        IRfidReaderRpcService CreateRfidReaderRpcService(IRpcDispatcher dispatcher, DeviceType[] deviceTypes, IRfidReaderCallbackProvider callbackProvider);

        IRfidReaderCallbackProvider CreateRfidReaderCallbackProvider(IRpcDispatcher dispatcher);

        IFeederDeviceService CreateFeederDeviceService(IRpcDispatcher dispatcher);

        IInternalIonizerRpcDevice CreateInternalIonizer(IRpcDispatcher dispatcher);

        /// <summary>
        /// These three return concrete classes rather than interfaces, which ties callers to those
        /// types.
        /// </summary>
        SampleChangerRpcDevice CreateSampleChangerDevice(IRpcDispatcher dispatcher);

        PositionControllerRpcDevice CreatePositionControllerDevice(ISerialRpcDevice serialRpcDevice);

        DeviceConfiguratorRpcDevice CreateDeviceConfigurator(ISerialRpcDevice serialRpcDevice);

        IMcpDevice CreateMcpDevice(IRpcDispatcher dispatcher);
    }
}
