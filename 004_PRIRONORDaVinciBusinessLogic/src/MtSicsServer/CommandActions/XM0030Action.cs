/*
 * Answers a SICS query for past pH/EC adjustments that passed, taking both the level and the
 * module-temperature types together in one call. Zero or one argument is accepted, and the
 * optional argument is an integer limit on how many entries to fetch. Each returned adjustment is
 * sent as its own response with history arguments, followed by a closing Ack. Bad input ends the
 * command with one error response and no Ack.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to query history for ph/ec module temperature.
    /// </summary>
    public class XM0030Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor XM0030Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0030");

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            // More than one argument is refused before the adjustment service is looked up.
            if (arguments.Count > 1)
            {
                responseSender(XM0030Descriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            int? lastTestsCount = null;
            if (arguments.Count == 1)
            {
                // A non-integer argument makes ParseInt return null, which is reported as an error
                // instead of falling back to the unlimited default.
                lastTestsCount = NumberHelper.ParseInt(arguments[0]);
                if (lastTestsCount == null)
                {
                    responseSender(XM0030Descriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                    return;
                }
            }

            var service = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            // Both types go into one request, so the limit applies to the combined list, not to
            // each type separately; no argument means int.MaxValue is passed.
            var passedPhEcLevelAdjustments = service.FilterNewestPassedAdjustmentsByType(
                new[] { AdjustmentType.PhEcLevel, AdjustmentType.PhEcModuleTemperature }, lastTestsCount ?? int.MaxValue);

            foreach (var adjustment in passedPhEcLevelAdjustments)
            {
                var adjustmentResponse = new AdjustmentHistoryEntry(adjustment);
                responseSender(XM0030Descriptor.CommandName, adjustmentResponse.HistoryCommandArguments);
            }

            // The Ack is sent after the loop even when no entries were returned, marking the end
            // of the response sequence.
            responseSender(XM0030Descriptor.CommandName, SicsStatus.Ack);
        }

        /// <summary>
        /// Gets the command descriptor this action is bound to.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return XM0030Descriptor; }
        }
    }
}
