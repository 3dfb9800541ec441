/*
 * Adapts the adjustment base class to XP0628, offering a single method number, 1, which maps to
 * LeverIDZeroWeightGain. Whether the adjustment may run depends on the loadcell operating mode and
 * a constructor flag. The base class uses the availability check and the method mapping through
 * their overrides.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.MtSics.Server;

    public class XP0628Action : AdjustmentAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor XP0628Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0628");

        /// <summary>
        /// When true, the adjustment is offered even in the User operating mode.
        /// </summary>
        private readonly bool _availableInOperatingModeUser;
        private readonly ILoadcellSettings _loadcellSettings;

        public XP0628Action(
            IServiceAdjustmentLauncher adjustmentLauncher,
            bool availableInOperatingModeUser,
            ILoadcellSettings loadcellSettings)
            : base(adjustmentLauncher)
        {
            _availableInOperatingModeUser = availableInOperatingModeUser;
            _loadcellSettings = loadcellSettings;

            // Only method number 1 is offered.
            AvailableMethodNumbers = new Collection<int>() { 1 };
        }

        public override SicsCommandDescriptor Descriptor
        {
            get
            {
                return XP0628Descriptor;
            }
        }

        public override bool IsAdjustmentCurrentlyAvailable
        {
            get
            {
                // The adjustment is offered when the flag is true or the mode is not User. With
                // the flag false and the mode User, it is unavailable.
                return this._availableInOperatingModeUser ||
                       _loadcellSettings.OperatingMode != OperatingMode.User;
            }
        }

        protected override AdjustmentMethod GetAdjustmentMethod(int methodNumber)
        {
            // Method numbers outside AvailableMethodNumbers give Undefined before the switch is
            // reached.
            if (!this.AvailableMethodNumbers.Contains(methodNumber))
            {
                return AdjustmentMethod.Undefined;
            }

            switch (methodNumber)
            {
                case 1: return AdjustmentMethod.LeverIDZeroWeightGain;

                default: return AdjustmentMethod.Undefined;
            }
        }
    }
}
