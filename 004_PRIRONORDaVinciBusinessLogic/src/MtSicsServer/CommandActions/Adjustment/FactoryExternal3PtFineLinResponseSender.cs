/*
 * Produces the command's response arguments at each step of a two-position external linearity
 * adjustment. Each handled state maps to a busy flag, a two-term position string and a load
 * derived from NominalLoad, passed to the base class three-argument GetResponseArguments.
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
    public class FactoryExternal3PtFineLinResponseSender : AdjustmentResponseSender
    {
        public FactoryExternal3PtFineLinResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // The result instruction has two terms, the same shape as the position strings below;
            // the sequence ends with both terms back at zero.
            ResultLoadInstruction = "0+0";
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            // The load is the nominal weight times the share of nonzero terms. With a 200 g
            // nominal, "1+0" gives 100, "1+2" gives 200 and "0+2" gives 100, so position 1 is
            // removed before position 2.
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AdjustingInFactoryMode:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustingInLinearitySubState:
                    return GetResponseArguments(true, "0+0", 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                    return GetResponseArguments(true, "1+0", (decimal)NominalLoad.Weight / 2.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition2:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustVolatilizeSubState:
                    return GetResponseArguments(true, "1+2", (decimal)NominalLoad.Weight);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition3:
                    return GetResponseArguments(true, "0+2", (decimal)NominalLoad.Weight / 2.0m);
            }

            // States not listed above produce an empty string.
            return String.Empty;
        }
    }
}
