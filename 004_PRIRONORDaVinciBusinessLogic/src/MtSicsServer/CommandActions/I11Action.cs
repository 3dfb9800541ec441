/*
 * Answers the I11 command with the balance model designation from loadcell settings, looked up in
 * the default service locator on every call. With no arguments it replies with the Ok code and the
 * designation in double quotes. If no settings are registered, or the designation is null or
 * empty, it replies "I". Any argument gives ParameterNotAccepted.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class I11Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor I11Descriptor = new SicsCommandDescriptor("I11", 2);

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Count == 0)
            {
                ILoadcellSettings loadcellSettings;
                if (ServiceLocator.Default.TryGetInstance(out loadcellSettings))
                {
                    var balanceModelDesignation = loadcellSettings.BalanceModelDesignation;
                    if (!string.IsNullOrEmpty(balanceModelDesignation))
                    {
                        // Replies use the received command's name rather than
                        // Descriptor.CommandName.
                        responseSender.Invoke(command.CommandName, SicsErrorCodes.Ok + " \"" + balanceModelDesignation + "\"");
                        return;
                    }
                    responseSender.Invoke(command.CommandName, "I");
                    return;
                }
                responseSender.Invoke(command.CommandName, "I");
                return;
            }
            responseSender.Invoke(command.CommandName, SicsErrorCodes.ParameterNotAccepted);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return I11Descriptor; }
        }
    }
}
