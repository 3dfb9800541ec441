/*
 * Declares a device reached over a SICS port, together with its state enum and the numbered list
 * of device types. Its state runs through connecting, application, boot monitor and error values.
 * StateChanged reports changes of State, and ErroneousState is also typed as a RainbowDeviceState.
 * SoftwareId and SoftwareVersion expose the device's software identity.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice {
    /// <summary>
    /// Members have implicit values, from Initial 0 to Error 5, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum RainbowDeviceState {
        Initial,
        Connecting,
        Application,
        StartingBootMonitor,
        BootMonitor,
        Error
    }

    public interface IRainbowDevice : IDisposable {
        event EventHandler<StateChangedEventArgs<RainbowDeviceState>> StateChanged;

        RainbowDeviceState State { get; }

        RainbowDeviceState ErroneousState { get; }

        string SoftwareId { get; }
        string SoftwareVersion { get; }
        ISicsPort SicsPort { get; }

        void StartBootMonitor();
        void Init();
        void Restart();
        void Reset();
    }

    /// <summary>
    /// Every member carries an explicit number, so adding members keeps existing values stable.
    /// Numbers 19 to 48 are distinct types, while the last six names alias earlier ones; for
    /// example, SampleChanger is 12 and Dlift is 8.
    /// </summary>
    public enum DeviceType {
        Unknown = 0,
        MagnusDlc = 1,
        MagnusCellConnector = 2,
        MagnusWeighingDisplay = 3,
        PreciousDlc = 4,
        PreciousInclinometer = 5,
        ModulusDlc = 6,

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Inclino")]
        ModulusCalDoorInclino = 7,
        ModulusDosingLift = 8,
        ModulusFlapDrive = 9,
        ModulusPowderDosing = 10,
        ModulusLiquidDosing = 11,
        ModulusSampleChanger = 12,
        ModulusTopDoor = 13,

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rfid")]
        ModulusRfidSmartSample = 14,
        Pump = 15,
        ModulusInnerDoor = 16,

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Peltier")]
        ModulusPeltier = 17,

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mcp")]
        ModulusMcp = 18,
        // values read by 004 BusinessLogic
        ManualDosingCommunicationModule = 19,
        DosingModuleTop = 20,
        DosingModuleBottom = 21,
        CarrierPuck = 22,
        AutomaticDosingCommunicationModule = 23,
        SampleChangerCommunication = 24,
        PolyBase = 25,
        WashArm = 26,
        ValveSrb = 27,
        ValveManifold = 28,
        ValveInk = 29,
        ValveDye = 30,
        Tip = 31,
        TemperatureSensorBlock = 32,
        TemperatureSensor = 33,
        SyringePumpHead = 34,
        SyringePump = 35,
        SmartScanReader = 36,
        SamplePump = 37,
        PressureSensor = 38,
        PressurePumpSensor = 39,
        NozzleSrb = 40,
        NozzleInk = 41,
        NozzleDye = 42,
        GasSensor = 43,
        Dm = 44,
        DeviceUnderTest = 45,
        BottleSensorSmall = 46,
        BottleSensorLarge = 47,
        Barcode = 48,
        /// <summary>
        /// Undefined equals Unknown (0), which is the default of a DeviceType field.
        /// </summary>
        Undefined = Unknown,
        SampleChanger = ModulusSampleChanger,
        Mcp = ModulusMcp,
        Dlift = ModulusDosingLift,
        LiquidDosingModule = ModulusLiquidDosing,
        PowderDosingModule = ModulusPowderDosing,
    }
}
