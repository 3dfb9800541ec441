/*
 * Answers the I14 information query by listing up to six text fields for each numbered system of
 * the balance, with the field chosen by an info index from 0 to 5. Each Execute call first
 * renumbers the systems: the bridge is 1 and the terminal 2, followed by supported internal bridge
 * devices, the ionizer module, the sample changer and attached peripherals, in that order.
 * Argument checking and dispatch both rely on this numbering, which is kept in instance fields.
 * With no arguments every info index is sent for every system, with one argument one info index is
 * sent for all systems, and with two arguments one info index is sent for one system. Rows are
 * tagged B, except the row for the last system of the final info index, which is tagged A.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Base;
    using Base.Ioc;
    using BusinessLogic.Antistatic;
    using BusinessLogic.Application;
    using BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using BusinessLogic.Peripherals;
    using BusinessLogic.ResourceAccess.SampleChanger;
    using Devices.Bridge;
    using Devices.Engineering;
    using Devices.Loadcell;
    using Devices.Peripherals;
    using Devices.SerialRpcDevice;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.MtRpc.Node;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Defines the implementation of SICS command 'I14'.
    /// </summary>
    public class I14Action : ISicsCommandAction
    {
        /// <summary>
        /// Fixed system numbers. The bridge and terminal always take 1 and 2, and the numbering in
        /// UpdateDeviceIndeces continues from 3.
        /// </summary>
        private const int BridgeSystemIndex = 1;
        private const int TerminalSystemIndex = 2;

        /// <summary>
        /// Highest info index, so valid indices run from 0 to 5. Each index selects one field in
        /// the Send*Response switches: name, model designation, software id, software version,
        /// serial number, and a sixth field that only bridge and terminal fill.
        /// </summary>
        private const int MaxInfoIndex = 5;

        private static readonly ILog Log = LogManager.GetLogger(typeof(I14Action));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("I14", 2);

        /// <summary>
        /// Ordered list of the system numbers that are currently valid. UpdateDeviceIndeces
        /// rebuilds it on every call, and its order is the order in which rows are sent.
        /// </summary>
        private readonly List<int> _allSystemIndeces = new List<int> { BridgeSystemIndex, TerminalSystemIndex };
        private readonly IAntistaticService _antistaticService;
        /// <summary>
        /// Maps system numbers from 3 upward to the internal bridge device type each one stands
        /// for.
        /// </summary>
        private readonly Dictionary<int, DeviceType> _deviceTypes = new Dictionary<int, DeviceType>();
        private readonly IDeviceConfigurationService _deviceConfigurationService;
        private readonly IPeripheralManager _peripheralManager;
        /// <summary>
        /// Maps system numbers from _peripheralSystemIndex upward to the attached peripheral each
        /// one stands for.
        /// </summary>
        private readonly Dictionary<int, IPeripheral> _peripherals = new Dictionary<int, IPeripheral>();
        private readonly ISampleChangerService _sampleChangerService;

        /// <summary>
        /// Zero means no ionizer module is present. System numbers start at 1, so zero never
        /// matches a listed system.
        /// </summary>
        private int _internalIonizerSystemIndex;

        /// <summary>
        /// First number available to peripherals. It is set even when no peripheral is attached,
        /// and SendInfoIndexResponse treats every number at or above it as a peripheral.
        /// </summary>
        private int _peripheralSystemIndex;

        /// <summary>
        /// Zero means no sample changer is available, so this value never matches a listed system.
        /// </summary>
        private int _sampleChangerSystemIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="I14Action"/> class.
        /// </summary>
        public I14Action(ISampleChangerService sampleChangerService, PRIRONOR.DaVinci.Base.ResourceManagement.IResourceManager<IAntistaticService> antistaticServiceResourceManager, IPeripheralManager peripheralManager, IDeviceConfigurationService deviceConfigurationService)
        {
            // The antistatic service stays null when no resource manager is given.
            // UpdateDeviceIndeces then assigns no number to the ionizer.
            this._antistaticService = antistaticServiceResourceManager == null ? null : antistaticServiceResourceManager.ReadOnlyResource;
            this._sampleChangerService = sampleChangerService;
            this._peripheralManager = peripheralManager;
            this._deviceConfigurationService = deviceConfigurationService;
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor => CommandDescriptor;

        /// <summary>
        /// Rebuilds the system numbering from the current hardware state, resetting all three
        /// collections and all three index fields first. Example: two supported internal devices
        /// get 3 and 4, an available ionizer gets 5, an available sample changer gets 6, and two
        /// attached peripherals get 7 and 8, with _peripheralSystemIndex set to 7. Without the
        /// ionizer and sample changer the peripherals would start at 5 instead, so numbers shift
        /// between calls when the hardware changes.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void UpdateDeviceIndeces()
        {
            var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
            var systemIndex = 3;
            this._allSystemIndeces.Clear();
            this._deviceTypes.Clear();
            this._peripherals.Clear();
            this._internalIonizerSystemIndex = 0;
            this._sampleChangerSystemIndex = 0;
            this._peripheralSystemIndex = 0;

            this._allSystemIndeces.Add(BridgeSystemIndex);
            this._allSystemIndeces.Add(TerminalSystemIndex);

            // Only the device types listed below get a number and all other internal devices are
            // skipped. Numbers are handed out in the order in which the bridge enumerates its
            // devices.
            foreach (var internalDevice in bridgeInfo.InternalDevicesInfo)
            {
                switch (internalDevice.DeviceType)
                {
                    case DeviceType.MagnusCellConnector:
                    case DeviceType.MagnusWeighingDisplay:
                    case DeviceType.PreciousInclinometer:
                    case DeviceType.ModulusCalDoorInclino:
                    case DeviceType.ModulusDosingLift:
                    case DeviceType.ModulusPowderDosing:
                    case DeviceType.ModulusLiquidDosing:
                    case DeviceType.ModulusRfidSmartSample:
                    case DeviceType.ModulusTopDoor:
                    case DeviceType.ModulusInnerDoor:
                    case DeviceType.ModulusPeltier:
                    case DeviceType.PolyBase:
                        this._deviceTypes.Add(systemIndex, internalDevice.DeviceType);
                        this._allSystemIndeces.Add(systemIndex);
                        systemIndex++;
                        break;
                }
            }

            if (this._antistaticService != null && this._antistaticService.IsAntistaticModuleAvailable)
            {
                this._internalIonizerSystemIndex = systemIndex;
                this._allSystemIndeces.Add(this._internalIonizerSystemIndex);
                systemIndex++;
            }

            if (this._sampleChangerService != null && this._sampleChangerService.IsSampleChangerAvailable)
            {
                this._sampleChangerSystemIndex = systemIndex;
                this._allSystemIndeces.Add(this._sampleChangerSystemIndex);
                systemIndex++;
            }

            // Set before the loop so it marks the start of the peripheral range even when nothing
            // is attached. Detached peripherals get no number and leave no gap.
            this._peripheralSystemIndex = systemIndex;
            if (this._peripheralManager != null)
            {
                foreach (var peripheral in this._peripheralManager.Peripherals)
                {
                    if (peripheral.IsAttached)
                    {
                        this._peripherals.Add(systemIndex, peripheral);
                        this._allSystemIndeces.Add(systemIndex);
                        systemIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Short name sent for info index 0. It covers the same device types that
        /// UpdateDeviceIndeces numbers and returns an empty string for any other type.
        /// </summary>
        private static string GetDeviceName(DeviceInfo deviceInfo)
        {
            switch (deviceInfo.DeviceType)
            {
                case DeviceType.MagnusCellConnector:
                    return "CellConnector";
                case DeviceType.ModulusCalDoorInclino:
                    return "CalDoorInclino";
                case DeviceType.MagnusWeighingDisplay:
                    return "WeighingDisplay";
                case DeviceType.ModulusDosingLift:
                    return "DosingLift";
                case DeviceType.ModulusInnerDoor:
                    return "InnerDoor";
                case DeviceType.ModulusPeltier:
                    return "Peltier";
                case DeviceType.ModulusRfidSmartSample:
                    return "RfidSmartSample";
                case DeviceType.ModulusTopDoor:
                    return "TopDoor";
                case DeviceType.PreciousInclinometer:
                    return "Inclinometer";
                case DeviceType.ModulusLiquidDosing:
                    return "LiquidDosing";
                case DeviceType.ModulusPowderDosing:
                    return "PowderDosing";
                case DeviceType.PolyBase:
                    return "MCP-R";
            }

            return string.Empty;
        }

        /// <summary>
        /// Model designation sent for info index 1. Only the two dosing types have one; every other
        /// type yields an empty string.
        /// </summary>
        private static string GetDeviceModelDesignation(DeviceInfo deviceInfo)
        {
            switch (deviceInfo.DeviceType)
            {
                case DeviceType.ModulusLiquidDosing:
                    return "QLX3";
                case DeviceType.ModulusPowderDosing:
                    return "Q3";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first internal device of the given type, or null if the bridge no longer
        /// reports one. If two devices share a type, both of their system numbers resolve to this
        /// first entry.
        /// </summary>
        private static DeviceInfo GetDevice(DeviceType deviceType)
        {
            var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
            var deviceInfo = bridgeInfo.InternalDevicesInfo.FirstOrDefault(info => info.DeviceType == deviceType);

            return deviceInfo;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            try
            {
                // Renumbering comes first because argument validation checks the requested system
                // number against the freshly built list.
                UpdateDeviceIndeces();
                var arguments = command.ParseArgumentList();
                if (arguments.Count == 0)
                {
                    if (IsSupportedApplicationOperationState())
                    {
                        this.SendFullInformation(responseSender, this._allSystemIndeces);
                    }
                    else
                    {
                        responseSender.Invoke(command.CommandName, "I");
                    }

                    return;
                }

                int infoIndex;
                bool explicitSystemInfo;
                var systemIndeces = new List<int>();
                // A wrong argument count, non-integer input or an out-of-range number all produce
                // a single L reply.
                if (!this.TryParseArguments(arguments, systemIndeces, out infoIndex, out explicitSystemInfo))
                {
                    responseSender.Invoke(command.CommandName, "L");
                    return;
                }

                // isEndResponse is true, so the row for the last requested system carries A. When
                // a system number is given, only that one row is sent.
                this.SendInfoIndexResponse(true, infoIndex, systemIndeces, explicitSystemInfo, responseSender);
            }
            catch (SpectraOperationFailedException exception)
            {
                // A SpectraOperationFailedException raised while reading device data is logged and
                // answered with I. Any rows sent before the failure remain sent.
                Log.Error("Failed to retrieve balance information.", exception);
                responseSender.Invoke(command.CommandName, "I");
            }
        }

        /// <summary>
        /// Returns true when no IDaVinciApplication is registered, so the command still runs
        /// without an application. Otherwise execution is allowed only in the User, Service, LabX,
        /// BridgeError and PairingError states.
        /// </summary>
        private static bool IsSupportedApplicationOperationState()
        {
            IDaVinciApplication daVinciApplication;
            if (!ServiceLocator.Default.TryGetInstance(out daVinciApplication))
            {
                    return true;
            }

            var operationState = daVinciApplication.OperationState;

            var supportedApplicationState = operationState == OperationState.User ||
                                            operationState == OperationState.Service ||
                                            operationState == OperationState.LabX ||
                                            operationState == OperationState.BridgeError ||
                                            operationState == OperationState.PairingError;
            if (!supportedApplicationState)
            {
                Log.DebugFormat("Command not executed because of unsupported operation state {0}.", operationState);
            }

            return supportedApplicationState;
        }

        /// <summary>
        /// infoIndex must parse as an invariant-culture integer from 0 to 5. With one argument, all
        /// current system numbers are copied into systemIndeces and explicitSystemInfo stays false.
        /// With two, the second must be one of the current numbers (for example, 9 is rejected when
        /// only 1 to 6 exist), and explicitSystemInfo becomes true.
        /// </summary>
        private bool TryParseArguments(IList<string> argumentList, List<int> systemIndeces, out int infoIndex, out bool explicitSystemInfo)
        {
            infoIndex = 0;
            explicitSystemInfo = false;

            if (argumentList.Count < 1 || argumentList.Count > 2)
            {
                Log.Error("Expected 1 or 2 arguments.");
                return false;
            }

            try
            {
                infoIndex = int.Parse(argumentList[0], CultureInfo.InvariantCulture);
                if (infoIndex < 0 || infoIndex > MaxInfoIndex)
                {
                    Log.Error("InfoIndex is out of range.");
                    return false;
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                Log.Error("InfoIndex is not an integer.", exception);
                return false;
            }

            if (argumentList.Count == 1)
            {
                systemIndeces.AddRange(this._allSystemIndeces);
                return true;
            }

            try
            {
                // Set before parsing, but Execute uses it only when the method returns true.
                explicitSystemInfo = true;
                var systemIndex = int.Parse(argumentList[1], CultureInfo.InvariantCulture);
                if (!this._allSystemIndeces.Contains(systemIndex))
                {
                    Log.Error("SystemIndex is out of range.");
                    return false;
                }

                systemIndeces.Add(systemIndex);
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                Log.Error("SystemIndex is not an integer.", exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends rows grouped by info index: every system for index 0, then every system for index
        /// 1, and so on up to 5. That gives six rows per system, and only the last row of index 5
        /// can be tagged A.
        /// </summary>
        private void SendFullInformation(CommandSender responseSender, IList<int> includedSystemIndeces)
        {
            for (var infoIndex = 0; infoIndex <= MaxInfoIndex; infoIndex++)
            {
                var isEndResponse = infoIndex == MaxInfoIndex;
                this.SendInfoIndexResponse(isEndResponse, infoIndex, includedSystemIndeces, false, responseSender);
            }
        }

        /// <summary>
        /// Dispatches each requested system number to its response method. The tests run in order:
        /// bridge, terminal, ionizer, sample changer, then any number at or above
        /// _peripheralSystemIndex, and everything else is an internal device from _deviceTypes. The
        /// ionizer and sample changer numbers lie below the peripheral range, so they must be
        /// tested before the range check.
        /// </summary>
        private void SendInfoIndexResponse(bool isEndResponse, int infoIndex, IList<int> includedSystemIndeces, bool isExplicitlyRequired, CommandSender sender)
        {
            for (var index = 0; index < includedSystemIndeces.Count; index++)
            {
                // The operation state is re-checked before every row, so a state change in the
                // middle of a listing ends the output with a single I.
                if (!IsSupportedApplicationOperationState())
                {
                    sender.Invoke(CommandDescriptor.CommandName, "I");
                    return;
                }

                var systemIndex = includedSystemIndeces[index];
                // Example: three systems with isEndResponse true give B, B, A; with isEndResponse
                // false all three rows are B.
                var responseType = isEndResponse && index == includedSystemIndeces.Count - 1 ? "A" : "B";

                if (systemIndex == BridgeSystemIndex)
                {
                    SendBridgeInfoResponse(responseType, infoIndex, isExplicitlyRequired, sender);
                }
                else if (systemIndex == TerminalSystemIndex)
                {
                    SendTerminalInfoResponse(responseType, infoIndex, sender);
                }
                else if (systemIndex == this._internalIonizerSystemIndex)
                {
                    this.SendInternalIonizerResponse(responseType, infoIndex, sender);
                }
                else if (systemIndex == this._sampleChangerSystemIndex)
                {
                    this.SendSampleChangerResponse(responseType, infoIndex, sender);
                }
                else if (systemIndex >= this._peripheralSystemIndex)
                {
                    IPeripheral peripheral;
                    // A number in the peripheral range that has no entry produces no row.
                    if (this._peripherals.TryGetValue(systemIndex, out peripheral))
                    {
                        SendPeripheralResponse(responseType, systemIndex, infoIndex, peripheral, sender);
                    }
                }
                else
                {
                    // Any number below the peripheral range that is not 1, 2, the ionizer or the
                    // sample changer was added to _deviceTypes by UpdateDeviceIndeces.
                    var deviceType = this._deviceTypes[systemIndex];
                    var deviceInfo = GetDevice(deviceType);

                    // A device that the bridge no longer reports produces no row.
                    if (deviceInfo != null)
                    {
                        this.SendDeviceInfoResponse(responseType, systemIndex, infoIndex, deviceInfo, deviceType, sender);
                    }
                }
            }
        }

        /// <summary>
        /// Terminal fields come from TypeDataSettings and the product software info, and the row
        /// always carries system number 2.
        /// </summary>
        private static void SendTerminalInfoResponse(string responseType, int infoIndex, CommandSender sender)
        {
            string content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    content = "Terminal";
                    break;
                case 1:
                    content = TypeDataSettings.TerminalModelDesignation;
                    break;
                case 2:
                    content = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>().Id;
                    break;
                case 3:
                    content = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>().Version;
                    break;
                case 4:
                    content = TypeDataSettings.TerminalSerialNumber;
                    break;
                case 5:
                    content = TypeDataSettings.TerminalTdnr;
                    break;
            }

            SendCommand(responseType, infoIndex, TerminalSystemIndex, content, sender);
        }

        private static void SendBridgeInfoResponse(string responseType, int infoIndex, bool isExplicitlyRequired, CommandSender sender)
        {
            var errorIsNotified = RespondWhenBridgeError(isExplicitlyRequired, sender);
            if (errorIsNotified)
            {
                return;
            }

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var bridgeType = loadcellSettings.BridgeType;
            var bridgeSerial = loadcellSettings.BridgeSerialNumber;
            var bridgeTdnr = loadcellSettings.BridgeTdnr;
            var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
            // The software version and id come from the DLC device info. They are null if that
            // info or its software info is missing.
            var bridgeSoftware = GetSoftwareVersion(bridgeInfo.DlcDeviceInfo);
            var bridgeId = GetDlcId(bridgeInfo.DlcDeviceInfo);
            var content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    content = "Bridge";
                    break;
                case 1:
                    content = bridgeType;
                    break;
                case 2:
                    content = bridgeId;
                    break;
                case 3:
                    content = bridgeSoftware;
                    break;
                case 4:
                    content = bridgeSerial;
                    break;
                case 5:
                    content = bridgeTdnr;
                    break;
            }

            SendCommand(responseType, infoIndex, BridgeSystemIndex, content, sender);
        }

        /// <summary>
        /// Builds the fields for numbered internal bridge devices. Index 5 sends no value.
        /// </summary>
        private void SendDeviceInfoResponse(string responseType, int systemIndex, int infoIndex, DeviceInfo deviceInfo, DeviceType deviceType, CommandSender sender)
        {
            var content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    content = GetDeviceName(deviceInfo);
                    break;
                case 1:
                    content = GetDeviceModelDesignation(deviceInfo);
                    break;
                case 2:
                    content = deviceInfo.SoftwareInfo.Id;
                    break;
                case 3:
                    content = deviceInfo.SoftwareInfo.Version;
                    break;
                case 4:
                    // The serial number from the device configuration service takes precedence
                    // when that service lists this device type. Otherwise the serial reported in
                    // the bridge's device info is used.
                    content = this._deviceConfigurationService != null && this._deviceConfigurationService.AvailableDevices.Contains(deviceType)
                        ? this._deviceConfigurationService.GetSerialNumber(deviceType)
                        : deviceInfo.SerialNumber;
                    break;
                case 5:
                    content = null;
                    break;
            }

            SendCommand(responseType, infoIndex, systemIndex, content, sender);
        }

        /// <summary>
        /// The ionizer row reuses the bridge serial number and the DLC software id and version. It
        /// has no model designation and no value for index 5.
        /// </summary>
        private void SendInternalIonizerResponse(string responseType, int infoIndex, CommandSender sender)
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var ionizerSerial = loadcellSettings.BridgeSerialNumber;
            var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
            var ionizerSoftware = GetSoftwareVersion(bridgeInfo.DlcDeviceInfo);
            var ionizerId = GetDlcId(bridgeInfo.DlcDeviceInfo);
            var content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    content = "IonizerModule";
                    break;
                case 1:
                    content = null;
                    break;
                case 2:
                    content = ionizerId;
                    break;
                case 3:
                    content = ionizerSoftware;
                    break;
                case 4:
                    content = ionizerSerial;
                    break;
                case 5:
                    content = null;
                    break;
            }

            SendCommand(responseType, infoIndex, this._internalIonizerSystemIndex, content, sender);
        }

        /// <summary>
        /// Sample changer fields are a fixed name and designation, the software id and version only
        /// when the service has device info, and the serial number stored under
        /// DeviceType.DeviceUnderTest.
        /// </summary>
        private void SendSampleChangerResponse(string responseType, int infoIndex, CommandSender sender)
        {
            string content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    content = "SampleChanger";
                    break;
                case 1:
                    content = "QS3";
                    break;
                case 2:
                    if (this._sampleChangerService.DeviceInfo != null)
                    {
                        content = this._sampleChangerService.DeviceInfo.SoftwareInfo.Id;
                    }

                    break;
                case 3:
                    if (this._sampleChangerService.DeviceInfo != null)
                    {
                        content = this._sampleChangerService.DeviceInfo.SoftwareInfo.Version;
                    }

                    break;
                case 4:
                    content = this._deviceConfigurationService.GetSerialNumber(DeviceType.DeviceUnderTest);
                    break;
                case 5:
                    content = null;
                    break;
            }

            SendCommand(responseType, infoIndex, this._sampleChangerSystemIndex, content, sender);
        }

        /// <summary>
        /// Only USB RPC peripherals that have node information supply a software number, version
        /// and serial. For other peripherals, and for index 5, the content stays an empty string.
        /// </summary>
        private static void SendPeripheralResponse(string responseType, int systemIndex, int infoIndex, IPeripheral peripheral, CommandSender sender)
        {
            NodeInformation nodeInformation = null;
            var rpcPeripheral = peripheral as IUsbRpcPeripheral;
            if (rpcPeripheral != null && rpcPeripheral.NodeInformation != null)
            {
                nodeInformation = rpcPeripheral.NodeInformation;
            }

            var content = string.Empty;
            switch (infoIndex)
            {
                case 0:
                    // The name is the declared name of the peripheral type, obtained through
                    // ValueTranslator.
                    content = Helpers.ValueTranslator.DeclaredName(peripheral.PeripheralType).ToString();
                    break;
                case 1:
                    content = peripheral.ModelDesignation;
                    break;
                case 2:
                    if (nodeInformation != null)
                    {
                        content = nodeInformation.SoftwareNumber;
                    }

                    break;
                case 3:
                    if (nodeInformation != null)
                    {
                        content = nodeInformation.SoftwareVersion;
                    }

                    break;
                case 4:
                    if (nodeInformation != null)
                    {
                        content = nodeInformation.SerialNumber;
                    }

                    break;
            }

            SendCommand(responseType, infoIndex, systemIndex, content, sender);
        }

        private static bool RespondWhenBridgeError(bool isExplicitlyRequired, CommandSender sender)
        {
            IDaVinciApplication daVinciApplication;
            if (ServiceLocator.Default.TryGetInstance(out daVinciApplication))
            {
                if (daVinciApplication.OperationState == OperationState.BridgeError)
                {
                    if (isExplicitlyRequired)
                    {
                        sender.Invoke(CommandDescriptor.CommandName, "I");
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats one row as response type, info index, system number and quoted content. For
        /// example, the terminal name row becomes B 0 2 "Terminal".
        /// </summary>
        private static void SendCommand(string responseType, int infoIndex, int systemIndex, string infoContent, CommandSender sender)
        {
            sender.Invoke(CommandDescriptor.CommandName, StringHelper.Format("{0} {1} {2} \"{3}\"", responseType, infoIndex, systemIndex, infoContent));
        }

        /// <summary>
        /// Returns null when the device info or its software info is missing.
        /// </summary>
        private static string GetSoftwareVersion(DeviceInfo deviceInfo)
        {
            if (deviceInfo != null && deviceInfo.SoftwareInfo != null)
            {
                return deviceInfo.SoftwareInfo.Version;
            }

            return null;
        }

        /// <summary>
        /// Same null handling as GetSoftwareVersion, but returns the software id.
        /// </summary>
        private static string GetDlcId(DeviceInfo deviceInfo)
        {
            if (deviceInfo != null && deviceInfo.SoftwareInfo != null)
            {
                return deviceInfo.SoftwareInfo.Id;
            }

            return null;
        }
    }
}
