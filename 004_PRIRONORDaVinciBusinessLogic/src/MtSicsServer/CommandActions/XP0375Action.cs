/*
 * Reads or sets the position feet variant stored in the loadcell settings, which are resolved from
 * the service locator on every call. With no arguments it answers "A n", where n is the option
 * number 0 to 6. With one integer argument from 0 to 6 it stores the matching variant and answers
 * "A". Every other input answers "L". Several Spectra and loadcell settings exceptions during the
 * read become "I".
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    public class XP0375Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XP0375Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0375");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Resolved per call from the service locator instead of being passed in through a
            // constructor.
            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // Stays "L" for two or more arguments and for an argument that is not an integer.
            var answer = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                // Keeps 0 for any variant the switch does not list.
                int optionNumber = 0;
                try
                {
                    switch (settings.PositionFeetVariant)
                    {
                        case PositionFeetVariant.Option0: optionNumber = 0; break;
                        case PositionFeetVariant.Option1: optionNumber = 1; break;
                        case PositionFeetVariant.Option2: optionNumber = 2; break;
                        case PositionFeetVariant.Option3: optionNumber = 3; break;
                        case PositionFeetVariant.Option4: optionNumber = 4; break;
                        case PositionFeetVariant.Option5: optionNumber = 5; break;
                        case PositionFeetVariant.Option6: optionNumber = 6; break;
                    }

                    // For example, Option3 produces "A 3".
                    answer = new StringBuilder("A ")
                        .Append(optionNumber).ToString();
                }
                catch (SpectraOperationFailedException)
                {
                    // Only the exception types listed here become "I"; others propagate to the
                    // caller.
                    answer = "I";
                }
                catch (SpectraTimeoutException)
                {
                    answer = "I";
                }
                catch (LoadcellSettingsInvalidParamException)
                {
                    answer = "I";
                }
                catch (LoadcellSettingsOperationRefusedException)
                {
                    answer = "I";
                }
                catch (LoadcellSettingsOperationRefusedLftException)
                {
                    answer = "I";
                }
                catch (LoadcellSettingsNotStoredException)
                {
                    answer = "I";
                }
            }
            else if (arguments.Count == 1)
            {
                // A null result (not a number) skips the block, so the answer stays "L".
                int? optionNumber = NumberHelper.ParseInt(arguments[0]);
                if (optionNumber != null)
                {
                    // "A" is set first and reverted to "L" by the default case. For example, 7 or
                    // -1 gives "L" and leaves the setting unchanged.
                    answer = "A";
                    // The setter calls run outside any try, so exceptions they throw are not
                    // turned into "I".
                    switch (optionNumber.Value)
                    {
                        case 0: settings.PositionFeetVariant = PositionFeetVariant.Option0; break;
                        case 1: settings.PositionFeetVariant = PositionFeetVariant.Option1; break;
                        case 2: settings.PositionFeetVariant = PositionFeetVariant.Option2; break;
                        case 3: settings.PositionFeetVariant = PositionFeetVariant.Option3; break;
                        case 4: settings.PositionFeetVariant = PositionFeetVariant.Option4; break;
                        case 5: settings.PositionFeetVariant = PositionFeetVariant.Option5; break;
                        case 6: settings.PositionFeetVariant = PositionFeetVariant.Option6; break;
                        default: answer = "L"; break;
                    }
                }
            }

            responseSender.Invoke(XP0375Descriptor.CommandName, answer);
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XP0375Descriptor;
            }
        }
    }
}
