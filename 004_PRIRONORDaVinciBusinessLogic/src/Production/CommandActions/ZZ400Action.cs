/*
 * Handles ZZ400, which takes no arguments and replies "A" followed by the dosing module's coupling
 * position. Any argument is rejected with a warning log and an "L" reply, without querying the
 * service.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class ZZ400Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ400", "ZZ", 3);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ400Action));
        private readonly IDosingModuleService _dosingModuleService;

        public ZZ400Action(IDosingModuleService dosingModuleService)
        {
            _dosingModuleService = dosingModuleService.ThrowIfNull(nameof(dosingModuleService));
        }

        #region ISicsCommandAction Members

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Checking the arguments first means a malformed command never reaches the dosing
            // module service.
            if (command.ParseArgumentList().Any())
            {
                Logger.Warn("Execute() Cannot execute command. Unexpected number of parameters.");
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            float couplerPosition = _dosingModuleService.GetCouplingPosition();
            // The invariant culture keeps the float's decimal separator as '.' whatever the host
            // locale. For example, 12.5 is sent as "A 12.5", with a single space between the two
            // fields.
            string argumentParameters = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                "A", couplerPosition);

            responseSender.Invoke(CommandDescriptor.CommandName, argumentParameters);
        }

        #endregion
    }
}
