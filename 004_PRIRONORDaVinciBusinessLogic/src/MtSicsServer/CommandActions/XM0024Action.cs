/*
 * Handles the XM0024 command, which either reports the device's available restart modes or
 * restarts the device in a requested mode. With no argument it replies "A" followed by the mode
 * mask from IDeviceService. With one unsigned argument it passes that value to
 * IDeviceService.Restart and maps that call's two exceptions to "L" and "I". It then uses bits 0
 * and 1 of the mode to decide whether the terminal itself must also reboot through the power
 * control service. More than one argument, or an argument that does not parse as an unsigned
 * number, is answered with "L".
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XM0024Action : SicsCommandActionBase
    {
        #region Constants

        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0024Action));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0024");

        /// <summary>
        /// Bit positions within the restart mode: bit 0 selects a restart with the boot monitor and
        /// bit 1 a firmware restart, and either one makes Execute reboot the terminal.
        /// </summary>
        private const int RestartWithBootMonitorBit = 0;
        private const int RestartFirmwareBit = 1;

        #endregion

        #region Fields

        private readonly IDeviceService _deviceService;

        #endregion

        #region Constructors

        public XM0024Action(IDeviceService deviceService)
        {
            _deviceService = ParameterHelper.ThrowIfNull(deviceService, "deviceService");
        }

        #endregion

        public override void Execute(PRIRONOR.Spectra.MtSics.Core.SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Count > 1)
            {
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            if (command.ParseArgumentList().Count == 0)
            {
                uint restartOptions = _deviceService.GetAvailableRestartModes();
                responseSender.Invoke(Descriptor.CommandName, StringHelper.Format("{0} {1}",
                    "A",
                    restartOptions.ToString(CultureInfo.InvariantCulture)));
                return;
            }

            uint restartMode;
            if (!command.TryGetUInt32Argument(0, out restartMode))
            {
                Logger.Debug("Invalid number specified");
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            try
            {
                _deviceService.Restart(restartMode);
            }
            catch (DeviceInvalidParamException)
            {
                 responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }
            catch (DeviceUnknownErrorException)
            {
                 responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }

            // After a successful restart, only mode 0 produces a reply here, and it goes out under
            // the I4 command name with the terminal serial number in double quotes, as A
            // "<serial>".
            if (restartMode == 0)
            {
                responseSender.Invoke(I4Action.I4Descriptor.CommandName, "A " + @"""" + TypeDataSettings.TerminalSerialNumber + @"""");
            }
            
            // The uint is cast to int only for the bit tests; for example, mode 1, 2 or 3 reboots
            // the terminal, while mode 0 or 4 does not.
            if (IsTerminalRebootRequired((int)restartMode))
            {
                Reboot();
            }
        }

        private static bool IsTerminalRebootRequired(int mode)
        {
            return IsRestartWithBootMonitorRequested(mode) ||
                   IsRestartFirmwareRequested(mode);
        }

        private static bool IsRestartWithBootMonitorRequested(int mode)
        {
            return (mode & (1 << RestartWithBootMonitorBit)) > 0;
        }

        private static bool IsRestartFirmwareRequested(int mode)
        {
            return (mode & (1 << RestartFirmwareBit)) > 0;
        }

        public override SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        private static void Reboot()
        {
            OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>().Reboot();
        }
    }
}
