/*
 * Builds the modules group of the system settings export. It holds a fixed "no modules" item
 * carrying AreNoModulesAvailable, then one child group per module adapter, captioned with that
 * adapter's HeaderLabel.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Modules;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class ModulesExport
    {
        public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
        {
            // Every module group takes the shared AreModulesAvailable flag from the outer adapter.
            // Its version and hardware-id items are flagged per module by IsDeviceInfoAvailable.
            // Child order follows ModuleReportDataAdapters.
            return new Group("BalanceModulesHeader", Strip.Printout.SystemSettingsModules)
            {
                ActiveItems = new List<Item>
                {
                    new Item("SystemSettingsNoModules", Strip.Printout.SystemSettingsNoModules, systemSettingsReportDataAdapter.AreNoModulesAvailable)
                },
                ActiveGroups = Group.CreateList(systemSettingsReportDataAdapter.ModulesReportDataAdapter.ModuleReportDataAdapters, adapter => new Group("ModuleName", adapter.HeaderLabel, systemSettingsReportDataAdapter.AreModulesAvailable)
                {
                    ActiveItems = new List<Item>
                    {
                        new Item("Version", Strip.Printout.ModuleVersion, adapter.Version, adapter.IsDeviceInfoAvailable),
                        new Item("HardwareId", Strip.Printout.ModuleHardwareId, adapter.HardwareId, adapter.IsDeviceInfoAvailable)
                    }
                })
            };
        }
    }
}
