/*
 * Assembles a complete simulated XPR205 balance. It fills a LoadcellSettingsMock with the model's
 * ranges, units, modes and signal processing blocks, then builds one DLC device and a list of
 * internal node devices from softwareInfo entries matched by hardware ID. The public constructor
 * turns every optional-device switch on; the protected one lets subclasses turn off the top door,
 * inner draft shields or RFID reader. For the last two, both the switch and the matching
 * mockSettings flag must be true. Subclass constructor bodies run after this one, so they can
 * override LoadcellSettings fields or append to InternalDevices, which is assigned only at the
 * very end.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    /// <summary>
    /// Base for the XPR205 variants in this folder. Derived mocks adjust what this constructor
    /// builds rather than rebuilding it.
    /// </summary>
    public class Xpr205SettingsMock : BalanceMock
    {
        /// <summary>
        /// Enables top door, inner draft shields and RFID reader. The inner draft shields and RFID
        /// reader still depend on mockSettings as well.
        /// </summary>
        public Xpr205SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : this(softwareInfo, customUnitValidator, mockSettings, true, true, true)
        {
            
        }

        /// <summary>
        /// No base initializer is named, so the parameterless BalanceMock constructor runs before
        /// this body.
        /// </summary>
        protected Xpr205SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings, bool isTopDoorSupported, bool areInnerDraftShieldsSupported, bool isInternalRfidReaderSupported)
        {
            TerminalLayout = TerminalLayoutVariant.ProfessionalWithDoorKeys;

            // Creates LoadcellSettings with the custom unit validator and then sets every listed
            // property through the initializer. Derived constructors rely on this object existing
            // when their bodies run. The total range is symmetric at ±220.009 with five decimal
            // places and step 10. The single fine range spans -999 to 999 with step 1, and the
            // zero range runs from -5 to 999. Seven signal processing blocks are listed, each with
            // its own state.
            LoadcellSettings = new LoadcellSettingsMock(customUnitValidator)
            {
                BalanceType = BridgeType.Modulus,
                BalanceModelDesignation = "XPR205",
                BridgeType = "XR205T",
                BridgeSubtype = "RH02",
                BridgeTdnr = "58.106.8.4469.1867",
                IsInternalAdjustmentAllowed = true,
                IsExternalAdjustmentAllowed = true,
                IsFactAllowed = true,
                IsFactSwitchable = true,
                IsFactEnabled = true,
                IsFactTimeTriggerAllowed = true,
                AvailableDisplayUnits = new[]
                                       {
                                           WeightUnit.Gram,
                                           WeightUnit.Milligram,
                                           WeightUnit.Microgram,
                                           WeightUnit.Carat,
                                           WeightUnit.Ounce,
                                           WeightUnit.TroyOunce,
                                           WeightUnit.Grain,
                                           WeightUnit.Pennyweight,
                                           WeightUnit.Momme,
                                           WeightUnit.HongKongTael,
                                           WeightUnit.SingaporeTael,
                                           WeightUnit.TaiwanTael,
                                           WeightUnit.Custom1
                                       },
                AvailableReadabilities = new[]
                                       {
                                           Readability.Readability1d,
                                           Readability.Readability10d,
                                           Readability.Readability100d,
                                           Readability.Readability1000d,
                                           Readability.Readability2d,
                                           Readability.Readability5d,
                                           Readability.Readability20d,
                                           Readability.Readability50d,
                                           Readability.Readability200d,
                                           Readability.Readability500d
                                       },
                AvailableWeighingModes = new[]
                                       {
                                           WeighingMode.Universal,
                                           WeighingMode.SensorMode
                                       },
                AvailableEnvironmentModes = new[]
                                       {
                                           EnvironmentMode.VeryStable,
                                           EnvironmentMode.Stable,
                                           EnvironmentMode.Standard,
                                           EnvironmentMode.Unstable,
                                           EnvironmentMode.VeryUnstable
                                       },
                AvailableValueReleaseModes = new[]
                                       {
                                           ValueReleaseMode.VeryFast,
                                           ValueReleaseMode.Fast,
                                           ValueReleaseMode.ReliableAndFast,
                                           ValueReleaseMode.Reliable,
                                           ValueReleaseMode.VeryReliable
                                       },
                DefinitionUnit = WeightUnit.Gram,
                DefaultWeighingMode = WeighingMode.Universal,
                DefaultEnvironmentMode = EnvironmentMode.Standard,
                DefaultValueReleaseMode = ValueReleaseMode.ReliableAndFast,
                InclinationControlBehavior = InclinationControlBehavior.OptionalLeveling,
                TotalRange = new BalanceRange(new RangeData {Anchor = 2, DecimalPlaces = 5, Min = "-220.009", Max = "220.009", Step = 10}),
                FineRanges = new BalanceRange[]
                {
                    new BalanceRange(new RangeData {Anchor = 2, DecimalPlaces = 5, Min = "-999", Max = "999", Step = 1})
                },
                ZeroRange = new Range {Min = -5f, Max = 999f},
                SignalProcessingBlocks = new List<SignalProcessingBlock>
                {
                    new SignalProcessingBlock(1, SignalProcessingBlockState.NotAvailable),
                    new SignalProcessingBlock(7, SignalProcessingBlockState.NotAdjusted),
                    new SignalProcessingBlock(8, SignalProcessingBlockState.Adjusted),
                    new SignalProcessingBlock(9, SignalProcessingBlockState.Adjusted),
                    new SignalProcessingBlock(16, SignalProcessingBlockState.Adjusted),
                    new SignalProcessingBlock(34, SignalProcessingBlockState.Adjusted),
                    new SignalProcessingBlock(35, SignalProcessingBlockState.Adjusted)
                }
            };
            // FineRanges holds exactly one range, so First returns it and FinestRange refers to
            // that same object. This line has to follow the initializer because it reads
            // FineRanges set there.
            LoadcellSettings.FinestRange = LoadcellSettings.FineRanges.First();

            // Each First call here throws InvalidOperationException when no entry carries the
            // hardware ID. All six lookups run regardless of the support switches, so softwareInfo
            // must contain every one of them, even for devices that are not added.
            var dlcDeviceInfo = softwareInfo.First(info => info.HardwareId == "77010008");
            var doorDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003022");
            var topDoorDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003028");
            var pipDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003031");
                            var innerDoorDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003033");
                var rfidReaderDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003032");
                // FirstOrDefault makes the MCP entry optional. A missing entry yields null, and
                // the MCP device is then skipped further down.
                var mcpDeviceInfo = softwareInfo.FirstOrDefault(info => info.HardwareId == "77003038");

            // nodeNumber is reused for every device. Each Device and NodeInformation receives a
            // copy of its current byte value, so later reassignments do not alter devices already
            // built.
            byte nodeNumber = 1;
            // The DLC device is kept separately in DlcDevice and is not part of InternalDevices.
            // Its DeviceSoftwareInfo is rebuilt field by field from the matched entry. uint.Parse
            // turns the ID string "77010008" into 77010008, and a non-numeric ID would throw
            // FormatException.
            DlcDevice = new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort []{176, 496, 1328, 240, 1520, 16, 656, 528, 560, 1136, 48}}, DeviceType.ModulusDlc, new DeviceSoftwareInfo(dlcDeviceInfo.Name, dlcDeviceInfo.Id, dlcDeviceInfo.Version, dlcDeviceInfo.HardwareId, dlcDeviceInfo.Date, dlcDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                new NodeInformation
                {
                    BootMonitorVersion = "1.0.0.1",
                    EchoString = true,
                    Firmware = true,
                    HardwareNumber = uint.Parse(dlcDeviceInfo.HardwareId),
                    Name = dlcDeviceInfo.Name,
                    NodeNumber = nodeNumber,
                    SoftwareNumber = dlcDeviceInfo.Id,
                    SoftwareVersion = dlcDeviceInfo.Version
                });

            nodeNumber = 10;
            // Devices are collected locally and published through InternalDevices only at the end.
            // The entry order follows the Add calls: door, optional top door, Peltier, optional
            // inner door, optional RFID reader, optional MCP.
            var internalDevices = new List<IRpcDevice>();
            // The door unit at node 10 is always added.
            internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16, 208, 1296}}, DeviceType.ModulusCalDoorInclino, new DeviceSoftwareInfo(doorDeviceInfo.Name, doorDeviceInfo.Id, doorDeviceInfo.Version, doorDeviceInfo.HardwareId, doorDeviceInfo.Date, doorDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                new NodeInformation
                {
                    BootMonitorVersion = "1.0.1.14",
                    EchoString = true,
                    Firmware = true,
                    HardwareNumber = uint.Parse(doorDeviceInfo.HardwareId),
                    Name = doorDeviceInfo.Name,
                    NodeNumber = nodeNumber,
                    SoftwareNumber = doorDeviceInfo.Id,
                    SoftwareVersion = doorDeviceInfo.Version
                }));

            // Only the constructor argument decides this; mockSettings is not consulted for the
            // top door.
            if (isTopDoorSupported)
            {
                nodeNumber = 13;
                internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16, 208}}, DeviceType.ModulusTopDoor, new DeviceSoftwareInfo(topDoorDeviceInfo.Name, topDoorDeviceInfo.Id, topDoorDeviceInfo.Version, topDoorDeviceInfo.HardwareId, topDoorDeviceInfo.Date, topDoorDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                                    new NodeInformation
                                                    {
                                                        BootMonitorVersion = "1.0.0.5",
                                                        EchoString = true,
                                                        Firmware = true,
                                                        HardwareNumber = uint.Parse(topDoorDeviceInfo.HardwareId),
                                                        Name = topDoorDeviceInfo.Name,
                                                        NodeNumber = nodeNumber,
                                                        SoftwareNumber = topDoorDeviceInfo.Id,
                                                        SoftwareVersion = topDoorDeviceInfo.Version
                                                    }));
            }

            nodeNumber = 16;
            // The Peltier device at node 16 is always added, using the entry matched into
            // pipDeviceInfo.
            internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16}}, DeviceType.ModulusPeltier, new DeviceSoftwareInfo(pipDeviceInfo.Name, pipDeviceInfo.Id, pipDeviceInfo.Version, pipDeviceInfo.HardwareId, pipDeviceInfo.Date, pipDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                        new NodeInformation
                                        {
                                            BootMonitorVersion = "1.0.0.4",
                                            EchoString = true,
                                            Firmware = true,
                                            HardwareNumber = uint.Parse(pipDeviceInfo.HardwareId),
                                            Name = pipDeviceInfo.Name,
                                            NodeNumber = nodeNumber,
                                            SoftwareNumber = pipDeviceInfo.Id,
                                            SoftwareVersion = pipDeviceInfo.Version
                                        }));

            // Both the mock setting and the constructor switch must be true. With either one
            // false, node 12 stays unused and is free for a derived class.
            if (mockSettings.HasInnerDraftShields && areInnerDraftShieldsSupported)
            {
                nodeNumber = 12;
                internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16, 208}}, DeviceType.ModulusInnerDoor, new DeviceSoftwareInfo(innerDoorDeviceInfo.Name, innerDoorDeviceInfo.Id, innerDoorDeviceInfo.Version, innerDoorDeviceInfo.HardwareId, innerDoorDeviceInfo.Date, innerDoorDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                            new NodeInformation
                                            {
                                                BootMonitorVersion = "1.0.0.5",
                                                EchoString = true,
                                                Firmware = true,
                                                HardwareNumber = uint.Parse(innerDoorDeviceInfo.HardwareId),
                                                Name = innerDoorDeviceInfo.Name,
                                                NodeNumber = nodeNumber,
                                                SoftwareNumber = innerDoorDeviceInfo.Id,
                                                SoftwareVersion = innerDoorDeviceInfo.Version
                                            }));
            }

            // Uses the same two-part condition as the inner draft shields:
            // mockSettings.HasInternalRfidReader and isInternalRfidReaderSupported must both be
            // true.
            if (mockSettings.HasInternalRfidReader && isInternalRfidReaderSupported)
            {
                nodeNumber = 14;
                internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{368, 16}}, DeviceType.ModulusRfidSmartSample, new DeviceSoftwareInfo(rfidReaderDeviceInfo.Name, rfidReaderDeviceInfo.Id, rfidReaderDeviceInfo.Version, rfidReaderDeviceInfo.HardwareId, rfidReaderDeviceInfo.Date, rfidReaderDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                            new NodeInformation
                                            {
                                                BootMonitorVersion = "1.0.1.4",
                                                EchoString = true,
                                                Firmware = true,
                                                HardwareNumber = uint.Parse(rfidReaderDeviceInfo.HardwareId),
                                                Name = rfidReaderDeviceInfo.Name,
                                                NodeNumber = nodeNumber,
                                                SoftwareNumber = rfidReaderDeviceInfo.Id,
                                                SoftwareVersion = rfidReaderDeviceInfo.Version
                                            }));
            }

            // Added only when softwareInfo contains the MCP hardware ID. Unlike the other optional
            // devices, it has no switch or mock setting.
            if (mcpDeviceInfo != null)
            {
                nodeNumber = 17;
                // This is the only device here that gets a SerialNumber in its NodeInformation.
                internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16, 208, 1297}}, DeviceType.ModulusMcp, new DeviceSoftwareInfo(mcpDeviceInfo.Name, mcpDeviceInfo.Id, mcpDeviceInfo.Version, mcpDeviceInfo.HardwareId, mcpDeviceInfo.Date, mcpDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                            new NodeInformation
                                            {
                                                BootMonitorVersion = "1.0.0.5",
                                                EchoString = true,
                                                Firmware = true,
                                                HardwareNumber = uint.Parse(mcpDeviceInfo.HardwareId),
                                                Name = mcpDeviceInfo.Name,
                                                NodeNumber = 16,
                                                SoftwareNumber = mcpDeviceInfo.Id,
                                                SoftwareVersion = mcpDeviceInfo.Version,
                                                SerialNumber = "123456789012"
                                            }));
            }

            // Assigned last so the property only ever holds the finished list. Derived
            // constructors cast it back to IList<IRpcDevice> to append devices, which works
            // because the object is a List<IRpcDevice>.
            InternalDevices = internalDevices;
        }
    }
}
