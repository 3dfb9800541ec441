/*
 * Answers XA0001. With no argument it replies "A 16 0", the same two values the one-argument form
 * acts on. The argument 16 triggers a type data reset and 0 triggers a reboot, each inside a
 * ServiceAuditTrailUserScope and each without sending a reply. Anything else, including two or
 * more arguments, gives "L".
 */
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA0001Action : ISicsCommandAction
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(XA0001Action));

        private static readonly SicsCommandDescriptor XA0001Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA0001");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                responseSender(XA0001Descriptor.CommandName,
                    string.Format(CultureInfo.InvariantCulture, "A {0} {1}", 16, 0));
                return;
            }
            else if (arguments.Count == 1)
            {
                // The scope is disposed when the block ends, including through the early returns
                // below, so the reset or reboot runs inside it.
                using (new ServiceAuditTrailUserScope())
                {
                    var resetService = ServiceLocator.Default.GetInstance<IResetService>();
                    // Text that does not parse yields no value, which matches neither case and
                    // ends in "L".
                    var arg = NumberHelper.ParseInt(arguments[0]);
                    const int TypeDataPartitionId = 16;
                    if (arg == TypeDataPartitionId)
                    {
                        // This is logged as a warning before the reset, so the log records the
                        // request even if the reset does not return.
                        Log.WarnFormat("Formatting terminal partitions {0}", arg);
                        resetService.PerformTypeDataReset();
                        // Returning here skips the "L" at the end, so no reply is sent after a
                        // reset or a reboot.
                        return;
                    }
                    if (arg == 0)
                    {
                        resetService.Reboot();
                        return;
                    }
                }
            }

            responseSender(XA0001Descriptor.CommandName, "L");
        }

        public SicsCommandDescriptor Descriptor { get { return XA0001Descriptor; } }
    }
}
