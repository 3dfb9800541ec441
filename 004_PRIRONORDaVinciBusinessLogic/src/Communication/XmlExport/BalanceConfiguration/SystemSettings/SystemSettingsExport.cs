/*
 * Assembles the top-level system settings group from five section builders in a fixed order:
 * balance, dosing modules, interface, peripherals, communication. Each builder gets the shared
 * report adapter, except dosing, which gets its nested ModulesDosingSettingsReportDataAdapter.
 * Only the balance builder also receives the static detection service.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class SystemSettingsExport
    {
        public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter, IStaticDetectionService readOnlyStaticDetectionService)
        {
            return new Group("SystemSettings", Strip.Printout.SystemSettings)
            {
                ActiveGroups = new System.Collections.Generic.List<Group>
                {
                    BalanceSettingsExport.CreateGroup(systemSettingsReportDataAdapter, readOnlyStaticDetectionService),
                    ModulesDosingExport.CreateGroup(systemSettingsReportDataAdapter.ModulesDosingSettingsReportDataAdapter),
                    InterfaceSettingsExport.CreateGroup(systemSettingsReportDataAdapter),
                    PeripheralExport.CreateGroup(systemSettingsReportDataAdapter),
                    CommunicationSettingsExport.CreateGroup(systemSettingsReportDataAdapter)
                }
            };
        }
    }
}
