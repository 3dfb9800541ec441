/*
 * Produces the command's response arguments at each step of a four-position external linearity
 * adjustment. Each handled state maps to a busy flag, a four-term position string and a load
 * derived from NominalLoad, passed to the base class three-argument GetResponseArguments. The
 * states first load positions 1 to 4 in turn and then unload them in the order 1, 4, 3.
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
    public class FactoryExternal5PtFineLinResponseSender : AdjustmentResponseSender
    {
        public FactoryExternal5PtFineLinResponseSender(string commandName, CommandSender responseSender)
            : base(commandName, responseSender)
        {
            // The result instruction has four zero terms, one for each position in the strings
            // below.
            ResultLoadInstruction = "0+0+0+0";
        }

        protected override string GetResponseArguments(PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            // Each nonzero term adds a quarter of the nominal weight. With a 400 g nominal, the
            // loading steps give 100, 200, 300 and 400, and the unloading steps "0+2+3+4",
            // "0+2+3+0" and "0+2+0+0" give 300, 200 and 100.
            switch (adjustmentState)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AdjustingInFactoryMode:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringSampleTray:
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustingInLinearitySubState:
                    return GetResponseArguments(true, "0+0+0+0", 0.0m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition1:
                    return GetResponseArguments(true, "1+0+0+0", (decimal)NominalLoad.Weight * 0.25m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition2:
                    return GetResponseArguments(true, "1+2+0+0", (decimal)NominalLoad.Weight * 0.5m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition3:
                    return GetResponseArguments(true, "1+2+3+0", (decimal)NominalLoad.Weight * 0.75m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPosition4:
                // The volatilize sub-state gets the same fully loaded answer as the fourth
                // position.
                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginAdjustVolatilizeSubState:
                    return GetResponseArguments(true, "1+2+3+4", (decimal)NominalLoad.Weight);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.TaringFactoryTray:
                    // Removing position 1 first leaves three of four terms, so the load is 0.75 of
                    // nominal, not 0.25.
                    return GetResponseArguments(true, "0+2+3+4", (decimal)NominalLoad.Weight * 0.75m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPositionToPosition3:
                    return GetResponseArguments(true, "0+2+3+0", (decimal)NominalLoad.Weight * 0.5m);

                case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.BeginTransitionPositionToPosition2:
                    return GetResponseArguments(true, "0+2+0+0", (decimal)NominalLoad.Weight * 0.25m);
            }

            // States not listed above produce an empty string.
            return String.Empty;
        }
    }
}
