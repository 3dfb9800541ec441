/*
 * Produces the command's response arguments for an internal linearity adjustment, so no positions
 * or loads are reported. Only AdjustingInFactoryMode gets a true flag with zero load. Taring, the
 * three transitions and the two sub-states all get the two-argument base overload with false.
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
    public class UserInternal3PtFineLin1ResponseSender : AdjustmentResponseSender
    {
        public UserInternal3PtFineLin1ResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // The result instruction is empty because the adjustment uses no external positions.
            ResultLoadInstruction = String.Empty;
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AdjustingInFactoryMode:
                    // This is the only state here that returns a true flag, with an empty position
                    // string and zero load.
                    return GetResponseArguments(true, String.Empty, 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition3:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition2:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustingInLinearitySubState:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustVolatilizeSubState:
                    // Six states share this false answer without a load value. The order of these
                    // case labels has no effect.
                    return GetResponseArguments(false, String.Empty);
            }

            // States not listed, such as BeginTransitionPosition4, produce an empty string.
            return String.Empty;
        }
    }
}
