using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    /// <summary>
    /// Adjustment status message helper class to compose Adjust message for I2/M1
    /// </summary>
    public class UserInternalCalResponseSender : AdjustmentResponseSender
    {
        /// <param name="commandName">Original PRIRONOR-SICS command name</param>
        /// <param name="responseSender">The actual response sender. For unsolicited responses, this will be null</param>
        public UserInternalCalResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // This reply carries no load instruction.
            ResultLoadInstruction = string.Empty;
        }

        protected override string GetResponseArguments(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                // Only Done reports true and passes 0.1; the other overload is used without that
                // value.
                case AdjustmentState.Done:       // user adjust done -  note from SICS spec: =true if feature 1 invoked, otherwise false
                    return GetResponseArguments(true, string.Empty, 0.1M);
                // All four failure states share one reply, so the caller cannot tell them apart
                // from the arguments.
                case AdjustmentState.Canceled:
                case AdjustmentState.AbortedTimeout:
                case AdjustmentState.IdReject:
                case AdjustmentState.Failed:
                    return GetResponseArguments(false, string.Empty);
            }

            // Any other state, such as one still in progress, yields no arguments.
            return string.Empty;
        }
    }
}
