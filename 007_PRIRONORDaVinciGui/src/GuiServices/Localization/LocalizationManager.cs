/*
 * Keeps the shared localization culture in step with the language that should be shown: the
 * logged-in GUI user's language when that user has settings, otherwise a device-wide fallback.
 * Activate applies the language once, then listens for the balance language setting, for changes
 * of the GUI user, and for the current user's own Language property. Each of these triggers
 * funnels into UpdateLanguage, which moves itself onto the GUI worker before it reads any settings
 * or touches the culture.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Localization
{
    using System;
    using System.ComponentModel;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    public class LocalizationManager
    {
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IWorker _guiWorker;
        private readonly ILocalization _localization;

        public LocalizationManager(IDaVinciApplication daVinciApplication, IWorker guiWorker, ILocalization localization)
        {
            _daVinciApplication = daVinciApplication.ThrowIfNull("container");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _localization = localization.ThrowIfNull("locaization");
        }

        /// <summary>
        /// Applies the language first and then subscribes, so the culture is already correct before
        /// any change notification can arrive.
        /// </summary>
        public void Activate()
        {
            UpdateLanguage();

            SystemSettings.Balance.PropertyChanged += this.SystemSettingsBalanceChanged;
            _daVinciApplication.GuiUserChanged += GuiUserChanged;
            // The user who is logged in at activation gets a handler here; users who log in later
            // get theirs in GuiUserChanged.
            if (_daVinciApplication.GuiUser != null)
            {
                _daVinciApplication.GuiUser.PropertyChanged += UserPropertyChanged;
            }
        }

        /// <summary>
        /// Removes the application-level and balance-setting handlers added in Activate.
        /// </summary>
        public void Deactivate()
        {
            _daVinciApplication.GuiUserChanged -= GuiUserChanged;
            SystemSettings.Balance.PropertyChanged -= this.SystemSettingsBalanceChanged;
        }

        /// <summary>
        /// Reacts only to the balance Language property; every other balance setting change is
        /// ignored.
        /// </summary>
        private void SystemSettingsBalanceChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Language")
            {
                this.UpdateLanguage();
            }
        }

        /// <summary>
        /// Moves the Language listener from the previous user to the new one, then recomputes,
        /// because the change may make the device fallback apply or stop applying.
        /// </summary>
        private void GuiUserChanged(object sender, GuiUserChangedEventArgs args)
        {
            if (args.PreviousUser != null)
            {
                args.PreviousUser.PropertyChanged -= UserPropertyChanged;
            }
            if (args.CurrentUser != null)
            {
                args.CurrentUser.PropertyChanged += UserPropertyChanged;
            }
            UpdateLanguage();
        }

        private void UserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Language")
            {
                UpdateLanguage();
            }
        }

        /// <summary>
        /// Can be entered from any thread; when it is called off the GUI worker, it queues itself
        /// there and returns at once, so the rest always runs on the GUI worker.
        /// </summary>
        private void UpdateLanguage()
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(UpdateLanguage);
                return;
            }

            // With a production terminal enabled, the device language is replaced by English
            // (what LanguageHelper maps an unset language to) as the fallback when no user is
            // logged in.
            var language = SystemSettings.General.ProductionTerminalEnabled
                               ? Language.English
                               : SystemSettings.Balance.Language;

            // A user whose Settings are null counts as having no language, so the device fallback
            // computed above is kept.
            if (_daVinciApplication.GuiUser != null && _daVinciApplication.GuiUser.Settings != null)
            {
                language = _daVinciApplication.GuiUser.Settings.Language;
            }

            var culture = LanguageHelper.MapLanguageToCulture(language);
            // Skips the assignment when the mapped culture already matches, so a repeat trigger
            // that yields the same language leaves the culture untouched.
            if (!culture.Equals(_localization.Culture))
            {
                _localization.Culture = culture;
            }
        }
    }
}
