/*
 * Converts peripheral values between the device-side types (feeder, RFID reader, static detection,
 * printers) and the LabX contract types, as extension methods. Most methods switch over the input
 * and map each listed member to one output member, throwing ArgumentOutOfRangeException with the
 * parameter name for anything unlisted. Several mappings merge inputs or need extra context.
 * ToRfidDriverInfo and ToRfidTagInfo build contract objects by copying fields and running the enum
 * converters above them. Most methods go from device to contract, while ToFeedRateLevel and
 * ToPrinterCategory go the other way.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Feeder.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
    using PRIRONOR.DaVinci.LabXContracts.Midl;

    using CarrierFrequency = Devices.MtRpc.RfidReader.Generated.CarrierFrequency;
    using CommandState = Devices.MtRpc.RfidReader.Generated.CommandState;
    using DriverInfo = Devices.MtRpc.RfidReader.Generated.DriverInfo;
    using FeedLevel = LabXContracts.Midl.FeedLevel;
    using FeedStatus = LabXContracts.Midl.FeedStatus;
    using FeederStatus = Devices.Feeder.Generated.FeederStatus;
    using Protocol = Devices.MtRpc.RfidReader.Generated.Protocol;
    using RfidCarrierFrequency = LabXContracts.Midl.RfidCarrierFrequency;
    using RfidCommandState = LabXContracts.Midl.RfidCommandState;
    using RfidDriverInfo = LabXContracts.Midl.RfidDriverInfo;
    using RfidProtocol = LabXContracts.Midl.RfidProtocol;
    using RfidScanningMode = LabXContracts.Midl.RfidScanningMode;
    using RfidTagInfo = LabXContracts.Midl.RfidTagInfo;
    using RfidTagConnState = LabXContracts.Midl.RfidTagConnState;
    using ScanningMode = Devices.MtRpc.RfidReader.Generated.ScanningMode;
    using StaticDetectStatus = LabXContracts.Midl.StaticDetectStatus;
    using TagConnState = Devices.MtRpc.RfidReader.Generated.TagConnState;
    using TagInfo = Devices.MtRpc.RfidReader.Generated.TagInfo;

    /// <summary>
    /// Declared static so that its methods can be extension methods, called as value.ToXxx() on the
    /// source enum or record.
    /// </summary>
    internal static class LabXPeripheralValueConverter
    {
        /// <summary>
        /// Maps the contract feed level to the internal rate level one to one, by case rather than
        /// by numeric value.
        /// </summary>
        public static FeedRateLevel ToFeedRateLevel(this FeedLevel value)
        {
            switch (value)
            {
                case FeedLevel.Off:
                    return FeedRateLevel.Off;
                case FeedLevel.Low:
                    return FeedRateLevel.Low;
                case FeedLevel.Middle:
                    return FeedRateLevel.Middle;
                case FeedLevel.High:
                    return FeedRateLevel.High;
            }

            // Reached only for a value outside the four cases, such as (FeedLevel)99 from a cast.
            // The parameter name identifies the argument.
            throw new System.ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// The feeder status picks the result. isDischarging changes the outcome only for
        /// ChamberEmpty.
        /// </summary>
        public static LabXContracts.Midl.FeedStatus ToFeedStatus(this FeederStatus value, bool isDischarging)
        {
            switch (value)
            {
                case FeederStatus.Busy:
                    return FeedStatus.Busy;
                case FeederStatus.ChamberEmpty:
                    // An empty chamber during discharge is reported as finished discharging:
                    // (ChamberEmpty, true) gives Discharged and (ChamberEmpty, false) gives
                    // ChamberEmpty.
                    return isDischarging ? FeedStatus.Discharged : FeedStatus.ChamberEmpty;
                case FeederStatus.Delayed:
                // Delayed and StartRequested both become DelayedBalanceStabilized, so callers
                // cannot tell them apart after conversion.
                case FeederStatus.StartRequested:
                    return FeedStatus.DelayedBalanceStabilized;
                case FeederStatus.Discharging:
                    // Discharging gives Discharged whatever isDischarging holds.
                    return FeedStatus.Discharged;
                case FeederStatus.Ready:
                // Ready, SamplingComplete and Stopped all collapse to Ready.
                case FeederStatus.SamplingComplete:
                case FeederStatus.Stopped:
                    return FeedStatus.Ready;
            }

            throw new System.ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// Maps the three reader scanning modes one to one. Because ToRfidDriverInfo calls this, an
        /// unlisted mode makes that conversion throw too.
        /// </summary>
        public static RfidScanningMode ToRfidScanningMode(this ScanningMode scanningMode)
        {
            switch (scanningMode)
            {
                case ScanningMode.ActiveInventory:
                    return RfidScanningMode.ActiveInventory;
                case ScanningMode.SingleScan:
                    return RfidScanningMode.SingleScan;
                case ScanningMode.Stopped:
                    return RfidScanningMode.Stopped;
            }

            throw new System.ArgumentOutOfRangeException("scanningMode");
        }

        /// <summary>
        /// peripheralType alone chooses the result, except for label printers, where the peripheral
        /// object decides between two contract types.
        /// </summary>
        public static LabXContracts.Midl.PeripheralDeviceType ToPeripheralDeviceType(this PeripheralType peripheralType, IPeripheral peripheral)
        {
            switch (peripheralType)
            {
                case PeripheralType.LabelPrinter:
                    {
                        // The as cast gives null when peripheral is null or is not an IPrinter,
                        // and the result is then LabelPrinter.
                        var printer = peripheral as IPrinter;

                        return (printer != null) && (printer.Category == PrinterCategory.MonitorPrinter)
                                   ? PeripheralDeviceType.MonitorPrinter
                                   : PeripheralDeviceType.LabelPrinter;
                    }

                case PeripheralType.Balance:
                    return PeripheralDeviceType.Balance;

                case PeripheralType.Feeder:
                    return PeripheralDeviceType.Feeder;

                case PeripheralType.Microscope:
                    return PeripheralDeviceType.Microscope;

                case PeripheralType.RfidReader:
                    return PeripheralDeviceType.RfidReader;

                // Unlike the other converters, this one does not throw for an unlisted type: it
                // returns Unknown, so new peripheral kinds pass through silently.
                default:
                    return PeripheralDeviceType.Unknown;
            }
        }

        /// <summary>
        /// The source and target member names are spelled differently. The mapping is fixed by
        /// these cases, not by name or numeric value.
        /// </summary>
        public static LabXContracts.Midl.RfidCarrierFrequency ToRfidCarrierFrequency(this CarrierFrequency frequency)
        {
            switch (frequency)
            {
                case CarrierFrequency.RfidCarrierFrequenzy13Db56MHz:
                    return RfidCarrierFrequency.RfidCarrierFrequency1356MHz;

                case CarrierFrequency.RfidCarrierFrequenzyUnknown:
                    return RfidCarrierFrequency.RfidCarrierFrequencyUnknown;
            }

            throw new System.ArgumentOutOfRangeException("frequency");
        }

        /// <summary>
        /// Maps each listed RFID protocol to the contract member of the same name. ProtocolUnknown
        /// is an explicit case, so it does not throw.
        /// </summary>
        public static LabXContracts.Midl.RfidProtocol ToRfidProtocol(this Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.ISO_15693:
                    return RfidProtocol.ISO_15693;

                case Protocol.ISO_14443A:
                    return RfidProtocol.ISO_14443A;

                case Protocol.ISO_14443B:
                    return RfidProtocol.ISO_14443B;

                case Protocol.ProtocolUnknown:
                    return RfidProtocol.ProtocolUnknown;
            }

            throw new System.ArgumentOutOfRangeException("protocol");
        }

        /// <summary>
        /// Only NoTag and TagPresent are handled. Both ToRfidDriverInfo and ToRfidTagInfo call
        /// this, so any other state makes either of them throw.
        /// </summary>
        public static LabXContracts.Midl.RfidTagConnState ToRfidTagConnState(this TagConnState connectionState)
        {
            switch (connectionState)
            {
                case TagConnState.NoTag:
                    return RfidTagConnState.NoTag;

                case TagConnState.TagPresent:
                    return RfidTagConnState.TagPresent;
            }

            throw new System.ArgumentOutOfRangeException("connectionState");
        }

        /// <summary>
        /// Maps all nine listed reader command states one to one, keeping error detail such as
        /// TagLost and Timeout separate.
        /// </summary>
        public static LabXContracts.Midl.RfidCommandState ToRfidCommandState(this CommandState commandState)
        {
            switch (commandState)
            {
                case CommandState.Busy:
                    return RfidCommandState.Busy;

                case CommandState.Error:
                    return RfidCommandState.Error;

                case CommandState.Idle:
                    return RfidCommandState.Idle;

                case CommandState.ReaderNotAvailable:
                    return RfidCommandState.ReaderNotAvailable;

                case CommandState.ReaderNotReady:
                    return RfidCommandState.ReaderNotReady;

                case CommandState.TagIsProtected:
                    return RfidCommandState.TagIsProtected;

                case CommandState.TagLost:
                    return RfidCommandState.TagLost;

                case CommandState.TagNotFound:
                    return RfidCommandState.TagNotFound;

                case CommandState.Timeout:
                    return RfidCommandState.Timeout;
            }

            throw new System.ArgumentOutOfRangeException("commandState");
        }

        /// <summary>
        /// Goes in the reverse direction and accepts only the two printer device types. For a
        /// monitor printer it undoes ToPeripheralDeviceType, giving MonitorPrinter back.
        /// </summary>
        public static PrinterCategory ToPrinterCategory(this PeripheralDeviceType deviceType)
        {
            switch (deviceType)
            {
                case PeripheralDeviceType.LabelPrinter:
                    return PrinterCategory.LabelPrinter;

                case PeripheralDeviceType.MonitorPrinter:
                    return PrinterCategory.MonitorPrinter;
            }

            // Any other device type, e.g. Balance, throws InstrumentArgumentException rather than
            // the ArgumentOutOfRangeException used by the other converters.
            throw new InstrumentArgumentException();
        }

        /// <summary>
        /// The merges here lose detail: NotAvailable and Error both become DetectionError, and
        /// lower or upper contacts open both become ContactsOpen.
        /// </summary>
        public static StaticDetectStatus ToStaticDetectStatus(this DetectionStatus status)
        {
            switch (status)
            {
                case DetectionStatus.NotAvailable:
                case DetectionStatus.Error:
                    return StaticDetectStatus.DetectionError;

                case DetectionStatus.ThresholdExceeded:
                    return StaticDetectStatus.ThresholdExceeded;

                case DetectionStatus.BelowThreshold:
                    return StaticDetectStatus.BelowThreshold;

                case DetectionStatus.Stopped:
                    return StaticDetectStatus.Stopped;

                case DetectionStatus.LowerContactsOpen:
                case DetectionStatus.UpperContactsOpen:
                    return StaticDetectStatus.ContactsOpen;

                case DetectionStatus.Unstable:
                    return StaticDetectStatus.Unstable;

                case DetectionStatus.Unknown:
                    return StaticDetectStatus.Unknown;
            }

            throw new System.ArgumentOutOfRangeException("status");
        }

        /// <summary>
        /// Driver and Name are copied as they are, and the four enum fields go through the
        /// converters above. If any of them throws, no object is returned. A null driverInfo fails
        /// with NullReferenceException on the first field access.
        /// </summary>
        public static RfidDriverInfo ToRfidDriverInfo(this DriverInfo driverInfo)
        {
            return new RfidDriverInfo()
            {
                Driver = driverInfo.Driver,
                Name = driverInfo.Name,
                CarrierFrequency = driverInfo.CarrierFrequency.ToRfidCarrierFrequency(),
                Protocol = driverInfo.Protocol.ToRfidProtocol(),
                ScanningMode = driverInfo.ScanningMode.ToRfidScanningMode(),
                TagConnState = driverInfo.TagConnState.ToRfidTagConnState(),
            };
        }

        /// <summary>
        /// Driver, UID, Size and TypeName are copied unchanged. Only TagConnState is converted, so
        /// an unlisted connection state is the only enum value that makes this throw.
        /// </summary>
        public static RfidTagInfo ToRfidTagInfo(this TagInfo tagInfo)
        {
            return new RfidTagInfo()
            {
                Driver = tagInfo.Driver,
                UID = tagInfo.UID,
                Size = tagInfo.Size,
                TagConnState = tagInfo.TagConnState.ToRfidTagConnState(),
                TypeName = tagInfo.TypeName
            };
        }
    }
}
