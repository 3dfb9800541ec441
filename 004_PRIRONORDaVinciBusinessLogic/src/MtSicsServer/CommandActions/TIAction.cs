/*
 * Answers the TI command by taring the balance at once and then reporting the tare weight, or by
 * sending a one-letter code instead. Execute checks the arguments first, then whether a tare is
 * possible, and only then calls the tare strategy. The strategy's result or exception is mapped
 * onto a response sent through the sender.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Core;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class TIAction : ISicsCommandAction
    {
        private readonly ITareStrategy _tareStrategy;

        public TIAction(ITareStrategy tareStrategy)
        {
            _tareStrategy = tareStrategy.ThrowIfNull("tareStrategy");
        }

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("TI", 1);

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // TI takes no arguments, so any argument yields L and the tare strategy is never
            // touched.
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            if (!_tareStrategy.IsTarePossible)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            try
            {
                // GetTare is read after TareImmediately, so the weight reported is the tare just
                // set. A true result gives S and false gives D, both with that weight. Exceptions
                // of the two types caught below, from either call, become codes; any other
                // exception propagates.
                var result = _tareStrategy.TareImmediately();
                var tare = _tareStrategy.GetTare();
                var tareWeight = tare.TareWeight;
                var tareResult = result ? "S" : "D";
                responseSender.Invoke(CommandDescriptor.CommandName,
                                      SicsResponseArgument.CreateForTareValue(tareResult, tareWeight));
            }
            catch (OperationRefusedException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
            catch (OutOfLimitException e)
            {
                // Minimum maps to -, and every other Limit value maps to +.
                if (e.Limit == Limit.Minimum)
                {
                    responseSender.Invoke(CommandDescriptor.CommandName, "-");
                }
                else
                {
                    responseSender.Invoke(CommandDescriptor.CommandName, "+");
                }
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
