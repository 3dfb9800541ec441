/*
 * Keeps the Xpr4002SM settings and devices but overwrites the model designation, bridge type,
 * bridge Tdnr and terminal layout after the base constructor has run.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Helpers;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xsr4002SMSettingsMock : Xpr4002SMSettingsMock
    {
        public Xsr4002SMSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            LoadcellSettings.BalanceModelDesignation = "XSR4002S/M";
            LoadcellSettings.BridgeType = "XR4002S/M";
            LoadcellSettings.BridgeTdnr = "57.99.5.3974.1781";
            // Switches from the base's professional layout to the standard layout, still with door
            // keys.
            TerminalLayout = TerminalLayoutVariant.StandardWithDoorKeys;
        }
    }
}
