/*
 * Assembles a complete set of loadcell settings for one balance model and sets up its devices for
 * the BalanceMock base. The constructor fills a LoadcellSettingsMock in one object initializer and
 * then derives the fine and finest ranges from its total range. Next it looks up two softwareInfo
 * entries by HardwareId and uses them to build a DLC device, stored in DlcDevice, and an
 * inclinometer, stored as the only entry of InternalDevices. Derived constructors run after this
 * one and overwrite selected values, so anything they leave alone keeps the value set here.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.InternalData;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xpr4002SSettingsMock : BalanceMock
    {
        /// <summary>
        /// No base constructor is named, so BalanceMock's parameterless constructor runs first;
        /// customUnitValidator is only passed on to LoadcellSettingsMock.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "mockSettings", Justification = "Needed to have same constructor signature.")]
        public Xpr4002SSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
        {
            TerminalLayout = TerminalLayoutVariant.ProfessionalWithDoorKeys;

            // The total range is symmetric, -4100.9 to 4100.9 at two decimal places, and the zero
            // range is far wider than it. Each default mode set below is one of the modes listed
            // as available for its kind.
            LoadcellSettings = new LoadcellSettingsMock(customUnitValidator)
            {
                BalanceType = BridgeType.Precious,
                BalanceModelDesignation = "XPR4002S",
                BridgeType = "XR4002S/01",
                BridgeSubtype = "SR59",
                BridgeTdnr = "57.99.5.3973.1807",
                IsInternalAdjustmentAllowed = true,
                IsExternalAdjustmentAllowed = true,
                IsFactAllowed = true,
                IsFactSwitchable = true,
                IsFactEnabled = true,
                IsFactTimeTriggerAllowed = true,
                TotalRange = new BalanceRange(new RangeData{ Anchor = 2, DecimalPlaces = 2, Min = "-4100.9", Max = "4100.9", Step = 1 }),
                ZeroRange = new Range { Min = -999999.0f, Max = 999999.0f },
                SignalProcessingBlocks = new List<SignalProcessingBlock>
                    {
                        new SignalProcessingBlock(1, SignalProcessingBlockState.NotAvailable),
                        new SignalProcessingBlock(7, SignalProcessingBlockState.NotAdjusted),
                        new SignalProcessingBlock(8, SignalProcessingBlockState.Adjusted),
                        new SignalProcessingBlock(9, SignalProcessingBlockState.Adjusted),
                        new SignalProcessingBlock(16, SignalProcessingBlockState.Adjusted),
                        new SignalProcessingBlock(34, SignalProcessingBlockState.Adjusted),
                        new SignalProcessingBlock(32, SignalProcessingBlockState.Adjusted)
                    },
                AvailableDisplayUnits = new[]
                {
                    WeightUnit.Milligram,
                    WeightUnit.Kilogram,
                    WeightUnit.Carat,
                    WeightUnit.Pound,
                    WeightUnit.Ounce,
                    WeightUnit.TroyOunce,
                    WeightUnit.Grain,
                    WeightUnit.Pennyweight,
                    WeightUnit.Momme,
                    WeightUnit.Mesghal,
                    WeightUnit.HongKongTael,
                    WeightUnit.SingaporeTael,
                    WeightUnit.TaiwanTael,
                    WeightUnit.Tola,
                    WeightUnit.Baht,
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
                },
                AvailableWeighingModes = new[]
                {
                    WeighingMode.Universal,
                    WeighingMode.SensorMode
                },
                AvailableEnvironmentModes = new[]
                {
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
                InclinationControlBehavior = InclinationControlBehavior.OptionalLeveling
            };
            // These are assigned after the initializer because TotalRange cannot be read back from
            // the object while it is being built; fine and finest ranges share that same
            // BalanceRange instance.
            LoadcellSettings.FineRanges = new[] {LoadcellSettings.TotalRange};
            LoadcellSettings.FinestRange = LoadcellSettings.TotalRange;

            // Each lookup throws InvalidOperationException if softwareInfo has no entry with the
            // given HardwareId, so callers must supply both entries.
            var softwareInfoDlc = softwareInfo.First(info => info.HardwareId == "77010016");
            var softwareInfoInclinometer = softwareInfo.First(info => info.HardwareId == "77003023");

            // DlcDevice is kept apart from InternalDevices. Its software info and node name are
            // fixed to PreciousDlc instead of the entry's Name, while Id, Version, Date and
            // FilePath come from the matched entry. Node number 1 appears both as the Device
            // argument and as NodeNumber 0x01.
            DlcDevice = new Device(1,                        // -> Node-Number
                                   new NodeProxyMock {InterfaceEntries = new ushort[] {0x00B0, 0x01F0, 0x0010, 0x0470, 0x00F0, 0x0290, 0x0030 }},
                                   DeviceType.PreciousDlc,
                                   new DeviceSoftwareInfo("PreciousDlc", softwareInfoDlc.Id, softwareInfoDlc.Version, softwareInfoDlc.HardwareId, softwareInfoDlc.Date, softwareInfoDlc.FilePath),
                                   SoftwareStatus.UpToDate,
                                   new NodeInformation
                                   {
                                       BootMonitorVersion = "0.3.17.17",
                                       EchoString = true,
                                       Firmware = true,
                                       HardwareNumber = uint.Parse(softwareInfoDlc.HardwareId),
                                       Name = "PreciousDlc",
                                       NodeNumber = 0x01,
                                       SoftwareNumber = softwareInfoDlc.Id,
                                       SoftwareVersion = softwareInfoDlc.Version
                                   });

            // Replaces whatever InternalDevices held with a new List, so later code can Add to it.
            // The inclinometer's Device node 10 equals NodeNumber 0x0A. HardwareNumber is parsed
            // from the HardwareId string, which must be a decimal that fits in a uint.
            InternalDevices = new List<IRpcDevice>
                {
                    new Device(10,                        // -> Node-Number
                               new NodeProxyMock {InterfaceEntries = new ushort[] {0x0010, 0x0510}},
                               DeviceType.PreciousInclinometer,
                               new DeviceSoftwareInfo(softwareInfoInclinometer.Name, softwareInfoInclinometer.Id, softwareInfoInclinometer.Version, softwareInfoInclinometer.HardwareId, softwareInfoInclinometer.Date, softwareInfoInclinometer.FilePath),
                               SoftwareStatus.UpToDate,
                               new NodeInformation
                               {
                                   BootMonitorVersion = "1.0.0.1",
                                   EchoString = true,
                                   Firmware = true,
                                   HardwareNumber = uint.Parse(softwareInfoInclinometer.HardwareId),
                                   Name = softwareInfoInclinometer.Name,
                                   NodeNumber = 0x0A,
                                   SoftwareNumber = softwareInfoInclinometer.Id,
                                   SoftwareVersion = softwareInfoInclinometer.Version
                               })
                };
        }
    }
}
