/*
 * Wraps one user group for the user-management printout, exposing its name and two fixed lists of
 * operations, each paired with this same group so a report can print whether the group holds that
 * permission. The constructor turns both static operation lists into OperationReportDataAdapter
 * instances at once and materializes them with ToList, so enumerating the two properties later
 * does not rebuild the adapters.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    public class GroupReportDataAdapter : ReportDataAdapter
    {
        public GroupReportDataAdapter(IGroup group)
        {
            Group = group;

            // Group is assigned first because ToList runs these lambdas immediately and each one
            // reads the Group property.
            GeneralPermissionsOperationReportDataAdapters = GeneralPermissions.Select(operation => new OperationReportDataAdapter(operation, Group)).ToList();
            QualityManagementPermissionsOperationReportDataAdapters = QualityManagementPermissions.Select(operation => new OperationReportDataAdapter(operation, Group)).ToList();
        }

        private IGroup Group { get; set; }
        public IEnumerable<OperationReportDataAdapter> GeneralPermissionsOperationReportDataAdapters { get; private set; }
        public IEnumerable<OperationReportDataAdapter> QualityManagementPermissionsOperationReportDataAdapters { get; private set; }

        public string Name
        {
            get
            {
                return LocalizationHelper.Translate(Group.Name);
            }
        }

        /// <summary>
        /// A new list is built on every read; its order is the order in which the general
        /// permissions appear in the printout.
        /// </summary>
        internal static IEnumerable<Operation> GeneralPermissions
        {
            get
            {
                return new List<Operation>
                {
                    Operation.BlockUnblockBalance,
                    Operation.ConfigureMethods,
                    Operation.ExcludeOverwriteResult,
                    Operation.CancelTask,
                    Operation.ConfigureDosingHead,
                    Operation.ResetBatchStatistics,
                    Operation.ConfigureSystem,
                    Operation.ConfigureUserManagement,
                    Operation.ExecuteService
                };
            }
        }

        /// <summary>
        /// Likewise rebuilt on each read; its order is the print order of the quality-management
        /// permission rows.
        /// </summary>
        internal static IEnumerable<Operation> QualityManagementPermissions
        {
            get
            {
                return new List<Operation>
                {
                    Operation.ExecuteExternalAdjustments,
                    Operation.ViewAuditTrail,
                    Operation.ConfigureRoutineTests,
                    default(Operation)
                };
            }
        }
    }
}
