/*
 * Pairs one operation with one group so a printout row can show the operation's translated label
 * and whether that group's permissions include it.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    public class OperationReportDataAdapter : ReportDataAdapter
    {
        public OperationReportDataAdapter(Operation operation, IGroup group)
        {
            Operation = operation;
            Group = group;
        }

        private Operation Operation { get; set; }
        private IGroup Group { get; set; }

        public string Label
        {
            get
            {
                // The localization key is built from the operation value itself, so each printed
                // Operation needs its own matching StripPrintoutUserManagementOperation entry.
                return LocalizationHelper.Translate(StringHelper.Format("{{StripPrintoutUserManagementOperation{0}}}", Operation));
            }
        }

        public string IsAllowed
        {
            get
            {
                // Granted means present in the group's permission collection, printed as a yes or
                // no text.
                return ValueTranslator.TranslateYesNo(Group.Permissions.Contains(Operation));
            }
        }
    }
}
