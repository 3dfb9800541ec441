/*
 * Produces the command's response arguments for a single-position external calibration. Taring and
 * the start of the linearity sub-state report an empty position "0" with zero load, and the first
 * transition reports position "1" with the full nominal weight.
 */
using System;
using PRIRONOR.DaVinci.Base.Adapters;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.MtSics.Base;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class FactoryExternalCalResponseSender : AdjustmentResponseSender
    {
        public FactoryExternalCalResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // The result instruction ends with the single position unloaded.
            ResultLoadInstruction = "0";
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustingInLinearitySubState:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                    return GetResponseArguments(true, "0", 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                    // The full nominal weight is used because only one position exists. A 500 g
                    // nominal gives 500.
                    return GetResponseArguments(true, "1", (decimal)NominalLoad.Weight);
            }

            // AdjustingInFactoryMode is not handled here, so it produces an empty string like
            // every other unlisted state.
            return String.Empty;
        }
    }
}
