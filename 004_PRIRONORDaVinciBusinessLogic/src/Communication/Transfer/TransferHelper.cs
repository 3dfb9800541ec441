using System;
using System.Globalization;
using System.IO;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    /// <summary>
    /// Places, names and permissions of the balance configuration export and import.
    /// </summary>
    public static class TransferHelper
    {
        /// <summary>
        /// Gets the folder an export is assembled in before it is copied to its target.
        /// </summary>
        public static string ExportTempDirectoryPath
        {
            get { return Path.Combine(ServiceLocator.Default.GetInstance<IFileSystem>().Catalog.TempDirectory, "ConfigurationExport"); }
        }

        /// <summary>
        /// Gets the folder an import file is unpacked in.
        /// </summary>
        public static string ImportTempDirectoryPath
        {
            get { return Path.Combine(ServiceLocator.Default.GetInstance<IFileSystem>().Catalog.TempDirectory, "ConfigurationImport"); }
        }

        /// <summary>
        /// Names a new export file after the weighing bridge and the current local time, for example
        /// "Configuration_B123456789_20240131_142500.dve".
        /// </summary>
        public static string CreateNewConfigurationExportFileName(string bridgeSerialNumber)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "Configuration_{0}_{1:yyyyMMdd_HHmmss}.dve",
                bridgeSerialNumber,
                DateTime.Now);
        }

        /// <summary>
        /// Whether the logged-in user may export and import the given area: the permission that configures it.
        /// </summary>
        public static bool HasUserImportExportPermissions(ConfigurationArea area)
        {
            var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
            switch (area)
            {
                case ConfigurationArea.BalanceSettings:
                    return permissionService.IsPermitted(Operation.ConfigureSystem);
                case ConfigurationArea.UserManagementSettings:
                    return permissionService.IsPermitted(Operation.ConfigureUserManagement);
                case ConfigurationArea.MethodSettings:
                    return permissionService.IsPermitted(Operation.ConfigureMethods);
                case ConfigurationArea.TestSettings:
                case ConfigurationArea.TestWeights:
                    return permissionService.IsPermitted(Operation.ConfigureRoutineTests);
                default:
                    return false;
            }
        }
    }
}
