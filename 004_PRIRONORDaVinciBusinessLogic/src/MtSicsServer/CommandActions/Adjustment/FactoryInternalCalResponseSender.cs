/*
 * Produces the command's response arguments for an internal calibration. No position strings or
 * loads are reported: only the factory-mode state gets a true flag, and four later states get the
 * two-argument base overload with false.
 */
using System;
using PRIRONOR.DaVinci.Base.Adapters;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.MtSics.Base;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class FactoryInternalCalResponseSender : AdjustmentResponseSender
    {
        public FactoryInternalCalResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // The result instruction is empty because no external positions are involved.
            ResultLoadInstruction = String.Empty;
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AdjustingInFactoryMode:
                    // This is the only state here that passes a true flag, with an empty position
                    // string and zero load.
                    return GetResponseArguments(true, String.Empty, 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustingInLinearitySubState:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustVolatilizeSubState:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                    // These states use the two-argument overload with false and pass no load
                    // value.
                    return GetResponseArguments(false, String.Empty);
            }

            // Any other state produces an empty string.
            return String.Empty;
        }
    }
}
