/*
 * On activation, copies the host weighing unit from the system communication settings onto the
 * loadcell. This happens only when a unit is set, it is among the loadcell's available display
 * units, and it is neither piece-count unit. Deactivation does nothing.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using Devices.Loadcell;

    public class WeighingServiceBase : Base.IActivatableService
    {
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;

        public WeighingServiceBase(ILoadcell loadcell, ILoadcellSettings loadcellSettings)
        {
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
        }

        public void Activate()
        {
            var hostUnit = SystemSettings.Communication.HostUnit;
            if (hostUnit.HasValue && _loadcellSettings.AvailableDisplayUnits.Contains(hostUnit.Value))
            {
                // Pcs and LastPcs are left out even when listed as display units, so the loadcell
                // keeps its current host unit.
                if (hostUnit != WeightUnit.Pcs && hostUnit != WeightUnit.LastPcs)
                {
                    // Writes only when the unit differs, so an unchanged unit is never set again.
                    if (_loadcell.HostUnit != hostUnit.Value)
                    {
                        _loadcell.HostUnit = hostUnit.Value;
                    }
                }
            }
        }

        public void Deactivate()
        {
        }
    }
}
