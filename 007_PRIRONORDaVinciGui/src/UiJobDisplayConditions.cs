/*
 * Answers yes/no questions about what the application and GUI are doing right now, such as
 * blocking, login, running tests or adjustments, open views, dialogs, editors and fly-ins. Each
 * answer comes from one of three places: the application object and navigation root held from the
 * constructor, the static security settings, or a GUI service fetched from the default service
 * locator inside the method. Results are not stored, so every call reads the current state and the
 * methods can be called in any order. IsLoggedOutAndNotBlocked is the only method that combines
 * others.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
  public class UiJobDisplayConditions : IUiJobDisplayConditions
  {
    private readonly IDaVinciApplication _application;
    private readonly INavigationRoot _navigationRoot;

    /// <summary>
    /// Both dependencies go through ParameterHelper.ThrowIfNull before being stored in readonly
    /// fields and are not reassigned afterwards.
    /// </summary>
    public UiJobDisplayConditions(IDaVinciApplication daVinciApplication, INavigationRoot navigationRoot)
    {
      _application = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
      _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
    }

    public bool IsBlocked()
    {
      // Every state other than Unblocked counts as blocked, so adding a new block state blocks jobs
      // without changing this method.
      return _application.BlockState != BlockState.Unblocked;
    }

    public bool IsLoggedOut()
    {
      // With user management disabled there is no login, so a null GuiUser still gives false; only
      // with it enabled does a missing user count as logged out.
      if (SystemSettings.Security.UserManagementEnabled)
      {
        var user = _application.GuiUser;
        if (user == null)
        {
          return true;
        }
      }
      return false;
    }

    public bool IsLoggedOutAndNotBlocked()
    {
      // Blocking wins over the login check: a blocked application with no user returns false, and
      // only an unblocked one falls through to IsLoggedOut.
      if (IsBlocked())
      {
        return false;
      }
      return IsLoggedOut();
    }

    public bool IsRoutineTestExecuting()
    {
      // Like the other service-based checks, the service is fetched from the locator on every
      // call, so whatever instance is registered at that moment is the one queried.
      var routineTestGuiService = ServiceLocator.Default.GetInstance<IRoutineTestGuiService>();
      return routineTestGuiService.IsTestStarted;
    }

    public bool IsRoutineTestSettingsShown()
    {
      var routineTestSettingsService = ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>();
      return routineTestSettingsService.IsShown;
    }

    public bool IsAdjustmentExecuting()
    {
      var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
      return adjustmentGuiService.IsAdjustmentRunning;
    }

    public bool IsAdjustmentSettingsShown()
    {
      var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
      return adjustmentGuiService.IsSettingsEditorShown;
    }

    public bool IsLevelingAidShown()
    {
      var levelingAidGuiService = ServiceLocator.Default.GetInstance<ILevelingAidGuiService>();
      return levelingAidGuiService.IsLevelingAidShown;
    }

    public bool IsMethodSettingsShown()
    {
      var methodSettingsService = ServiceLocator.Default.GetInstance<IMethodSettingsService>();
      return methodSettingsService.IsEditorShown;
    }

    public bool IsSystemSettingsShown()
    {
      // An open view is detected by an active context key in its navigation scope, and a null key
      // means nothing is active there.
      var systemSettingsContextKey = _navigationRoot.GetActiveContextKey(Navigation.ScopeKeys.SystemSettings);
      return systemSettingsContextKey != null;
    }

    public bool IsUserManagementShown()
    {
      var userManagementGuiService = ServiceLocator.Default.GetInstance<IUserManagementGuiService>();
      return userManagementGuiService.IsShown;
    }

    public bool IsAnySystemMessageShown()
    {
      return _navigationRoot.GetActiveContextKey(Navigation.ScopeKeys.SystemMessageContent) != null;
    }

    public bool IsDialogShown()
    {
      return _navigationRoot.GetActiveContextKey(Navigation.ScopeKeys.Dialog) != null;
    }

    public bool IsImportExportWizardShown()
    {
      string externalDataCommunicationKey = _navigationRoot.GetActiveContextKey(Navigation.ScopeKeys.Communication);
      string externalDataServicesKey = _navigationRoot.GetActiveContextKey(Navigation.ScopeKeys.FileService);
      // Both keys are read before comparing, and an active key in either the communication scope
      // or the file-service scope is enough to report the wizard as shown.
      return externalDataCommunicationKey != null || externalDataServicesKey != null;
    }

    public bool IsHardwareInErrorState()
    {
      // The hardware error decision is delegated to the operation state's IsHardwareErrorState
      // method rather than made here.
      return _application.OperationState.IsHardwareErrorState();
    }

    public bool IsInStandbyMode()
    {
      var standbyService = ServiceLocator.Default.GetInstance<BusinessLogic.Inactivity.IStandbyService>();
      return standbyService.IsStandbyActive;
    }

    public bool IsBusyIndicatorShown()
    {
      var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
      return busyIndicatorService.IsShown;
    }

    public bool IsAnyOperationRunning()
    {
      var operationControllerService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
      return operationControllerService.IsOperationRunning<IOperation>();
    }

    public bool IsAnyEditorShown()
    {
      // The checks run in order: keyboard, then pickers, then the three selection views, and the
      // method returns at the first one shown, so later services are not fetched.
      IKeyboardService keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();
      if(keyboardService.IsKeyboardShown)
      {
        return true;
      }
      IPickerService pickerService = ServiceLocator.Default.GetInstance<IPickerService>();
      if (pickerService.IsAnyPickerShown)
      {
        return true;
      }
      ISelectionService selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
      bool isAnyEditorShown = selectionService.IsSelectionShown || 
                              selectionService.IsWizardSelectionShown || 
                              selectionService.IsToleranceProfileSelectionShown;
      return isAnyEditorShown;
    }

    public bool IsLeftFlyInOpen()
    {
      IFlyInGuiService flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
      FlyInState leftState = flyInGuiService.LeftFlyInState;
      // Both the shown flag and the state must agree: a shown flag with a Hidden state counts as
      // closed.
      return flyInGuiService.IsLeftFlyInShown && (leftState != FlyInState.Hidden);
    }

    public bool IsTopFlyInOpen()
    {
      IFlyInGuiService flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
      FlyInState topState = flyInGuiService.TopFlyInState;
      return flyInGuiService.IsTopFlyInShown && (topState != FlyInState.Hidden);
    }

    public bool IsRightFlyInHighDetailOpen()
    {
      IFlyInGuiService flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
      RightFlyInState rightState = flyInGuiService.RightFlyInState;
      // Only the Intermediate and HighDetail states count, so a shown right fly-in in any other
      // state returns false.
      return flyInGuiService.IsRightFlyInShown && (
        rightState == RightFlyInState.Intermediate ||
        rightState == RightFlyInState.HighDetail);
    }
  }
}
