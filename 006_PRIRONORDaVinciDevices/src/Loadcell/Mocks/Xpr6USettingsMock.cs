/*
 * Builds a simulated XPR6U balance in one constructor. It fills a LoadcellSettingsMock with model
 * data, ranges, units, modes and signal processing blocks, and stores it as LoadcellSettings. It
 * then creates a DLC device and two internal RPC devices, each backed by a NodeProxyMock. Their
 * software details are looked up in softwareInfo by three fixed hardware IDs, so the caller must
 * supply an entry for each ID or construction throws. FinestRange is taken from FineRanges only
 * after that list is set, and the XPR6U/M mock runs this constructor before overwriting part of
 * the settings.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.MtRpc.Node;

    /// <summary>
    /// Implementation of the Xpr6USettingsMock
    /// </summary>
    public class Xpr6USettingsMock : BalanceMock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Xpr6USettingsMock"/> class.
        /// </summary>
        /// <param name="softwareInfo">The software info.</param>
        /// <param name="customUnitValidator">The custom unit validator.</param>
        /// <param name="mockSettings">The mock settings.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "mockSettings",
            Justification = "Needed to have same constructor signature.")]
        public Xpr6USettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
        {
            // The layout is a property of the mock itself, not of the loadcell settings.
            this.TerminalLayout = TerminalLayoutVariant.ProfessionalWithoutDoorKeys;
            // The custom unit validator is passed only to the settings mock. The initializer sets
            // identity, adjustment and FACT flags, ranges and signal processing blocks. The total
            // range runs from -6.109 to 6.109 with step 10, and the one fine range from -99 to 99
            // with step 1, both with seven decimal places.
            var loadcellSettings = new LoadcellSettingsMock(customUnitValidator)
            {
                BalanceModelDesignation = "XPR6U",
                BalanceType = BridgeType.Magnus,

                BridgeType = "XR6TU",
                BridgeSubtype = "RU06",
                BridgeTdnr = "60.109.6.4298.2043",

                IsInternalAdjustmentAllowed = true,
                IsExternalAdjustmentAllowed = true,

                IsFactAllowed = true,
                IsFactSwitchable = true,
                IsFactEnabled = true,
                IsFactTimeTriggerAllowed = true,

                TotalRange = new BalanceRange(new RangeData
                {
                    Anchor = 2,
                    DecimalPlaces = 7,
                    Min = "-6.109",
                    Max = "6.109",
                    Step = 10
                }),
                FineRanges = new[]
                {
                    new BalanceRange(new RangeData
                    {
                        Anchor = 2,
                        DecimalPlaces = 7,
                        Min = "-99",
                        Max = "99",
                        Step = 1
                    })
                },
                ZeroRange = new Range { Min = -99, Max = 99 },

                SignalProcessingBlocks = new List<SignalProcessingBlock>()
                                             {
                                                 new SignalProcessingBlock(1, SignalProcessingBlockState.NotAvailable),
                                                 new SignalProcessingBlock(7, SignalProcessingBlockState.NotAdjusted),
                                                 new SignalProcessingBlock(8, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(9, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(16, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(34, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(35, SignalProcessingBlockState.Adjusted)
                                             },
            };

            // Thirteen display units; DefinitionUnit, set to Gram further down, is the first of
            // them.
            loadcellSettings.AvailableDisplayUnits = new[]
                                                         {
                                                             WeightUnit.Gram, WeightUnit.Milligram, WeightUnit.Microgram, WeightUnit.Carat, WeightUnit.Ounce,
                                                             WeightUnit.TroyOunce, WeightUnit.Grain, WeightUnit.Pennyweight, WeightUnit.Momme, WeightUnit.HongKongTael,
                                                             WeightUnit.SingaporeTael, WeightUnit.TaiwanTael, WeightUnit.Custom1
                                                         };
            // Six readabilities, ordered 1d, 10d, 100d, 1000d and then 2d and 5d, so the list is
            // not sorted by size.
            loadcellSettings.AvailableReadabilities = new[]
                                                          {
                                                              Readability.Readability1d, Readability.Readability10d, Readability.Readability100d,
                                                              Readability.Readability1000d, Readability.Readability2d, Readability.Readability5d
                                                          };

            // Two weighing modes, five environment modes and five value release modes are offered;
            // the defaults below are picked from these lists.
            loadcellSettings.AvailableWeighingModes = new[] { WeighingMode.Universal, WeighingMode.SensorMode };
            loadcellSettings.AvailableEnvironmentModes = new[]
                                                             {
                                                                 EnvironmentMode.VeryStable, EnvironmentMode.Stable, EnvironmentMode.Standard,
                                                                 EnvironmentMode.Unstable, EnvironmentMode.VeryUnstable
                                                             };
            loadcellSettings.AvailableValueReleaseModes = new[]
                                                              {
                                                                  ValueReleaseMode.VeryFast, ValueReleaseMode.Fast, ValueReleaseMode.ReliableAndFast, ValueReleaseMode.Reliable,
                                                                  ValueReleaseMode.VeryReliable
                                                              };

            // Each default (Universal, Standard and ReliableAndFast) is a member of the matching
            // Available list above, so edits to a list should keep its default inside it.
            loadcellSettings.DefinitionUnit = WeightUnit.Gram;
            loadcellSettings.DefaultWeighingMode = WeighingMode.Universal;
            loadcellSettings.DefaultEnvironmentMode = EnvironmentMode.Standard;
            loadcellSettings.DefaultValueReleaseMode = ValueReleaseMode.ReliableAndFast;
            // The XPR6U/M mock changes this to ForcedLeveling.
            loadcellSettings.InclinationControlBehavior = InclinationControlBehavior.OptionalLeveling;

            // The settings are published on the mock before FinestRange is set.
            // this.LoadcellSettings and loadcellSettings are the same object, so the next
            // assignment also changes the local.
            this.LoadcellSettings = loadcellSettings;
            // First() throws InvalidOperationException when FineRanges is empty. With the one
            // range defined above, FinestRange becomes that exact BalanceRange instance.
            this.LoadcellSettings.FinestRange = this.LoadcellSettings.FineRanges.First();

            // Each lookup returns the first entry whose HardwareId matches the string exactly. If
            // nothing matches, First throws InvalidOperationException and construction stops;
            // later duplicates of an ID are ignored.
            var dlcInfo = softwareInfo.First(info => info.HardwareId == "77010012");
            var calInfo = softwareInfo.First(info => info.HardwareId == "77003017");
            var jessyInfo = softwareInfo.First(info => info.HardwareId == "77003016");
            // The byte value 1 is the node number of the DLC device.
            var nodeNumber = (byte)1;
            {
                // The extra braces keep the proxy and the device list local to this block. The DLC
                // proxy exposes eight interface entries, and each internal device proxy below
                // exposes three.
                var interfaceDlcDevice = new NodeProxyMock
                    {
                        InterfaceEntries =
                            new ushort[]
                                {
                                    176, 496, 16,
                                    1328, 1136, 240, 656,
                                    48
                                }
                    };
                // The DLC gets a new DeviceSoftwareInfo built from the six fields of the matched
                // entry, not that entry object itself. NodeInformation repeats its name, ID and
                // version. uint.Parse works on the matched all-digit HardwareId, so "77010012"
                // becomes 77010012, which fits in a uint.
                this.DlcDevice = new Device(
                    nodeNumber,
                    interfaceDlcDevice,
                    DeviceType.MagnusDlc,
                    new DeviceSoftwareInfo(dlcInfo.Name, dlcInfo.Id, dlcInfo.Version, dlcInfo.HardwareId, dlcInfo.Date, dlcInfo.FilePath),
                    SoftwareStatus.UpToDate,
                    new NodeInformation
                        {
                            BootMonitorVersion = "0.3.15.4",
                            EchoString = true,
                            Firmware = true,
                            HardwareNumber = uint.Parse(dlcInfo.HardwareId),
                            Name = dlcInfo.Name,
                            NodeNumber = nodeNumber,
                            SoftwareNumber = dlcInfo.Id,
                            SoftwareVersion = dlcInfo.Version
                        });

                // Two internal devices, a weighing display at node 11 and a cell connector at node
                // 10, are built the same way as the DLC from the second and third lookups. All
                // three devices report SoftwareStatus.UpToDate.
                var internalDevices = new List<IRpcDevice>
                    {
                        new Device(
                            11,
                            new NodeProxyMock { InterfaceEntries = new ushort[] { 16, 192, 336 } },
                            DeviceType.MagnusWeighingDisplay,
                            new DeviceSoftwareInfo(calInfo.Name, calInfo.Id, calInfo.Version, calInfo.HardwareId, calInfo.Date, calInfo.FilePath),
                            SoftwareStatus.UpToDate,
                            new NodeInformation
                                {
                                    BootMonitorVersion = "0.3.15.2",
                                    EchoString = true,
                                    Firmware = true,
                                    HardwareNumber = uint.Parse(calInfo.HardwareId),
                                    Name = calInfo.Name,
                                    NodeNumber = nodeNumber,
                                    SoftwareNumber = calInfo.Id,
                                    SoftwareVersion = calInfo.Version
                                }),

                        new Device(
                            10,
                            new NodeProxyMock { InterfaceEntries = new ushort[] { 16, 208, 1296 } },
                            DeviceType.MagnusCellConnector,
                            new DeviceSoftwareInfo(jessyInfo.Name, jessyInfo.Id, jessyInfo.Version, jessyInfo.HardwareId, jessyInfo.Date, jessyInfo.FilePath),
                            SoftwareStatus.UpToDate,
                            new NodeInformation
                                {
                                    BootMonitorVersion = "0.1.0.9",
                                    EchoString = true,
                                    Firmware = true,
                                    HardwareNumber = uint.Parse(jessyInfo.HardwareId),
                                    Name = jessyInfo.Name,
                                    NodeNumber = nodeNumber,
                                    SoftwareNumber = jessyInfo.Id,
                                    SoftwareVersion = jessyInfo.Version
                                })
                    };
                // The XPR6U/M mock keeps this list and the DLC device exactly as built here.
                this.InternalDevices = internalDevices;
            }
        }
    }
}
