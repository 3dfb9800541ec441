/*
 * Turns adjustment states of the FactoryStandardCal command into response argument text through
 * the inherited GetResponseArguments overloads; any state not listed gets an empty string.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class FactoryStandardCalResponseSender : AdjustmentResponseSender
    {
        public FactoryStandardCalResponseSender(string commandName, CommandSender responseSender) : base(commandName, responseSender)
        {
        }

        protected override string GetResponseArguments(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                // The plain and InUser variants of the 500 load state give the same answer: true,
                // second argument "0" and a zero value.
                case AdjustmentState.At500Load:
                case AdjustmentState.At500LoadInUser:
                    return GetResponseArguments(true,
                        "0",
                        0.0M);

                // These states share the false, empty-string answer whether or not they are InUser
                // variants.
                case AdjustmentState.At300Load:
                case AdjustmentState.At300LoadInUser:
                case AdjustmentState.AdjustmentError:
                case AdjustmentState.AbortedTimeout:
                    return GetResponseArguments(false,
                        string.Empty);

                // Differs from At500Load only in passing "1" and the nominal weight instead of
                // zero; the weight is converted through double before becoming decimal.
                case AdjustmentState.AtDeferredAdjInCal500:
                    return GetResponseArguments(true,
                        "1",
                        (decimal) (double) NominalLoad.Weight);

                default:
                    return string.Empty;
            }
        }
    }
}
