using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;

    /// <summary>
    /// Provides settings data for print technical parameter.
    /// </summary>
    public class BalanceSettingsReportDataAdapter : ReportDataAdapter
    {
        private IUser User { get; set; }

        private IAlibiMemoryService AlibiMemory { get; set; }

        public IEnumerable<AutomaticWeightValueReportDataAdapter> AutomaticWeightValueReportDataAdapters { get; private set; }

        public IEnumerable<ToleranceProfileReportDataAdapter> ToleranceProfileReportDataAdapters { get; private set; }

        public BalanceSettingsReportDataAdapter()
        {
            // As in the region adapter, null stands for user management being off, and
            // IsUserManagementEnabled tests exactly that.
            User = SystemSettings.Security.UserManagementEnabled ? ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser : null;
            AlibiMemory = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();

            // The automatic weight value report always gets exactly one adapter.
            AutomaticWeightValueReportDataAdapters = new []{new AutomaticWeightValueReportDataAdapter()};

            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            // ToList takes a snapshot of the profiles when this adapter is built, so the printout
            // does not change if profiles are edited while the report is assembled; an empty
            // profile list gives an empty tolerance section.
            ToleranceProfileReportDataAdapters = toleranceProfileService.ToleranceProfiles.Select(data => new ToleranceProfileReportDataAdapter(data)).ToList();
        }

        /// <summary>
        /// Gets a value indicating whether user management is enable or disabled.
        /// </summary>
        public bool IsUserManagementEnabled
        {
            get { return User != null; }
        }
        
        /// <summary>
        /// Gets a value indicating whether alibi memory is enabled or disabled.
        /// </summary>
        public bool IsAlibiMemoryEnabled
        {
            get { return AlibiMemory.IsEnabled; }
        }

        /// <summary>
        /// Gets the translated state of the alibi memory.
        /// </summary>
        public string IsAlibiMemoryEnabledState
        {
            get { return AlibiMemory.IsEnabled ? LocalizationHelper.Translate("{GlobalSettingActive}") : LocalizationHelper.Translate("{GlobalSettingInactive}"); }
        }

        /// <summary>
        /// Gets a value indicating whether alibi memory is supported.
        /// </summary>
        public bool IsAlibiMemorySupported
        {
            // An unknown support state, a null value, is treated as not supported, so the weighing
            // memory block is left out.
            get { return AlibiMemory.IsSupported ?? false; }
        }

        /// <summary>
        /// Gets the Alibi Memory retention period.
        /// </summary>
        public string AlibiMemoryRetentionPeriodInDays
        {
            // The day count is placed into a localized text, so the unit wording comes from the
            // translation.
            get { return LocalizationHelper.Translate("{StripPrintoutAlibiMemoryRetentionPeriodInDays}", AlibiMemory.RetentionPeriodInDays); }
        }
    }
}
