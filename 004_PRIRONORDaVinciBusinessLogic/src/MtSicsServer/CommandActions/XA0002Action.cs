/*
 * Handles the SICS command "XA0002". With no arguments, it logs a warning and asks the reset
 * service to reset the application with terminal storage formatting, inside a service audit-trail
 * user scope. With any argument, it replies "L" under the command name. The reset path sends
 * nothing through the response sender.
 */
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.AuditTrails;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.Devices.HostPc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using ServiceLocator = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA0002Action : ISicsCommandAction
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(XA0002Action));

        /// <summary>
        /// Built once per type and shared by the reply in Execute and by the Descriptor property,
        /// so both use the same command name.
        /// </summary>
        private static readonly SicsCommandDescriptor XA0002Descriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XA0002");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Even one argument skips the reset and takes the reply path.
            if (command.ParseArgumentList().Count == 0)
            {
                // The scope is disposed when the reset returns or throws.
                using (new ServiceAuditTrailUserScope())
                {
                    Log.Warn("Formatting terminal application parameter partitions");

                    ServiceLocator.Default
                        .GetInstance<IResetService>()
                        .PerformApplicationReset(ApplicationStorageFormatOptions.Terminal);
                }
            }
            else
            {
                responseSender(XA0002Descriptor.CommandName, "L");
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return XA0002Descriptor; }
        }
    }
}
