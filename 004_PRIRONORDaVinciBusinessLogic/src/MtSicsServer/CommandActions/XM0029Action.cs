/*
 * Answers a SICS query for past hardware-temperature adjustments that passed. It accepts zero or
 * one argument, and the optional argument is an integer limit on how many entries to fetch. Each
 * adjustment becomes one response carrying its history arguments, and a final Ack closes the
 * sequence. A wrong argument count or a non-integer argument produces a single error response and
 * nothing else.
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
    /// An action to query history for hardware temperature.
    /// </summary>
    public class XM0029Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor XM0029Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0029");

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            // Too many arguments are rejected before the service is resolved, so the caller gets
            // exactly one error response and no Ack.
            if (arguments.Count > 1)
            {
                responseSender(XM0029Descriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            int? lastTestsCount = null;
            if (arguments.Count == 1)
            {
                // ParseInt yields null for text that is not an integer, and that null is reported
                // as an argument error rather than treated as no limit.
                lastTestsCount = NumberHelper.ParseInt(arguments[0]);
                if (lastTestsCount == null)
                {
                    responseSender(XM0029Descriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                    return;
                }
            }

            var service = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            // With no argument the limit falls back to int.MaxValue, so "XM0029" with no arguments
            // passes int.MaxValue while "XM0029 5" passes 5.
            var passedHardwareTemperatureAdjustments = service.FilterNewestPassedAdjustmentsByType(
                new[] { AdjustmentType.HardwareTemperature }, lastTestsCount ?? int.MaxValue);

            foreach (var adjustment in passedHardwareTemperatureAdjustments)
            {
                var adjustmentResponse = new AdjustmentHistoryEntry(adjustment);
                responseSender(XM0029Descriptor.CommandName, adjustmentResponse.HistoryCommandArguments);
            }

            // The Ack follows every entry and is sent even when no adjustment matched, so the
            // caller can tell the list is finished.
            responseSender(XM0029Descriptor.CommandName, SicsStatus.Ack);
        }

        /// <summary>
        /// Gets the command descriptor this action is bound to.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return XM0029Descriptor; }
        }
    }
}
