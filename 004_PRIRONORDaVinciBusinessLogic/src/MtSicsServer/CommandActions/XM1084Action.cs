/*
 * Reads or writes five loadcell weighing settings through the XM1084 SICS command: weighing mode,
 * environment mode, value release mode, automatic zero drift compensation and readability. With no
 * arguments, the current ServiceWeighingSettings are loaded and sent back as an Accepted response
 * followed by the five values. With exactly five arguments, the settings are loaded, each argument
 * is parsed and checked against what the injected ILoadcellSettings reports as available, and the
 * settings are saved only when all five pass. Writes run inside a ServiceAuditTrailUserScope and
 * queries do not, while any other argument count is answered with Invalid.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    #pragma warning disable 1591

    /// <summary>
    /// Configures the loadcell weighing settings e.g. weighing mode, environment mode etc. The service decides on their availability
    /// according to the loadcell capabilities.
    /// </summary>
    public class XM1084Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM1084Action));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1084");

        /// <summary>
        /// Matches the five argument positions 0 to 4 read by the TryModify methods; the only other
        /// accepted count is zero, which means a query.
        /// </summary>
        private const int RequiredArgsCount = 5;

        /// <summary>
        /// Supplies the allowed values for each setting and is only read here, while the values
        /// themselves live in ServiceWeighingSettings.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        //---------------------------------------------------------------------------------------------------

        public XM1084Action(ILoadcellSettings loadcellSettings)
        {
            loadcellSettings.ThrowIfNull("loadcellSettings");

            _loadcellSettings = loadcellSettings;
        }

        //---------------------------------------------------------------------------------------------------

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        //---------------------------------------------------------------------------------------------------

        /// <summary>
        /// Reads or changes the given command's parameters according to the given settings.
        /// </summary>
        /// <remarks>
        /// Executes the given SICS command. If the command comes without parameters, the settings are taken
        /// and responded through the given SICS response sender. If the command comes with parameters, the
        /// settings are changed and the command is responded with an accept.
        /// </remarks>
        /// <param name="command">SICS command to be handled.</param>
        /// <param name="responseSender">Invoker for responding the resulting value after the handling.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            int argCount = command.ParseArgumentList().Count;

            // Counts such as 1 or 4 are rejected before any argument is parsed, so a partial write
            // never touches the settings.
            if (argCount != 0 && argCount != RequiredArgsCount)
            {
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }

            if (argCount == 0)
            {
                QuerySettings(responseSender);
                return;
            }

            // We need the user impersonation here since through TWIN, we are not logged in, but need to log our change under a valid username.
            using (new ServiceAuditTrailUserScope())
            {
                // The scope covers both the argument checks and the Save inside ChangeSettings.
                ChangeSettings(command, responseSender);
            }
        }

        //---------------------------------------------------------------------------------------------------

        /// <summary>
        /// Does the settings modifying through the given command's parameters.
        /// </summary>
        /// <param name="command">SICS command to be handled.</param>
        /// <param name="settings">Settings to be modified.</param>
        /// <returns>Whether the modifying was successful.</returns>
        protected bool TryModifySettings(SicsCommand command, ServiceWeighingSettings settings)
        {
            // The && chain stops at the first failing check, in argument order 0 to 4. For
            // example, a valid weighing mode with an unsupported environment mode sets
            // WeighingMode on the settings object, skips the last three checks and returns false;
            // because ChangeSettings saves only on true, that partial change is discarded.
            return TryModifyWeighingMode(command, settings) && TryModifyEnvironmentMode(command, settings) &&
                   TryModifyValueReleaseMode(command, settings) && TryModifyAutomaticZeroDriftCompensation(command, settings) &&
                   TryModifyReadability(command, settings);
        }

        //---------------------------------------------------------------------------------------------------

        private void QuerySettings(CommandSender responseSender)
        {
            ServiceWeighingSettings settings = ServiceWeighingSettings.FromSettings();

            // Values are written in the same order as the arguments of a write: the enums as their
            // underlying number through a ushort cast in invariant culture, and the zero drift
            // flag as "1" or "0".
            string response = new SicsCommandBuilder()
                .AddArgument(SicsCommandResult.Accepted)
                .AddArgument(((ushort)settings.WeighingMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(((ushort)settings.EnvironmentMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(((ushort)settings.ValueReleaseMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(settings.AutomaticZeroDriftCompensation ? "1" : "0")
                .AddArgument(((ushort)settings.Readability).ToString(CultureInfo.InvariantCulture))
                .BuildArguments();

            responseSender.Invoke(Descriptor.CommandName, response);
        }

        private void ChangeSettings(SicsCommand command, CommandSender responseSender)
        {
            // Loads the current values first, so each TryModify method overwrites fields on an
            // object that already holds them; the zero drift check compares against this loaded
            // value.
            ServiceWeighingSettings settings = ServiceWeighingSettings.FromSettings();

            var modifySucceeded = TryModifySettings(command, settings);
            
            if (modifySucceeded)
            {
                // Save is reached only after all five arguments were accepted, so an Invalid reply
                // leaves the stored settings unchanged.
                settings.Save();
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Accepted);
            }
            else
            {
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
            }
        }

        private bool TryModifyWeighingMode(SicsCommand command, ServiceWeighingSettings settings)
        {
            WeighingMode weighingMode;

            // A value that does not parse as a WeighingMode fails here, and one that parses but is
            // not in AvailableWeighingModes fails at the next check; both cases give only a debug
            // log and a false result.
            if (!command.TryGetEnumArgument(0, out weighingMode))
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'WM' specified.");
                return false;
            }

            if (!_loadcellSettings.AvailableWeighingModes.Contains(weighingMode))
            {
                Logger.Debug("ChangeSettings() unsupported 'WM' parameter value specified.");
                return false;
            }

            settings.WeighingMode = weighingMode;

            return true;
        }

        private bool TryModifyEnvironmentMode(SicsCommand command, ServiceWeighingSettings settings)
        {
            EnvironmentMode environmentMode;

            // Applies the same two-step check as the weighing mode, here to argument 1 and the
            // environment modes the loadcell offers.
            if (!command.TryGetEnumArgument(1, out environmentMode))
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'EC' specified.");
                return false;
            }

            if (!_loadcellSettings.AvailableEnvironmentModes.Contains(environmentMode))
            {
                Logger.Debug("ChangeSettings() unsupported 'EC' parameter value specified.");
                return false;
            }

            settings.EnvironmentMode = environmentMode;

            return true;
        }

        private bool TryModifyValueReleaseMode(SicsCommand command, ServiceWeighingSettings settings)
        {
            ValueReleaseMode valueReleaseMode;

            // Argument 2 is checked against AvailableValueReleaseModes in the same way.
            if (!command.TryGetEnumArgument(2, out valueReleaseMode))
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'WVR' specified.");
                return false;
            }

            if (!_loadcellSettings.AvailableValueReleaseModes.Contains(valueReleaseMode))
            {
                Logger.Debug("ChangeSettings() unsupported 'WVR' parameter value specified.");
                return false;
            }

            settings.ValueReleaseMode = valueReleaseMode;

            return true;
        }

        private bool TryModifyAutomaticZeroDriftCompensation(SicsCommand command, ServiceWeighingSettings settings)
        {
            bool automaticZeroDriftCompensation;

            if (!command.TryGetBoolArgument(3, out automaticZeroDriftCompensation))
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'AZ' specified.");
                return false;
            }

            // A non-switchable loadcell still accepts the value it already has. With the current
            // setting true, argument true passes while argument false is rejected; when the
            // loadcell is switchable, either value is taken.
            if (settings.AutomaticZeroDriftCompensation != automaticZeroDriftCompensation &&
                !_loadcellSettings.IsAutomaticZeroDriftSwitchable)
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'AZ' specified (automatic zero drift is not switchable).");
                return false;
            }

            settings.AutomaticZeroDriftCompensation = automaticZeroDriftCompensation;

            return true;
        }

        private bool TryModifyReadability(SicsCommand command, ServiceWeighingSettings settings)
        {
            Readability readability;

            // Argument 4 is the last in the chain, so it is only parsed when the four earlier
            // settings were accepted.
            if (!command.TryGetEnumArgument(4, out readability))
            {
                Logger.Debug("ChangeSettings() invalid parameter value for 'RD' specified.");
                return false;
            }

            if (!_loadcellSettings.AvailableReadabilities.Contains(readability))
            {
                Logger.Debug("ChangeSettings() unsupported 'RD' parameter value specified.");
                return false;
            }

            settings.Readability = readability;

            return true;
        }
    }
}
