/*
 * Wraps one user for the printout, turning its fields into display strings and its assigned groups
 * into GroupReportDataAdapter instances for the nested group list.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    public class UserReportDataAdapter : ReportDataAdapter
    {
        public UserReportDataAdapter(IUser user)
        {
            User = user;

            // Deferred Select over the Groups sequence read here: new group adapters are built
            // each time it is enumerated.
            GroupReportDataAdapters = user.Groups.Select(group => new GroupReportDataAdapter(group));
        }

        private IUser User { get; set; }
        public IEnumerable<GroupReportDataAdapter> GroupReportDataAdapters { get; private set; }

        public string Name
        {
            get
            {
                // A null or empty user name prints the base's ValueNotDefined text instead; a
                // non-empty name is passed through translation.
                if (!string.IsNullOrEmpty(User.Name))
                    return LocalizationHelper.Translate(User.Name);

                return ValueNotDefined;
            }
        }

        public string FirstName
        {
            get
            {
                // Unlike Name, first and last names are printed as stored, without translation;
                // null or empty falls back to ValueNotDefined.
                if (!string.IsNullOrEmpty(User.FirstName))
                    return User.FirstName;

                return ValueNotDefined;
            }
        }

        public string LastName
        {
            get
            {
                if (!string.IsNullOrEmpty(User.LastName))
                    return User.LastName;

                return ValueNotDefined;
            }
        }

        public string IsActive
        {
            get
            {
                return ValueTranslator.Translate(User.IsActive);
            }
        }

        public string Language
        {
            get
            {
                return ValueTranslator.TranslateEnum(User.Settings.Language);
            }
        }
    }
}
