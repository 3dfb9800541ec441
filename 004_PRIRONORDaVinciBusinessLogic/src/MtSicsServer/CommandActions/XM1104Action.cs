/*
 * Handles a SICS command that reads or sets the serial numbers of attached hardware modules.
 * Execute checks the arguments through ValidateAndGetArguments, which turns the protocol device
 * number into a DeviceType that is installed right now. If a serial number was given, control goes
 * to SetSerialNumber; otherwise it goes to GetSerialNumber. A write happens only when the value
 * changes, and it runs in a lock transaction scope together with an audit trail entry. A read
 * without a device reports every installed module, one response per module. The client gets "L"
 * for bad arguments and "I" when there is no device or the configuration service refuses.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Devices.Engineering;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    public class XM1104Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor CommandDescriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM1104");

        /// <summary>
        /// Length limit handed to TryGetString for the second argument, so a serial number longer
        /// than 12 characters makes the command answer "L".
        /// </summary>
        public const int MaxLengthSerialNumber = 12;

        private readonly IDeviceConfigurationService _deviceConfigurationService;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IAuditTrailService _auditTrailService;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        public XM1104Action(
            IDeviceConfigurationService deviceConfigurationService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IAuditTrailService auditTrailService)
        {
            _deviceConfigurationService = deviceConfigurationService.ThrowIfNull("deviceConfigurationService");
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _auditTrailService = auditTrailService.ThrowIfNull("auditTrailService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            DeviceType? device;
            string serialNumber;
            // With no arguments both outputs stay null and the call still returns true, which
            // leads to the read-all branch below.
            if (!ValidateAndGetArguments(command, out device, out serialNumber))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // serialNumber is only non-null when two arguments were parsed. In that case
            // ValidateAndGetArguments has already returned false unless a device was resolved, so
            // this guard does not trigger through that path.
            if (serialNumber != null)
            {
                if (!device.HasValue)
                {
                    throw new InvalidOperationException("Device not set");
                }

                SetSerialNumber(responseSender, device.Value, serialNumber);
            }
            else
            {
                // A null device here means the command had no arguments, so GetSerialNumber
                // searches every known module.
                GetSerialNumber(responseSender, device);
            }
        }

        private void SetSerialNumber(
            CommandSender responseSender,
            DeviceType device,
            string serialNumber)
        {
            try
            {
                var oldSerialNumber = _deviceConfigurationService.GetSerialNumber(device);
                // When the serial number is unchanged, nothing is written and nothing is audited,
                // but the command is still acknowledged with "A".
                if (oldSerialNumber != serialNumber)
                {
                    // The write and the audit entry share one scope. Complete is reached only when
                    // both calls return; an exception leaves the scope disposed without Complete.
                    using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                    {
                        var serialNumberParameter = new AuditTrailParameter("{ServiceAuditTrailParameterSerialNumber}", oldSerialNumber, serialNumber);
                        // The action key is built from the DeviceType name; for example
                        // CarrierPuck gives
                        // "{ServiceAuditTrailActionCarrierPuckSerialNumberChanged}".
                        var actionDescription = new AuditTrailEntry("{ServiceAuditTrailAction" + device + "SerialNumberChanged}", ActionType.Change, new[] { serialNumberParameter });

                        _deviceConfigurationService.SetSerialNumber(device, serialNumber);
                        _auditTrailService.AddEntry(actionDescription);

                        transactionScope.Complete();
                    }
                }

                responseSender.Invoke(CommandDescriptor.CommandName, "A");
            }
            catch (DeviceConfigurationCommandNotSupportedException)
            {
                // Only this exception type is turned into "I"; any other exception leaves Execute.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        private void GetSerialNumber(
            CommandSender responseSender,
            DeviceType? deviceType)
        {
            List<DeviceType> devices = new List<DeviceType>();

            if (deviceType.HasValue)
            {
                // Normal case: device parameter in SICS command
                devices.Add(deviceType.Value);
            }
            else
            {
                // SICS command without device-parameter
                // Search available device with serial number
                foreach (var deviceWithSerialNumber in EnumHelper.GetValues<DevicesWithSerialNumber>())
                {
                    // The enum values are walked in the order EnumHelper.GetValues returns them,
                    // and only modules whose mapped DeviceType is installed are kept. A
                    // DosingModule contributes at most one entry, Bottom or Top.
                    var mappedDeviceType = GetDeviceTypeIfDeviceAvailable(deviceWithSerialNumber);
                    if (mappedDeviceType.HasValue)
                    {
                        devices.Add(mappedDeviceType.Value);
                    }
                }
            }

            if (!devices.Any())
            {
                // No argument was given and no serial-numbered module is installed.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            try
            {
                for (var deviceIndex = 0; deviceIndex < devices.Count; deviceIndex++)
                {
                    var device = devices[deviceIndex];

                    var serialNumber = _deviceConfigurationService.GetSerialNumber(device);

                    // Every line but the last is marked "B" and the final one "A". For three
                    // devices the client receives B, B, A.
                    var responseArgument = (deviceIndex == devices.Count - 1) ? "A" : "B";

                    SendSuccessResponse(responseSender, responseArgument, device, serialNumber);
                }
            }
            catch (DeviceConfigurationCommandNotSupportedException)
            {
                // If the service fails partway through, the "B" lines already sent stay sent and
                // "I" follows them.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        private static void SendSuccessResponse(
            CommandSender responseSender,
            string responseArgument,
            DeviceType device,
            string serialNumber)
        {
            // Maps the DeviceType back to its protocol number. Both dosing-module positions report
            // the same DosingModule number.
            var deviceWithSerialNumber = ConvertToDeviceWithSerialNumber(device);
            if (!deviceWithSerialNumber.HasValue)
            {
                throw new InvalidOperationException("Unknown device.");
            }

            // Gives, for example, A 2 "SN01" for the last device when its protocol number is 2 and
            // its serial is SN01. The invariant culture keeps the number format independent of the
            // machine locale.
            var response = string.Format(
                CultureInfo.InvariantCulture,
                @"{0} {1} ""{2}""",
                responseArgument,
                (int)deviceWithSerialNumber.Value,
                serialNumber);

            responseSender.Invoke(CommandDescriptor.CommandName, response);
        }

        private bool ValidateAndGetArguments(SicsCommand command, out DeviceType? device, out string serialNumber)
        {
            device = null;
            serialNumber = null;

            // Zero arguments is a read of all modules, one is a read of a single module, and two
            // is a write. More than two is rejected.
            IList<string> argumentList = command.ParseArgumentList();
            if (argumentList.Count == 0)
            {
                // No argument is valid.
                return true;
            }

            if (argumentList.Count > 2)
            {
                return false;
            }

            // First argument: device
            DevicesWithSerialNumber deviceWithSerialNumber;
            // The first argument must parse as a DevicesWithSerialNumber value.
            if (!command.TryGetEnumArgument(0, out deviceWithSerialNumber))
            {
                return false;
            }

            // A valid module number whose hardware is not installed answers "L", not "I".
            device = GetDeviceTypeIfDeviceAvailable(deviceWithSerialNumber);
            if (!device.HasValue)
            {
                return false;
            }

            // Second argument: serial number
            if (argumentList.Count == 2)
            {
                string tempSerialNumber;
                // The second argument is the new serial number, limited to MaxLengthSerialNumber
                // characters.
                if (!command.TryGetString(1, MaxLengthSerialNumber, out tempSerialNumber))
                {
                    return false;
                }

                serialNumber = tempSerialNumber;
            }

            return true;
        }

        /// <summary>
        /// Maps a protocol module number to the DeviceType that represents it, or returns null when
        /// that hardware is absent. For DosingModule the bottom module wins when both Bottom and
        /// Top are installed.
        /// </summary>
        private DeviceType? GetDeviceTypeIfDeviceAvailable(DevicesWithSerialNumber deviceWithSerialNumber)
        {
            // Takes a fresh list of AvailableDevices on every call. In the read-all path this
            // means one query per enum value.
            var availableDevices = _deviceConfigurationService.AvailableDevices.ToList();

            switch (deviceWithSerialNumber)
            {
                case DevicesWithSerialNumber.DosingLift:
                    if (availableDevices.Contains(DeviceType.CarrierPuck))
                    {
                        return DeviceType.CarrierPuck;
                    }

                    return null;

                case DevicesWithSerialNumber.DosingModule:
                    if (availableDevices.Contains(DeviceType.DosingModuleBottom))
                    {
                        return DeviceType.DosingModuleBottom;
                    }

                    if (availableDevices.Contains(DeviceType.DosingModuleTop))
                    {
                        return DeviceType.DosingModuleTop;
                    }

                    return null;

                case DevicesWithSerialNumber.SampleChanger:
                    if (availableDevices.Contains(DeviceType.ModulusSampleChanger))
                    {
                        return DeviceType.ModulusSampleChanger;
                    }

                    return null;

                case DevicesWithSerialNumber.Mcp:
                    if (availableDevices.Contains(DeviceType.ModulusMcp))
                    {
                        return DeviceType.ModulusMcp;
                    }

                    return null;
            }

            return null;
        }

        /// <summary>
        /// Reverse of GetDeviceTypeIfDeviceAvailable, but without the availability check. Any
        /// DeviceType not listed throws NotSupportedException rather than returning null.
        /// </summary>
        private static DevicesWithSerialNumber? ConvertToDeviceWithSerialNumber(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.CarrierPuck:
                    return DevicesWithSerialNumber.DosingLift;

                case DeviceType.DosingModuleBottom:
                case DeviceType.DosingModuleTop:
                    return DevicesWithSerialNumber.DosingModule;

                case DeviceType.ModulusSampleChanger:
                    return DevicesWithSerialNumber.SampleChanger;

                case DeviceType.ModulusMcp:
                    return DevicesWithSerialNumber.Mcp;
            }

            throw new NotSupportedException("Device is not supported.");
        }
    }
}
