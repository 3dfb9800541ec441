/*
 * Supplies the data behind the user-management printout: one adapter per user and per group known
 * to the authentication service, plus static texts for the system security settings. The instance
 * data comes from the service resolved in the constructor, while the static properties read the
 * current system settings on each access and need no instance.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    public class UserManagementReportDataAdapter : ReportDataAdapter
    {
        public UserManagementReportDataAdapter()
        {
            // The service is taken from the default service locator, so it must be registered
            // there before this adapter is created.
            var authenticationService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<IAuthenticationService>();
            // Select is deferred: every enumeration of these sequences runs the lambda again and
            // creates fresh adapters.
            UserReportDataAdapters = authenticationService.Users.Select(user => new UserReportDataAdapter(user));
            GroupReportDataAdapters = authenticationService.Groups.Select(group => new GroupReportDataAdapter(group));
        }

        public IEnumerable<UserReportDataAdapter> UserReportDataAdapters { get; private set; }
        public IEnumerable<GroupReportDataAdapter> GroupReportDataAdapters { get; private set; }

        public static string AutomaticLogOff
        {
            get
            {
                return ValueTranslator.Translate(Settings.SystemSettings.Security.AutomaticLogOffEnabled);
            }
        }

        public static string AutomaticLogOffTimeout
        {
            get
            {
                // The timeout is filled into a translated template text rather than printed bare.
                return LocalizationHelper.Translate("{StripPrintoutUserManagementAutomaticLogOffTimeoutValue}", Settings.SystemSettings.Security.AutomaticLogOffTimeout);
            }
        }

        public static string UsersProposalListEnabled
        {
            get
            {
                return ValueTranslator.Translate(Settings.SystemSettings.Security.UsersProposalListEnabled);
            }
        }

        public static string PasswordResetAllowed
        {
            get
            {
                return ValueTranslator.TranslateAllowedNotAllowed(Settings.SystemSettings.Security.PasswordResetAllowed);
            }
        }
    }
}
