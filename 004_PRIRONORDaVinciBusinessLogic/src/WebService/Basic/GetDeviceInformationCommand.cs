/*
 * Builds a device information snapshot for the web service from the injected settings, door,
 * peripheral and device configuration services, plus the static TypeDataSettings and
 * SystemSettings. Execute fills one DeviceInfo by calling private helpers, each of which reads its
 * source independently and turns it into contract types. Empty or missing text values come back as
 * "---", and missing collections come back as empty arrays. The response outcome is always
 * Success. A failure inside a helper, such as the module lookup exception in GetModules,
 * propagates out of Execute instead of being turned into an error outcome.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class GetDeviceInformationCommand : SyncCommand<GetDeviceInformationRequest, GetDeviceInformationResponse>
    {
        /// <summary>
        /// Version reported for any peripheral whose software version cannot be read; see
        /// GetPeripheralVersion.
        /// </summary>
        private const string PeripheralVersionNotAvailable = "N/A";
        /// <summary>
        /// These two labels are the only possible TerminalKind values, and
        /// TypeDataSettings.IsXsrTerminal chooses between them.
        /// </summary>
        private const string ConnectedTerminalKindXsr43 = "XSR 4.3";
        private const string ConnectedTerminalKindXpr8 = "XPR 8";
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IDoorService _doorService;
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IPeripheralManager _peripheralManager;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public GetDeviceInformationCommand(IProductSoftwareInfo productSoftwareInfo, ILoadcellSettings loadcellSettings, IDoorService doorService,
            IDaVinciApplication daVinciApplication, IPeripheralManager peripheralManager, IDeviceConfigurationService deviceConfigurationService)
        {
            _productSoftwareInfo = productSoftwareInfo.ThrowIfNull("productSoftwareInfo");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _doorService = doorService.ThrowIfNull("doorService");
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _deviceConfigurationService = deviceConfigurationService.ThrowIfNull("deviceConfigurationService");
        }

        public override GetDeviceInformationResponse Execute(GetDeviceInformationRequest request)
        {
            // Each property is computed fresh on every request, so the response reflects the
            // settings and the connected hardware at call time.
            var deviceInfo = new DeviceInfo
            {
                BalanceInfo = GetBalanceInfo(),
                MaximumBalanceCapacity = _loadcellSettings.TotalRange.Range.Maximum,
                Readabilities = GetBalanceResolutions(),
                TerminalKind = TypeDataSettings.IsXsrTerminal ? ConnectedTerminalKindXsr43 : ConnectedTerminalKindXpr8,
                NumberOfVerifiedLftDigits = GetNumberOfVerifiedDigits(),
                DraftShields = GetDraftShields(),
                Licenses = new string[0],
                Peripherals = GetPeripherals(),
                Modules = GetModules()
            };

            return new GetDeviceInformationResponse { DeviceInfo = deviceInfo, Outcome = WebServiceContracts.Responses.Outcome.Success };
        }

        private BalanceInfo GetBalanceInfo()
        {
            // BridgeError is treated as a disconnected balance, so every bridge-side value below
            // shows "---". Terminal-side values such as TerminalSerialNumber and the service dates
            // are still reported.
            var balanceDisconnected = _daVinciApplication.OperationState == OperationState.BridgeError;
            // The battery date is only formatted when the balance is connected. The final
            // null-or-empty check below also covers the case where the formatted date is empty.
            var nextBatteryChange = balanceDisconnected ? "---" : _loadcellSettings.NextBatteryChangeDate.ToDateString();
            return new BalanceInfo
            {
                BalanceType = balanceDisconnected || string.IsNullOrEmpty(_loadcellSettings.BalanceModelDesignation) ? "---" : _loadcellSettings.BalanceModelDesignation,
                BalanceId = string.IsNullOrEmpty(SystemSettings.Balance.BalanceId) ? "---" : SystemSettings.Balance.BalanceId,
                SystemVersion = string.IsNullOrEmpty(_productSoftwareInfo.Version) ? "---" : _productSoftwareInfo.Version,
                BridgeSerialNumber = balanceDisconnected || string.IsNullOrEmpty(_loadcellSettings.BridgeSerialNumber) ? "---" : _loadcellSettings.BridgeSerialNumber,
                TerminalSerialNumber = string.IsNullOrEmpty(TypeDataSettings.TerminalSerialNumber) ? "---" : TypeDataSettings.TerminalSerialNumber,
                LoadcellId = balanceDisconnected || string.IsNullOrEmpty(_loadcellSettings.LoadcellId) ? "---" : _loadcellSettings.LoadcellId,
                BridgeTdnr = balanceDisconnected || string.IsNullOrEmpty(_loadcellSettings.BridgeTdnr) ? "---" : _loadcellSettings.BridgeTdnr,
                TerminalTdnr = string.IsNullOrEmpty(TypeDataSettings.TerminalTdnr) ? "---" : TypeDataSettings.TerminalTdnr,
                LastService = TypeDataSettings.Service.LastServiceDate.HasValue ? TypeDataSettings.Service.LastServiceDate.Value.ToDateString() : "---",
                NextService = TypeDataSettings.Service.NextServiceDate.HasValue ? TypeDataSettings.Service.NextServiceDate.Value.ToDateString() : "---",
                NextBatteryChange = balanceDisconnected || string.IsNullOrEmpty(nextBatteryChange) ? "---" : nextBatteryChange
            };
        }

        /// <summary>
        /// Produces one "readability plus unit" string per balance range, coarsest step first.
        /// </summary>
        private string[] GetBalanceResolutions()
        {
            // Scales 1 down by ten for each digit of BalancePrecision. For example, a precision of
            // 3 gives 1 → 0.1 → 0.01 → 0.001, and a precision of 0 leaves it at 1.
            decimal minimalReadability = 1;
            for (byte i = 0; i < _loadcellSettings.BalancePrecision; i++)
            {
                minimalReadability = minimalReadability / 10;
            }

            // The total range always comes first. Fine ranges are added only when the list is
            // non-null.
            var balanceRanges = new List<BalanceRange> { _loadcellSettings.TotalRange };
            if (_loadcellSettings.FineRanges != null)
            {
                balanceRanges.AddRange(_loadcellSettings.FineRanges);
            }

            // Sorting by Step, largest first, orders the output from the coarsest to the finest
            // readability.
            balanceRanges = balanceRanges.OrderByDescending(range => range.Step).ToList();

            var resolutions = new List<string>();
            foreach (BalanceRange balanceRange in balanceRanges)
            {
                if (balanceRange.Range.Minimum >= _loadcellSettings.TotalRange.Range.Minimum ||
                    balanceRange.Range.Maximum <= _loadcellSettings.TotalRange.Range.Maximum)
                {
                    // For example, a step of 5 with a minimal readability of 0.001 gives 0.005,
                    // which is then followed by the definition unit's string.
                    var resolution = minimalReadability*balanceRange.Step;
                    var formattedResolution = StringHelper.Format(
                        "{0}{1}", resolution, WeightUnitStringMapper.GetStringValue(_loadcellSettings.DefinitionUnit));
                    resolutions.Add(formattedResolution);
                }
            }

            return resolutions.ToArray();
        }
        
        /// <summary>
        /// Maps each available door to a DraftShield. A null door list yields an empty array.
        /// </summary>
        private DraftShield[] GetDraftShields()
        {
            if (_doorService.AvailableDoors == null)
            {
                return new List<DraftShield>().ToArray();
            }

            return _doorService.AvailableDoors.Select(door => new DraftShield
                {
                    DraftId = ((ushort)door).ToString(CultureInfo.InvariantCulture),
                    Description = door.Description()
                }).ToArray();
        }

        /// <summary>
        /// Returns one entry per peripheral known to the manager, or an empty array when the
        /// manager's list is null.
        /// </summary>
        private PeripheralInfo[] GetPeripherals()
        {
            if (_peripheralManager.Peripherals == null)
            {
                return new List<PeripheralInfo>().ToArray();
            }

            return _peripheralManager.Peripherals.Select(peripheral => new PeripheralInfo
                    {
                        Name = peripheral.Name,
                        PeripheralType = BasicServiceTypeConverter.ToContract(peripheral.PeripheralType),
                        Version = GetPeripheralVersion(peripheral)
                    }).ToArray();
        }

        private ModuleInfo[] GetModules()
        {
            // Fixed table pairing a hardware id with the module name reported to clients. The
            // output keeps this order, but only for the entries whose device type is configured.
            var internalModules = new[]
            {
                new InternalModuleInfo("77003027", "PowderDosing"),
                new InternalModuleInfo("77003030", "LiquidDosing"),
                new InternalModuleInfo("77003026", "SampleChanger"),
                new InternalModuleInfo("77003038", "MCP-R")
            };

            var moduleInfos = new List<ModuleInfo>();
            foreach (InternalModuleInfo module in internalModules)
            {
                var hardwareId = module.HardwareId;
                var deviceType = DeviceTypes.FromHardwareId(hardwareId);
                // Modules whose device type is not in AvailableDevices are silently left out of
                // the result.
                if (_deviceConfigurationService.AvailableDevices.Contains(deviceType))
                {
                    // The hardware id is compared with string.Equals, which is ordinal and
                    // case-sensitive.
                    var deviceSoftwareInfo = _productSoftwareInfo.DeviceSoftware.FirstOrDefault(info => info.HardwareId.Equals(hardwareId));
                    if (deviceSoftwareInfo == null)
                    {
                        // A configured device without a matching software entry aborts the whole
                        // GetDeviceInformation request. It does not merely skip the module.
                        throw new InvalidOperationException("HardwareId not found in ProductSoftwareInfo");
                    }

                    var serialNumber = _deviceConfigurationService.GetSerialNumber(deviceType);
                    var firmwareVersion = deviceSoftwareInfo.Version;
                    var moduleInfo = new ModuleInfo
                    {
                        Name = module.ModuleName,
                        SerialNumber = serialNumber,
                        FirmwareVersion = firmwareVersion
                    };
                    moduleInfos.Add(moduleInfo);
                }
            }

            return moduleInfos.ToArray();
        }

        /// <summary>
        /// Derives the decimal place count from BalanceResolution and passes it with the definition
        /// unit to WeightHelper. The contract expects an array, so the single result is wrapped in
        /// a one-element array.
        /// </summary>
        private int[] GetNumberOfVerifiedDigits()
        {
            int decimalPlaces = ValidationHelper.GetDecimalPlaceCount(_loadcellSettings.BalanceResolution);
            int verifiedDigits = WeightHelper.CalculateLftVerifiedDigits(decimalPlaces, _loadcellSettings.DefinitionUnit);
            var numberOfVerifiedDigits = new[] { verifiedDigits };
            return numberOfVerifiedDigits;
        }

        /// <summary>
        /// Only a UsbRpcPeripheral with NodeInformation reports a real software version. Every
        /// other peripheral type, and a USB RPC peripheral without node information, gets "N/A".
        /// </summary>
        private static string GetPeripheralVersion(IPeripheral peripheral)
        {
            var usbRpcPeripheral = peripheral as UsbRpcPeripheral;
            if (usbRpcPeripheral != null)
            {
                if (usbRpcPeripheral.NodeInformation == null)
                {
                    return PeripheralVersionNotAvailable;
                }

                return usbRpcPeripheral.NodeInformation.SoftwareVersion;
            }

            return PeripheralVersionNotAvailable;
        }

        /// <summary>
        /// Immutable pair used only by the GetModules table.
        /// </summary>
        private class InternalModuleInfo
        {
            public InternalModuleInfo(string hardwareId, string moduleName)
            {
                HardwareId = hardwareId;
                ModuleName = moduleName;
            }

            public string HardwareId { get; private set; }

            public string ModuleName { get; private set; }
        }
    }
}
