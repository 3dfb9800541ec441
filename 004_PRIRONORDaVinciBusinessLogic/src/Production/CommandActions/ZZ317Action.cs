/*
 * Handles the ZZ317 command, which reads or writes the powder-algorithm gear settings held by the
 * dosing module service. Execute chooses a path by argument count. With no arguments it lists
 * every gear, with one it lists the given gear, and with eleven it writes the given gear's
 * settings from arguments 1 to 10. Any other count, or a gear number that fails to parse or lies
 * outside 1 to the module's gear count, gets one "L" reply. Listing sends one reply per gear; a
 * write replies "A", "L" or "I" depending on how the service call ends.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class ZZ317Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ317", "ZZ", 3);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ317Action));
        private readonly IDosingModuleService _dosingModuleService;

        public ZZ317Action(IDosingModuleService dosingModuleService)
        {
            _dosingModuleService = dosingModuleService.ThrowIfNull(nameof(dosingModuleService));
        }

        #region ISicsCommandAction Members

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The gear count is queried on every call, before the argument count is checked,
            // because it bounds both the listing loop and gear-number validation.
            byte numberOfGears = _dosingModuleService.GetNumberOfPowderAlgoGears();

            // The number of arguments alone selects the branch; argument contents are checked only
            // inside each branch.
            int numberOfParameters = command.ParseArgumentList().Count;

            switch (numberOfParameters)
            {
                case 0:
                {
                    ListAllGearSettings(numberOfGears, responseSender);
                    return;
                }

                case 1:
                {
                    byte? gearNumber = GetGearNumber(numberOfGears, command);
                    if (gearNumber != null)
                    {
                        ListSpecificGearSettings(gearNumber.Value, responseSender);
                        return;
                    }

                    // Breaking out of the switch, instead of returning, falls through to the
                    // shared "L" reply after it.
                    break;
                }

                // Eleven arguments means argument 0 is the gear number and arguments 1 to 10 are
                // the new values that WriteGearSettings reads.
                case 11:
                {
                    byte? gearNumber = GetGearNumber(numberOfGears, command);
                    if (gearNumber != null)
                    {
                        WriteGearSettings(gearNumber.Value, command, responseSender);
                        return;
                    }

                    break;
                }
            }

            // Reached for any unsupported count, such as 2 or 10, and when GetGearNumber rejects
            // argument 0.
            responseSender.Invoke(CommandDescriptor.CommandName, "L");
        }

        #endregion

        /// <summary>
        /// Returns null when argument 0 is not a byte or lies outside 1 to numberOfGears, so
        /// callers need only a null check. Example: with 4 gears, "0" and "5" give null and "3"
        /// gives 3. With a count of 0, every value is rejected.
        /// </summary>
        private static byte? GetGearNumber(byte numberOfGears, SicsCommand command)
        {
            byte gearNumber;
            if (command.TryGetByteArgument(0, out gearNumber) == false)
            {
                return null;
            }

            if (gearNumber < 1 || gearNumber > numberOfGears)
            {
                return null;
            }

            return gearNumber;
        }

        private void ListSpecificGearSettings(byte gearNumber, CommandSender responseSender)
        {
            AlgoGearSetting gearSetting = _dosingModuleService.GetPowderAlgoGearSettings(gearNumber);

            // Passes true, so a single-gear listing is marked "A", like the last line of a full
            // listing.
            string argumentParameters = GetGearSettingsResponseArguments(gearSetting, true);

            responseSender.Invoke(CommandDescriptor.CommandName, argumentParameters);
        }

        private void ListAllGearSettings(byte numberOfGears, CommandSender responseSender)
        {
            // Gears are numbered from 1, matching GetGearNumber's range. With 3 gears, three
            // replies are sent, marked B, B, A. With a count of 0 the loop sends nothing.
            for (byte gearNumber = 1; gearNumber <= numberOfGears; gearNumber++)
            {
                bool isLastParameter = gearNumber == numberOfGears;
                AlgoGearSetting gearSetting = _dosingModuleService.GetPowderAlgoGearSettings(gearNumber);

                string argumentParameters = GetGearSettingsResponseArguments(gearSetting, isLastParameter);

                responseSender.Invoke(CommandDescriptor.CommandName, argumentParameters);
            }
        }

        /// <summary>
        /// Builds one reply line: the marker ("A" for the last line, otherwise "B"), the gear
        /// number, then ten values. The values follow the order WriteGearSettings reads from
        /// arguments 1 to 10. The invariant culture keeps the decimal point as '.' whatever the
        /// host locale.
        /// </summary>
        private static string GetGearSettingsResponseArguments(AlgoGearSetting gearSetting, bool isLastParameter)
        {
            string parameterArguments = new SicsCommandBuilder()
                .AddArgument(isLastParameter ? "A" : "B")
                .AddArgument(gearSetting.GearNumber.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.MaxAllowedDuration.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.MinPauseAfterMaxDuration.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.AllowedRangeForGearMinDistanceFromTarget.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.AllowedRangeForGearMaxDistanceFromTarget.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.Opening.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.Rotation.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.Puller.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.Tapper.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.NextLowerGearNumber.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .AddArgument(gearSetting.NextHigherGearNumber.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .BuildArguments();
            return parameterArguments;
        }

        private void WriteGearSettings(byte gearNumber, SicsCommand command, CommandSender responseSender)
        {
            float maxAllowedDuration;
            float minPauseAfterMaxAllowedDuration;
            float allowedRangeForGearMinDistanceFromTarget;
            float allowedRangeForGearMaxDistanceFromTarget;
            short opening;
            short rotation;
            short puller;
            short tapper;
            short nextLowerGearNumber;
            short nextHigherGearNumber;
            // The ten values are parsed in order, the first four as floats and the rest as Int16,
            // and parsing stops at the first failure. Any failure replies "L" without calling the
            // service.
            if (command.TryGetFloatArgument(1, out maxAllowedDuration) == false ||
                command.TryGetFloatArgument(2, out minPauseAfterMaxAllowedDuration) == false ||
                command.TryGetFloatArgument(3, out allowedRangeForGearMinDistanceFromTarget) == false ||
                command.TryGetFloatArgument(4, out allowedRangeForGearMaxDistanceFromTarget) == false ||
                command.TryGetInt16Argument(5, out opening) == false ||
                command.TryGetInt16Argument(6, out rotation) == false ||
                command.TryGetInt16Argument(7, out puller) == false ||
                command.TryGetInt16Argument(8, out tapper) == false ||
                command.TryGetInt16Argument(9, out nextLowerGearNumber) == false ||
                command.TryGetInt16Argument(10, out nextHigherGearNumber) == false)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // GearNumber comes from the already validated argument 0, not from the value list.
            AlgoGearSetting gearSetting = new AlgoGearSetting
            {
                GearNumber = gearNumber,
                MaxAllowedDuration = maxAllowedDuration,
                MinPauseAfterMaxDuration = minPauseAfterMaxAllowedDuration,
                AllowedRangeForGearMinDistanceFromTarget = allowedRangeForGearMinDistanceFromTarget,
                AllowedRangeForGearMaxDistanceFromTarget = allowedRangeForGearMaxDistanceFromTarget,
                Opening = opening,
                Rotation = rotation,
                Puller = puller,
                Tapper = tapper,
                NextLowerGearNumber = nextLowerGearNumber,
                NextHigherGearNumber = nextHigherGearNumber
            };

            // The service outcome sets the reply: success gives "A", an invalid parameter gives
            // "L", as for bad input, and a refusal gives "I" plus a warning log. Any other
            // exception leaves this method without a reply.
            try
            {
                _dosingModuleService.SetPowderAlgoGearSettings(gearNumber, gearSetting);
                responseSender.Invoke(CommandDescriptor.CommandName, "A");
            }
            catch (DosingModuleInvalidParamException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
            }
            catch (DosingModuleOperationRefusedException exception)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                Logger.Warn("WriteGearSettings: An exception has occurred.", exception);
            }
        }
    }
}
