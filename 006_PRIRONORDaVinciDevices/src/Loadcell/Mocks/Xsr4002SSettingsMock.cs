/*
 * Keeps the full Xpr4002S settings and only replaces the model designation, bridge type and bridge
 * Tdnr, then switches the terminal layout to the standard variant with door keys. All ranges,
 * units and devices come from the base.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Helpers;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xsr4002SSettingsMock : Xpr4002SSettingsMock
    {
        public Xsr4002SSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            LoadcellSettings.BalanceModelDesignation = "XSR4002S";
            LoadcellSettings.BridgeType = "XR4002S";
            LoadcellSettings.BridgeTdnr = "57.99.5.3973.1779";
            TerminalLayout = TerminalLayoutVariant.StandardWithDoorKeys;
        }
    }
}
