/*
 * Runs a license registration wizard in a dialog context. ShowLicenseRegistration must be called
 * on the UI thread; it picks a starting state from whether the Sqc license is active, fills the
 * wizard view model from the license manager and navigates to the dialog. Workaction events from
 * the view model then move a private state between ShowLri and EnterSac, and Next on the EnterSac
 * page tries to activate the entered short activation code, reporting the outcome in message
 * boxes. The ViewModel property keeps event handlers attached to the current view model, and a
 * Leaved event clears it and sets the state to Hidden.
 */
using System;
using System.Collections.Generic;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Service for wizard viewing.
  /// </summary>
  public class LicenseGuiService : ILicenseGuiService, IDisposable
  {
    private readonly INavigationRoot _navigationRoot;
    /// <summary>
    /// Only ShowLri and EnterSac are handled when Next is tapped, so Next in ShowLicense or Hidden
    /// changes nothing.
    /// </summary>
    private WizardStateEnum WizardState { get; set; }
    private readonly ILicenseManager _licenseManager;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ILocalization _localization;
    private ILicenseWizardViewModel _viewModel;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="navigationRoot">NavigationRoot.</param>
    /// <param name="licenseManager">LicenseManager.</param>
    /// <param name="messageBoxGuiService">MessageBoxGuiService.</param>
    /// <param name="localization">Localization.</param>
    public LicenseGuiService(INavigationRoot navigationRoot, ILicenseManager licenseManager, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
    {
      _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
      _licenseManager = ParameterHelper.ThrowIfNull(licenseManager, "licenseManager");
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      _localization = ParameterHelper.ThrowIfNull(localization, "localization");
    }

    /// <see cref="ILicenseGuiService.ShowLicenseRegistration"/>
    public void ShowLicenseRegistration()
    {
      CheckUiThread();

      ViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.LicenseWizard) as ILicenseWizardViewModel;

      // An active license opens straight on the license page; otherwise the wizard starts at the
      // LRI page, so an unlicensed product gets the inactive status text and the
      // LicenseWizardShowLri view.
      WizardState = _licenseManager.IsLicensed(DaVinciLicenseInfo.Sqc) ? WizardStateEnum.ShowLicense : WizardStateEnum.ShowLri;

      ViewModel.Title = _localization.Translate("{LicenseWizardViewTitleSqc}");

      ViewModel.LicenseInstructionText = _localization.Translate("{LicenseWizardViewInstructionsSqc}");

      ViewModel.ActivationStatus = _localization.Translate(WizardState == WizardStateEnum.ShowLri ? "{GlobalActivationStatusInactive}" : "{GlobalActivationStatusActive}");
      // Registration information and the activation code are set before navigating so the first
      // page shows them.
      ViewModel.LicenseRegistrationInformation = _licenseManager.GetLicenseRegistrationInformation(DaVinciLicenseInfo.Sqc);
      ViewModel.ShortActivationCode = _licenseManager.GetShortActivationCode(DaVinciLicenseInfo.Sqc);

      ViewModel.SetInitialView(WizardState == WizardStateEnum.ShowLri ? ViewKeys.LicenseWizardShowLri : ViewKeys.LicenseWizardShowLicense);

      // Navigation comes last, after every view model value and the initial view are in place.
      _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.LicenseWizard);
    }

    /// <see cref="ILicenseGuiService.AreLicensesConfigurable"/>
    public bool AreLicensesConfigurable => _licenseManager.AreLicensesConfigurable;

    /// <summary>
    /// The setter detaches both handlers from the old instance before attaching them to the new
    /// one, and returns early for the same reference, so repeated fetches never subscribe twice;
    /// assigning null detaches everything.
    /// </summary>
    private ILicenseWizardViewModel ViewModel
    {
      get { return _viewModel; }
      set
      {
        if (ReferenceEquals(_viewModel, value))
          return;

        if (_viewModel != null)
        {
          _viewModel.WorkactionTapped -= ViewModelOnWorkactionTapped;
          _viewModel.Leaved -= ViewModelOnLeaved;
        }

        _viewModel = value;

        if (_viewModel != null)
        {
          _viewModel.WorkactionTapped += ViewModelOnWorkactionTapped;
          _viewModel.Leaved += ViewModelOnLeaved;
        }
      }
    }

    private void ViewModelOnWorkactionTapped(object sender, WorkactionEventArgs workactionEventArgs)
    {
      var workaction = workactionEventArgs.Workaction;

      if (workaction == Workaction.Next)
      {
        // Re-fetched on every tap; when it is the instance already held, the setter leaves
        // subscriptions untouched.
        ViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.LicenseWizard) as ILicenseWizardViewModel;

        switch (WizardState)
        {
        case WizardStateEnum.ShowLri:
          ViewModel.ShowView(ViewKeys.LicenseWizardEnterSac, NavigationTicket.EmptyTicket);
          WizardState = WizardStateEnum.EnterSac;
          break;
        // Next on the code page keeps the state at EnterSac; a successful activation closes the
        // wizard through the message box callback instead.
        case WizardStateEnum.EnterSac:
          TryActivateLicense();
          break;
        }
      }

      // Back always returns to the LRI page, whatever page was showing.
      if (workaction == Workaction.Back)
      {
        ViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.LicenseWizard) as ILicenseWizardViewModel;
        ViewModel.ShowView(ViewKeys.LicenseWizardShowLri, NavigationTicket.EmptyTicket);
        WizardState = WizardStateEnum.ShowLri;
      }

      // Both leave the dialog context; the state and view model are reset only when the view model
      // raises Leaved.
      if (workaction == Workaction.Cancel || workaction == Workaction.Close)
      {
        FinishWizard();
      }
    }

    /// <summary>
    /// Has three outcomes: an empty code warns without calling the license manager, a rejected code
    /// warns and stays on the page, and an accepted code shows a confirmation whose Close ends the
    /// wizard.
    /// </summary>
    private void TryActivateLicense()
    {
      if (string.IsNullOrEmpty(ViewModel.ShortActivationCode))
      {
        var popUpTitle = _localization.Translate("{PopupLicenseWizardSacEmptyTitle}");
        var popUpMessage = _localization.Translate("{PopupLicenseWizardSacEmptyMessageSqc}");
        var closeUiCommand = new List<Workaction> { Workaction.Close };
        var icon = MessageBoxIcon.Warning;
        var textArea = new TextArea(new TextElement(popUpMessage, 3, TextStyle.Normal));

        _messageBoxGuiService.ShowSmallMessageBox(popUpTitle, icon, null, closeUiCommand, new List<TextArea> { textArea }, null);
        return;
      }

      if (_licenseManager.ActivateLicense(ViewModel.ShortActivationCode))
      {
        var message = _localization.Translate("{PopupLicenseWizardLicenseActivatedTitleSqc}");
        var popUpMessage = _localization.Translate("{PopupLicenseWizardLicenseActivatedMessageSqc}");

        // The callback runs FinishWizard when the box is closed, so only a successful activation
        // leaves the dialog from here.
        _messageBoxGuiService.ShowLargeIconMessageBox(message, "file_workaction_pr", "message_confirm_large_contentpanel_re", null, Workaction.Close, new List<TextArea> { new TextArea(new TextElement(popUpMessage, 2, TextStyle.Emphasize)) }, workaction => FinishWizard());
        return;
      }

      {
        // Reached when ActivateLicense returns false; with no callback the wizard stays on the
        // code page for another attempt.
        var popUpTitle = _localization.Translate("{PopupLicenseWizardSacInvalidTitle}");
        var popUpMessage = _localization.Translate("{PopupLicenseWizardSacInvalidMessageSqc}");
        var closeUiCommand = new List<Workaction> { Workaction.Close };
        var icon = MessageBoxIcon.Warning;
        var textArea = new TextArea(new TextElement(popUpMessage, 3, TextStyle.Normal));

        _messageBoxGuiService.ShowSmallMessageBox(popUpTitle, icon, null, closeUiCommand, new List<TextArea> { textArea }, null);
      }
    }

    private void FinishWizard()
    {
      _navigationRoot.LeaveContext(ScopeKeys.Dialog);
    }

    /// <summary>
    /// Clearing ViewModel through the property also unsubscribes both handlers.
    /// </summary>
    private void ViewModelOnLeaved(object sender, EventArgs eventArgs)
    {
      ViewModel = null;
      WizardState = WizardStateEnum.Hidden;
    }

    private static void CheckUiThread()
    {
      // Checks the current application's dispatcher and throws when called from any other thread.
      if (!Application.Current.Dispatcher.CheckAccess())
        throw new InvalidOperationException("LicenseGuiService must be used on UI thread.");
    }

    private enum WizardStateEnum
    {
      Hidden,
      ShowLri,
      EnterSac,
      ShowLicense
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose method.
    /// </summary>
    /// <param name="disposing">disposing</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only managed cleanup is done; detaching the handlers stops the view model from keeping
      // references to this service.
      if (!disposing)
        return;

      ViewModel = null;
    }
  }
}
