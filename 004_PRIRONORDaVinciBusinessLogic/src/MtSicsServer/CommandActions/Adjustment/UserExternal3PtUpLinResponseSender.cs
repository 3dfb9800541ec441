/*
 * Produces the command's response arguments for a two-position external linearity adjustment that
 * only loads upward. Taring reports "0+0" with no load, and the first and second transitions add
 * positions 1 and 2, reaching the full nominal weight.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Adapters;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.MtSics.Base;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pt")]
    public class UserExternal3PtUpLinResponseSender : AdjustmentResponseSender
    {
        public UserExternal3PtUpLinResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // Unlike the factory variants, the result instruction leaves both positions loaded.
            // This matches the last step below, which never unloads.
            ResultLoadInstruction = "1+2";
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            // The load is the nominal weight times the share of nonzero terms. With a 200 g
            // nominal, "1+0" gives 100 and "1+2" gives 200. AdjustingInFactoryMode is not handled
            // here.
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                    return GetResponseArguments(true, "0+0", 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                    return GetResponseArguments(true, "1+0", (decimal)NominalLoad.Weight / 2.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition2:
                    return GetResponseArguments(true, "1+2", (decimal)NominalLoad.Weight);
            }

            // Any other state produces an empty string.
            return String.Empty;
        }
    }
}
