/*
 * Shows and changes the liquid dosing tolerance profile held by a dosing tolerance profile
 * configuration provider. The name getter reads the provider's current liquid configuration while
 * holding ServiceLock.Instance. It yields a translated "none" text when there is no provider or no
 * profile, and appends a default suffix for default profiles. The command handler finds the
 * current profile by matching each service profile's display text against that name, then opens a
 * selection that offers a none choice. When the user accepts a different profile, its decimal
 * places are checked for stable weight with liquids; a non-empty message routes the assignment
 * through a warning box, otherwise the profile is assigned at once. Assignment swaps the
 * provider's configuration and raises a change for the name, and the provider reference can be
 * replaced at any time or is cleared on dispose.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    ///     ViewModel for the tolerance profile that was set in <see cref="IDosingToleranceProfileConfigurationProvider"/>
    /// </summary>
    /// <seealso cref="PRIRONOR.Spectra.XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase" />
    public class MethodSettingsDosingToleranceProfileViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by every instance and passed to the base constructor; the static constructor
        /// registers the bindable properties on it.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsDosingToleranceProfileViewModel> TypeDescriptor =
            GetTypeDescriptor<MethodSettingsDosingToleranceProfileViewModel>();

        private bool _disposed;
        /// <summary>
        /// Not readonly because UpdateDosingToleranceProfileConfigurationProviderReference replaces
        /// it and ReleaseResources sets it to null, so every reader checks it for null under the
        /// service lock.
        /// </summary>
        private IDosingToleranceProfileConfigurationProvider _dosingToleranceProfileConfigurationProvider;

        private readonly IToleranceProfileService _toleranceProfileService;
        private readonly ISelectionService _selectionService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;

        static MethodSettingsDosingToleranceProfileViewModel()
        {
            // These names must match the string passed to OnPropertyChanged in
            // AssignLiquidToleranceProfile, or the view will not refresh the displayed name.
            TypeDescriptor.MapProperty("LiquidDosingToleranceProfileName", vm => vm.LiquidDosingToleranceProfileName);
            TypeDescriptor.MapProperty("LiquidDosingToleranceProfileCommand", vm => vm.LiquidDosingToleranceProfileCommand);
        }

        /// <summary>
        /// initializes a new instance of the <see cref="MethodSettingsDosingToleranceProfileViewModel"/> class.
        /// </summary>
        /// <param name="dosingToleranceProfileConfigurationProvider">the dosing tolerance profile configuration provider.</param>
        /// <param name="toleranceProfileService">the quality profiles.</param>
        /// <param name="selectionService">the selection service.</param>
        /// <param name="messageBoxGuiService">the message box service.</param>
        /// <param name="localization">the localization.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when any of the parameters is null.
        /// </exception>
        public MethodSettingsDosingToleranceProfileViewModel(
            IDosingToleranceProfileConfigurationProvider dosingToleranceProfileConfigurationProvider,
            IToleranceProfileService toleranceProfileService,
            ISelectionService selectionService,
            IMessageBoxGuiService messageBoxGuiService,
            ILocalization localization)
            : base(TypeDescriptor)
        {
            _dosingToleranceProfileConfigurationProvider = ParameterHelper.ThrowIfNull(dosingToleranceProfileConfigurationProvider,
                "dosingToleranceProfileConfigurationProvider");
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");

            // The command takes no parameter and always runs the same handler; it is created once
            // and never replaced.
            LiquidDosingToleranceProfileCommand = new RelayCommand(HandleLiquidDosingToleranceProfileCommand);
        }

        /// <summary>
        ///     Updates the dosing tolerance configuration provider reference.
        /// </summary>
        /// <param name="dosingToleranceProfileConfigurationProvider">the dosing tolerance configuration provider.</param>
        public void UpdateDosingToleranceProfileConfigurationProviderReference(IDosingToleranceProfileConfigurationProvider dosingToleranceProfileConfigurationProvider)
        {
            // Only the reference is swapped and no change notification is raised, so a bound view
            // keeps showing the old name until something else raises
            // LiquidDosingToleranceProfileName.
            _dosingToleranceProfileConfigurationProvider = ParameterHelper.ThrowIfNull(dosingToleranceProfileConfigurationProvider, "dosingToleranceProfileConfigurationProvider");
        }

        #region Liquid Dosing Tolerance Selection.

        /// <summary>
        /// Gets the name of the liquid tolerance profile.
        /// </summary>
        /// <value>
        /// The name of the liquid tolerance profile.
        /// </value>
        public string LiquidDosingToleranceProfileName
        {
            get
            {
                // The provider and its configuration are read under ServiceLock.Instance so that a
                // concurrent AssignLiquidToleranceProfile or ReleaseResources cannot change them
                // between the null checks and the reads below.
                using (new LockScope(ServiceLock.Instance))
                {
                    // A null provider happens after dispose, and a null profile means none is
                    // selected; both cases show the same translated none text.
                    if (_dosingToleranceProfileConfigurationProvider == null ||
                        _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ToleranceProfile == null)
                    {
                        return LocalizationHelper.Translate("{ToleranceProfilesNone}");
                    }
                    string name = LocalizationHelper.Translate(_dosingToleranceProfileConfigurationProvider
                                                                .LiquidDosingToleranceProfileConfiguration.ToleranceProfile.Name);
                    // A default profile whose name translates to "Standard" is shown as
                    // "Standard", a space, and then the translated default suffix. A non-default
                    // profile is shown as the translated name alone.
                    return _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ToleranceProfile.IsDefault
                        ? StringHelper.Format("{0} {1}", name,
                                             LocalizationHelper.Translate("{SystemSettingsToleranceProfilesViewDefaultSuffix}"))
                        : name;
                }
            }
        }

        /// <summary>
        /// Gets the liquid tolerance command.
        /// Opens a popup for the profile selection.
        /// </summary>
        /// <value>
        /// The liquid tolerance command.
        /// </value>
        public ICommand LiquidDosingToleranceProfileCommand { get; private set; }

        /// <summary>
        /// Handles the liquid tolerance command.
        /// </summary>
        private void HandleLiquidDosingToleranceProfileCommand()
        {
            // The current profile is recovered from the display text rather than from the
            // provider, so each candidate is formatted exactly as the getter formats it. If no
            // profile matches, for example when the none text is shown, this yields null. If two
            // profiles produce the same text, the first one wins.
            var toleranceProfile =
                _toleranceProfileService.ToleranceProfiles.FirstOrDefault(
                    tp =>
                    {
                        if (tp.IsDefault)
                        {
                            return StringHelper.Format("{0} {1}", LocalizationHelper.Translate(tp.Name),
                                                      LocalizationHelper.Translate("{SystemSettingsToleranceProfilesViewDefaultSuffix}")) ==
                                   LiquidDosingToleranceProfileName;
                        }
                        // The getter is evaluated again for every candidate, and each evaluation
                        // takes the service lock.
                        return LocalizationHelper.Translate(tp.Name) == LiquidDosingToleranceProfileName;
                    });

            // The callback receives the chosen profile, which is null for the none choice, and
            // whether the user accepted the selection.
            _selectionService.ShowToleranceProfileSelectionWithNone(toleranceProfile, (s, isInputAccepted) =>
                                                                                          {
                                                                                              // A cancelled dialog, or a choice equal by reference
                                                                                              // to the preselected profile (including none to
                                                                                              // none), leaves the configuration untouched and
                                                                                              // raises no notification.
                                                                                              if (!isInputAccepted || s == toleranceProfile)
                                                                                              {
                                                                                                  return;
                                                                                              }

                                                                                              // Choosing none skips the decimal place validation
                                                                                              // and falls through to assign null.
                                                                                              if (s != null)
                                                                                              {
                                                                                                  string message = MethodsValidation
                                                                                                      .ValidateDecimalPlacesForStableWeightWithLiquids(s);

                                                                                                  // An empty or null message means the profile passes
                                                                                                  // validation; any text means stable weight may not
                                                                                                  // be reachable, and the user must confirm.
                                                                                                  if (!string.IsNullOrEmpty(message))
                                                                                                  {
                                                                                                      // The assignment is deferred into the confirmation
                                                                                                      // callback, so it only runs if the user picks the
                                                                                                      // destructive yes button.
                                                                                                      ShowToleranceProfileIsUsingMoreThanFourDecimalPlacesInGramMessage(message,
                                                                                                                                                                       () =>
                                                                                                                                                                       AssignLiquidToleranceProfile(s));
                                                                                                      return;
                                                                                                  }
                                                                                              }

                                                                                              AssignLiquidToleranceProfile(s);
                                                                                          });
        }

        /// <summary>
        ///     Shows the tolerance profile is using more than 4 decimal places in gram message.
        /// </summary>
        /// <param name="message">the message.</param>
        /// <param name="acceptAction">The action to invoke if user accepts message.</param>
        private void ShowToleranceProfileIsUsingMoreThanFourDecimalPlacesInGramMessage(string message,
                                                                                       Action acceptAction)
        {
            string title = _localization.Translate(
                "{PopupMethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableTitle}");

            string hint = _localization.Translate("{GlobalDialogsConfirmationKeepChangeAnywayMessage}");

            // show the small message box
            var textAreas = new[]
                                {
                                    new TextArea(new TextElement(message, 0, TextStyle.Normal)),
                                    new TextArea(new TextElement(hint, 1, TextStyle.Destructive))
                                };

            // The callback receives whichever workaction the user picked; only DestructiveYes runs
            // acceptAction, and any other result leaves the profile unchanged.
            _messageBoxGuiService.ShowSmallMessageBox(title, MessageBoxIcon.Warning, Workaction.No, Workaction.DestructiveYes, new[] { Workaction.No }, textAreas, workaction =>
                                                                                                                                                          {
                                                                                                                                                              if (workaction == Workaction.DestructiveYes)
                                                                                                                                                              {
                                                                                                                                                                  acceptAction();
                                                                                                                                                              }
                                                                                                                                                          });
        }

        /// <summary>
        ///     Assigns the liquid tolerance profile.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        private void AssignLiquidToleranceProfile(IToleranceProfile toleranceProfile)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The lock is held across the check and the write. Returning early when the
                // profile is already set, or when the provider has been released, also skips the
                // property change notification.
                if (_dosingToleranceProfileConfigurationProvider == null ||
                    toleranceProfile == _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ToleranceProfile)
                {
                    return;
                }
                // The configuration property is reassigned with the result of
                // ChangeToleranceProfile rather than being modified in place.
                _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration = _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ChangeToleranceProfile(toleranceProfile);
            }
            // The change is raised after the lock is released; the view then reads the name, and
            // the getter takes the lock again.
            OnPropertyChanged("LiquidDosingToleranceProfileName");
        }

        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // dispose managed resources
            if (disposing)
            {
                // The flag makes repeated Dispose(true) calls release only once, while the base
                // dispose still runs on every call.
                if (!_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }

            // base class dispose method
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        private void ReleaseResources()
        {
            // With the provider gone, the name getter returns the none text and
            // AssignLiquidToleranceProfile returns without changing anything.
            _dosingToleranceProfileConfigurationProvider = null;
        }
    }
}
