/*
 * Maps adjustment states of the FactoryInternal3PtFineLin command to response argument text, using
 * the inherited GetResponseArguments overloads to build it.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "Pt")]
    public class FactoryInternal3PtFineLinResponseSender : AdjustmentResponseSender
    {
        public FactoryInternal3PtFineLinResponseSender(string commandName, CommandSender responseSender) : base(commandName, responseSender)
        {
        }

        /// <summary>
        /// Only At100Load uses the three-argument overload, with true, an empty string and a zero
        /// value. The six listed end states use the two-argument overload with false.
        /// </summary>
        protected override string GetResponseArguments(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.At100Load:
                    return GetResponseArguments(true,
                        string.Empty,
                        0.0M);

                case AdjustmentState.Canceled:
                case AdjustmentState.At500Load:
                case AdjustmentState.At300Load:
                case AdjustmentState.AdjustmentError:
                case AdjustmentState.AtDeferredAdjInCal500:
                case AdjustmentState.AbortedTimeout:
                    return GetResponseArguments(false,
                        string.Empty);

                // Any state not listed above gets an empty argument string, and neither base
                // overload is called for it.
                default:
                    return string.Empty;
            }
        }
    }
}
