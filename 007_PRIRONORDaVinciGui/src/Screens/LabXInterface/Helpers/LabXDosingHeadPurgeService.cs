/*
 * Supplies the LabX variant of the dosing-head purge service: it passes the purge process factory,
 * pump service and dosing-head data service unchanged to DosingHeadPurgeServiceBase and only
 * overrides whether configuration is allowed.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.Helpers
{
    /// <summary>
    /// Implements
    /// the behavior for LabX
    /// </summary>
    public class LabXDosingHeadPurgeService : DosingHeadPurgeServiceBase
    {
        /// <summary>
        /// Fixed to true, independent of any state.
        /// </summary>
        public override bool IsConfigurationAllowed => true;

        public LabXDosingHeadPurgeService(
            IPurgeProcessFactory purgeProcessFactory,
            IPumpService pumpService,
            ILiquidDosingHeadDataService liquidDosingHeadDataService)
            : base(purgeProcessFactory, pumpService, liquidDosingHeadDataService)
        {
        }
    }
}
