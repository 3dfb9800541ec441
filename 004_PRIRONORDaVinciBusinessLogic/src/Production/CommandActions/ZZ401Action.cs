/*
 * Handles ZZ401, which takes no arguments and replies "A" followed by the build date string
 * returned by the dosing module service. Any argument is rejected with a warning log and an "L"
 * reply, and the service is then not queried.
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
    public class ZZ401Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ401", "ZZ", 3);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ401Action));
        private readonly IDosingModuleService _dosingModuleService;

        public ZZ401Action(IDosingModuleService dosingModuleService)
        {
            _dosingModuleService = dosingModuleService.ThrowIfNull(nameof(dosingModuleService));
        }

        #region ISicsCommandAction Members

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The argument check comes before the service query, so a malformed command never
            // reaches the dosing module.
            if (command.ParseArgumentList().Any())
            {
                Logger.Warn("Execute() Cannot execute command. Unexpected number of parameters.");
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            string buildDate = _dosingModuleService.QueryBuildDate();
            // The service string is inserted unchanged between double quotes after "A" and a
            // space. Unlike ZZ400's number, it is wrapped in quotes rather than sent bare.
            string argumentParameters = string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\"",
                "A", buildDate);

            responseSender.Invoke(CommandDescriptor.CommandName, argumentParameters);
        }

        #endregion
    }
}
