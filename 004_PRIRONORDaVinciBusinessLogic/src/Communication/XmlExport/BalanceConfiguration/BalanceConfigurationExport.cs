/*
 * Assembles the top-level groups of a balance configuration export. It resolves services from the
 * default service locator, wraps their data in report adapters and hands each adapter to a
 * section-specific CreateGroup method. One system settings adapter is built once and shared by the
 * header, modules and system settings sections. The routine test, adjustment and test weight
 * adapters are each fed from their own service. The header and balance information sections are
 * built by the nested helper classes below.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using static PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration
{
    /// <summary>
    /// Holds no fields, so each call resolves its services again and builds a new group tree from
    /// the current data.
    /// </summary>
    public static class BalanceConfigurationExport
    {
        #region	Methods

        /// <summary>
        /// Returns the sections in a fixed order: header, balance info, modules, system settings,
        /// routine tests, adjustment settings, user management, test weights. A consumer walking
        /// the collection sees them in that order.
        /// </summary>
        public static Collection<Group> CreateGroups()
        {
            // Collects every registered optional module provider, so the shared adapter is built
            // from all of them rather than a single one.
            var optionalModuleProviders = ServiceLocator.Default.CollectInstances<IOptionalModuleProvider>();
            var systemSettingsReportDataAdapter = new SystemSettingsReportDataAdapter(optionalModuleProviders);
            // Only the read-only view of this resource is passed on, and only the system settings
            // section receives it, next to the shared adapter.
            var resourceManager = ServiceLocator.Default.GetInstance<IResourceManager<IStaticDetectionService>>();

            return new Collection<Group>
            {
               ReportHeaderExport.CreateGroup(systemSettingsReportDataAdapter), 
               BalanceInfoExport.CreateGroup(), 
               ModulesExport.CreateGroup(systemSettingsReportDataAdapter), 
               SystemSettingsExport.CreateGroup(systemSettingsReportDataAdapter, resourceManager.ReadOnlyResource), 
               RoutineTestExport.CreateGroup(new RoutineTestListReportDataAdapter(ServiceLocator.Default.GetInstance<IRoutineTestService>().RoutineTests)), 
               AdjustmentSettingsExport.CreateGroup(new AdjustmentSettingsReportDataAdapter(ServiceLocator.Default.GetInstance<IAdjustmentService>().AdjustmentConfiguration)), 
               UserManagementExport.CreateGroup(new UserManagementReportDataAdapter()),
               TestWeightExport.CreateGroup(new TestWeightSettingsReportDataAdapter(ServiceLocator.Default.GetInstance<ITestWeightService>().TestWeights))
            };
        }

        #endregion

        #region ReportHeaderExport

        /// <summary>
        /// Builds the header section from the shared system settings adapter. Only the header,
        /// modules and system settings sections take that adapter.
        /// </summary>
        private static class ReportHeaderExport
        {
            #region Methods

            public static Group CreateGroup(SystemSettingsReportDataAdapter adapter)
            {
                // The export timestamp item carries no condition. The current user item gets the
                // user management setting as an extra argument, so its entry is tied to whether
                // user management is enabled.
                return new Group("BalanceConfigurationExportHeader", "{BalanceConfigurationExportHeader}")
                {
                    ActiveItems = new List<Item>
                    {
                        new Item("ExportDateTime", adapter.DateTimeNow),
                        new Item("CurrentUser", adapter.CurrentUser, Settings.SystemSettings.Security.UserManagementEnabled)
                    }
                };
            }

            #endregion
        }

        #endregion

		#region	BalanceInfoExport

		private static class BalanceInfoExport
		{

			#region	Methods

			public static Group CreateGroup()
			{
				// Every value here is read from static members of the report engine's data
				// adapter, not from an injected instance. That is why this CreateGroup takes no
				// parameters.
				var group = new Group("BalanceInfoHeader", "{StripPrintoutBalance}")
				{
					ActiveItems = new List<Item>
					{
						new Item("BalanceType", "{StripPrintoutBalanceType}", BusinessLogic.Printing.ReportEngine.ReportDataAdapter.BalanceModelDesignation),
						new Item("BalanceId", "{StripPrintoutBalanceId}", BusinessLogic.Printing.ReportEngine.ReportDataAdapter.BalanceId),
						new Item("TerminalSerialNumber", "{StripPrintoutTerminalSerialNumber}", BusinessLogic.Printing.ReportEngine.ReportDataAdapter.TerminalSerialNumber),
						new Item("BridgeSerialNumber", "{StripPrintoutBridgeSerialNumber}", BusinessLogic.Printing.ReportEngine.ReportDataAdapter.BridgeSerialNumber),
                        new Item("BalanceSoftwareVersion", "{StripPrintoutBalanceSoftwareVersion}", BusinessLogic.Printing.ReportEngine.ReportDataAdapter.BalanceSoftwareVersion),
					}
				};

				return group;
			}
			#endregion
		}

		#endregion
	}
}
