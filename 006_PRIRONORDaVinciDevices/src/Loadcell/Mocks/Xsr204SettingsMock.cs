/*
 * Builds a simulated XSR204 balance. It fills a LoadcellSettingsMock property by property, stores
 * it as LoadcellSettings, and then creates a DLC device and one internal RPC device, each backed
 * by a NodeProxyMock. Software details for both devices are taken from softwareInfo by two fixed
 * hardware IDs, so the caller must supply an entry for each or construction throws. FinestRange is
 * taken from FineRanges only after that list is assigned, and the XSR204/M mock runs this
 * constructor before overwriting part of the settings.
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
    /// Implementation of the Xsr204SettingsMock
    /// </summary>
    public class Xsr204SettingsMock : BalanceMock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Xsr204SettingsMock"/> class.
        /// </summary>
        /// <param name="softwareInfo">The software info.</param>
        /// <param name="customUnitValidator">The custom unit validator.</param>
        /// <param name="mockSettings">The mock settings.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "mockSettings",
            Justification = "Needed to have same constructor signature.")]
        public Xsr204SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
        {
            // The layout is a property of the mock itself, not of the loadcell settings.
            this.TerminalLayout = TerminalLayoutVariant.StandardWithDoorKeys;
            // The custom unit validator is passed only to the settings mock. The properties are
            // then set one statement at a time on the local, before the object is stored on the
            // mock.
            var loadcellSettings = new LoadcellSettingsMock(customUnitValidator);

            loadcellSettings.BalanceType = BridgeType.Modulus;
            loadcellSettings.BalanceModelDesignation = "XSR204";
            loadcellSettings.BridgeType = "XR204B";
            loadcellSettings.BridgeSubtype = "RL02";
            loadcellSettings.BridgeTdnr = "58.106.3.4424.1876";

            loadcellSettings.IsInternalAdjustmentAllowed = true;
            loadcellSettings.IsExternalAdjustmentAllowed = true;

            // FACT is allowed, switchable and enabled, and a time trigger is allowed; the XSR204/M
            // mock turns off only the switching.
            loadcellSettings.IsFactAllowed = true;
            loadcellSettings.IsFactSwitchable = true;
            loadcellSettings.IsFactEnabled = true;
            loadcellSettings.IsFactTimeTriggerAllowed = true;

            // The total range is symmetric, -220.009 to 220.009, with four decimal places and step
            // 10. The XSR204/M mock keeps Max but raises Min to -0.02.
            loadcellSettings.TotalRange = new BalanceRange(
                new RangeData
                    {
                        Anchor = 2,
                        DecimalPlaces = 4,
                        Min = "-220.009",
                        Max = "220.009",
                        Step = 10
                    });
            // One fine range from -999 to 999 with step 1; it becomes FinestRange once the
            // settings are stored.
            loadcellSettings.FineRanges = new[]
                                              {
                                                  new BalanceRange(
                                                      new RangeData
                                                          {
                                                              Anchor = 2,
                                                              DecimalPlaces = 4,
                                                              Min = "-999",
                                                              Max = "999",
                                                              Step = 1
                                                          })
                                              };
            // The zero range runs from -5 to 999, which is not symmetric.
            loadcellSettings.ZeroRange = new Range { Min = -5, Max = 999 };

            // Twelve display units with no Microgram; DefinitionUnit, set to Gram below, is the
            // first of them.
            loadcellSettings.AvailableDisplayUnits = new[]
                                                         {
                                                             WeightUnit.Gram, WeightUnit.Milligram, WeightUnit.Carat, WeightUnit.Ounce,
                                                             WeightUnit.TroyOunce, WeightUnit.Grain, WeightUnit.Pennyweight, WeightUnit.Momme,
                                                             WeightUnit.HongKongTael, WeightUnit.SingaporeTael, WeightUnit.TaiwanTael, WeightUnit.Custom1
                                                         };
            // Six readabilities in the order 1d, 10d, 100d, 1000d, 2d, 5d; the XSR204/M mock
            // reduces this to four.
            loadcellSettings.AvailableReadabilities = new[]
                                                          {
                                                              Readability.Readability1d, Readability.Readability10d, Readability.Readability100d,
                                                              Readability.Readability1000d, Readability.Readability2d, Readability.Readability5d
                                                          };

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
            // Available list above.
            loadcellSettings.DefinitionUnit = WeightUnit.Gram;
            loadcellSettings.DefaultWeighingMode = WeighingMode.Universal;
            loadcellSettings.DefaultEnvironmentMode = EnvironmentMode.Standard;
            loadcellSettings.DefaultValueReleaseMode = ValueReleaseMode.ReliableAndFast;
            loadcellSettings.InclinationControlBehavior = InclinationControlBehavior.OptionalLeveling;

            // Seven signal processing blocks: the first is NotAvailable, the second NotAdjusted
            // and the other five Adjusted. The list is identical to the XPR6U mock's.
            loadcellSettings.SignalProcessingBlocks = new List<SignalProcessingBlock>()
                                             {
                                                 new SignalProcessingBlock(1, SignalProcessingBlockState.NotAvailable),
                                                 new SignalProcessingBlock(7, SignalProcessingBlockState.NotAdjusted),
                                                 new SignalProcessingBlock(8, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(9, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(16, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(34, SignalProcessingBlockState.Adjusted),
                                                 new SignalProcessingBlock(35, SignalProcessingBlockState.Adjusted)
                                             };

            // Both names refer to one object, so the FinestRange assignment below also changes
            // loadcellSettings.
            this.LoadcellSettings = loadcellSettings;
            // First() throws InvalidOperationException on an empty FineRanges; with the single
            // range above, it returns that instance.
            this.LoadcellSettings.FinestRange = this.LoadcellSettings.FineRanges.First();

            // Only two lookups are made here, one for the DLC and one for the internal device.
            // First throws InvalidOperationException if softwareInfo has no entry with the exact
            // HardwareId, and takes the earliest entry if several match.
            var dlcInfo = softwareInfo.First(info => info.HardwareId == "77010008");
            var calInfo = softwareInfo.First(info => info.HardwareId == "77003022");

            // The byte value 1 is the DLC's node number. The braced block below keeps the proxy
            // and the device list local.
            var nodeNumber = (byte)1;
            {
                // The DLC proxy exposes eleven interface entries, against three for the internal
                // device.
                var interfaceDlcDevice = new NodeProxyMock
                    {
                        InterfaceEntries =
                            new ushort[]
                                {
                                    176, 496,
                                    1328, 240, 1520,
                                    16, 656, 528,
                                    560, 1136, 48
                                }
                    };
                // The DeviceSoftwareInfo is a new object built from the six fields of the matched
                // entry. uint.Parse converts the all-digit HardwareId, so "77010008" becomes
                // 77010008.
                this.DlcDevice = new Device(
                    nodeNumber,
                    interfaceDlcDevice,
                    DeviceType.ModulusDlc,
                    new DeviceSoftwareInfo(dlcInfo.Name, dlcInfo.Id, dlcInfo.Version, dlcInfo.HardwareId, dlcInfo.Date, dlcInfo.FilePath),
                    SoftwareStatus.UpToDate,
                    new NodeInformation
                        {
                            BootMonitorVersion = "1.0.0.1",
                            EchoString = true,
                            Firmware = true,
                            HardwareNumber = uint.Parse(dlcInfo.HardwareId),
                            Name = dlcInfo.Name,
                            NodeNumber = nodeNumber,
                            SoftwareNumber = dlcInfo.Id,
                            SoftwareVersion = dlcInfo.Version
                        });

                // One internal device, of type ModulusCalDoorInclino at node 10. Its
                // NodeInformation also reports node 10, and it is marked UpToDate like the DLC.
                var internalDevices = new List<IRpcDevice>
                                         {
                                             new Device(
                                                 10,
                                                 new NodeProxyMock { InterfaceEntries = new ushort[] { 16, 208, 1296 } },
                                                 DeviceType.ModulusCalDoorInclino,
                                                 new DeviceSoftwareInfo(calInfo.Name, calInfo.Id, calInfo.Version, calInfo.HardwareId, calInfo.Date, calInfo.FilePath),
                                                 SoftwareStatus.UpToDate,
                                                 new NodeInformation
                                                     {
                                                         BootMonitorVersion = "1.0.1.14",
                                                         EchoString = true,
                                                         Firmware = true,
                                                         HardwareNumber = uint.Parse(calInfo.HardwareId),
                                                         Name = calInfo.Name,
                                                         NodeNumber = 10,
                                                         SoftwareNumber = calInfo.Id,
                                                         SoftwareVersion = calInfo.Version
                                                     })
                                         };
                // The list holds a single device; the XSR204/M mock leaves it and the DLC device
                // as built here.
                this.InternalDevices = internalDevices;
            }
        }
    }
}
