/*
 * Backs the dosing-position part of a method's settings screen. It exposes flags and commands to
 * the view through a shared type descriptor, and reads and writes one dosing position
 * configuration held by a provider. Each edit calls a Change method on the current configuration
 * and assigns the result back to the provider, then raises change notifications for the properties
 * that depend on it. Commands open a selection list, the shared dosing wizard dialog or a yes/no
 * message box, and their callbacks perform the writes. A static lock guards the property getters
 * and setters and the vial-detect mode switch; the wizard and clear callbacks write without it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  public class MethodSettingsDosingPositionViewModel : NotifyPropertyChangedBase
  {
    /// <summary>
    /// Built once in the static constructor and passed to the base constructor, so every instance
    /// shares the same property map.
    /// </summary>
    private static readonly ITypeDescriptor<MethodSettingsDosingPositionViewModel> TypeDescriptor;

    private bool _disposed;
    /// <summary>
    /// Maps the translated display text for true and false back to the bool it stands for. The keys
    /// fill the selection list, and the chosen key is looked up here. The two translations must
    /// differ, because the collection initializer calls Add, which throws on a duplicate key.
    /// </summary>
    private readonly Dictionary<string, bool> _vialDetectionModes;
    private readonly INavigationRoot _navigationRoot;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ISelectionService _selectionService;

    /// <summary>
    /// Static and taken from ServiceLock.Instance, so all instances of this view model lock on the
    /// same object.
    /// </summary>
    private static readonly ReentrantLock Lock;
    /// <summary>
    /// Not readonly because UpdateDosingPositionConfigurationProviderReference swaps it and
    /// disposal sets it to null. Members that read it must not be used after disposal.
    /// </summary>
    private IDosingPositionConfigurationProvider _dosingPositionConfigurationProvider;

    #region Construction and Setup

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static MethodSettingsDosingPositionViewModel()
    {
      TypeDescriptor = GetTypeDescriptor<MethodSettingsDosingPositionViewModel>();
      Lock = ServiceLock.Instance;

      // The names registered here must match the strings passed to OnPropertyChanged for the view
      // to refresh.
      TypeDescriptor.MapProperty("IsDosingPositionConfigurable", (MethodSettingsDosingPositionViewModel vm) => vm.IsDosingPositionConfigurable);
      TypeDescriptor.MapProperty("IsVialDetectFineAdjustmentConfigurable", (MethodSettingsDosingPositionViewModel vm) => vm.IsVialDetectFineAdjustmentConfigurable);
      TypeDescriptor.MapProperty("IsSafePositionConfigurable", (MethodSettingsDosingPositionViewModel vm) => vm.IsSafePositionConfigurable);
      TypeDescriptor.MapProperty("IsClearFineAdjustmentEnabled", (MethodSettingsDosingPositionViewModel vm) => vm.IsClearFineAdjustmentEnabled);
      TypeDescriptor.MapProperty("IsClearDosingPositionEnabled", (MethodSettingsDosingPositionViewModel vm) => vm.IsClearDosingPositionEnabled);
      TypeDescriptor.MapProperty("IsVialDetectEnabled", (MethodSettingsDosingPositionViewModel vm) => vm.IsVialDetectEnabled);
      TypeDescriptor.MapProperty("VialDetectModeName", (MethodSettingsDosingPositionViewModel vm) => vm.VialDetectModeName);
      // Only this property and IsSafePositionEnabled get a setter delegate, so these two are the
      // only values a binding can write back.
      TypeDescriptor.MapProperty("IsVialDetectFineAdjustmentEnabled", (MethodSettingsDosingPositionViewModel vm) => vm.IsVialDetectFineAdjustmentEnabled, (vm, value) => vm.IsVialDetectFineAdjustmentEnabled = value);
      TypeDescriptor.MapProperty("IsSafePositionEnabled", (MethodSettingsDosingPositionViewModel vm) => vm.IsSafePositionEnabled, (vm, value) => vm.IsSafePositionEnabled = value);
      TypeDescriptor.MapProperty("VialDetectModeCommand", (MethodSettingsDosingPositionViewModel vm) => vm.VialDetectModeCommand);
      TypeDescriptor.MapProperty("FineAdjustmentPopupCommand", (MethodSettingsDosingPositionViewModel vm) => vm.FineAdjustmentPopupCommand);
      TypeDescriptor.MapProperty("SetPositionPopupCommand", (MethodSettingsDosingPositionViewModel vm) => vm.SetPositionPopupCommand);
      TypeDescriptor.MapProperty("ClearFineAdjustmentCommand", (MethodSettingsDosingPositionViewModel vm) => vm.ClearFineAdjustmentCommand);
      TypeDescriptor.MapProperty("ClearDosingPositionCommand", (MethodSettingsDosingPositionViewModel vm) => vm.ClearDosingPositionCommand);
    }

    public MethodSettingsDosingPositionViewModel(
      INavigationRoot navigationRoot,
      IDosingPositionConfigurationProvider dosingPositionConfigurationProvider,
      IMessageBoxGuiService messageBoxGuiService,
      ISelectionService selectionService)
      : base(TypeDescriptor)
    {
      // Each dependency is checked through ParameterHelper.ThrowIfNull with its parameter name
      // before being stored.
      _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
      _dosingPositionConfigurationProvider = ParameterHelper.ThrowIfNull(dosingPositionConfigurationProvider, "dosingPositionConfigurationProvider");
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");

      // Uses the same ValueTranslator as VialDetectModeName, so the current mode name always
      // equals one of these keys.
      _vialDetectionModes = new Dictionary<string, bool>
      {
        { ValueTranslator.Translate(true), true },
        { ValueTranslator.Translate(false), false }
      };

      VialDetectModeCommand = new RelayCommand(HandleVialDetectModeCommand);
      FineAdjustmentPopupCommand = new RelayCommand(HandleFineAdjustmentPopupCommand);
      SetPositionPopupCommand = new RelayCommand(HandleSetPositionPopupCommand);
      ClearFineAdjustmentCommand = new RelayCommand(HandleClearFineAdjustmentCommand);
      ClearDosingPositionCommand = new RelayCommand(HandleClearDosingPositionCommand);
    }

    /// <summary>
    /// Replaces the provider with a new non-null one. No change notification is raised here, so
    /// bound values show the new provider's data only when a later notification makes the view read
    /// them again.
    /// </summary>
    public void UpdateDosingPositionConfigurationProviderReference(IDosingPositionConfigurationProvider dosingPositionConfigurationProvider)
    {
      _dosingPositionConfigurationProvider = ParameterHelper.ThrowIfNull(dosingPositionConfigurationProvider, "dosingPositionConfigurationProvider");
    }

    #endregion

    #region Commands

    public ICommand VialDetectModeCommand { get; private set; }

    public ICommand FineAdjustmentPopupCommand { get; private set; }

    public ICommand SetPositionPopupCommand { get; private set; }

    public ICommand ClearFineAdjustmentCommand { get; private set; }

    public ICommand ClearDosingPositionCommand { get; private set; }

    #endregion

    #region Properties

    public bool IsDosingPositionConfigurable
    {
      get { return _dosingPositionConfigurationProvider.IsDosingPositionConfigurable; }
    }

    /// <summary>
    /// Fine adjustment can be configured only while vial detection is on, and the safe position
    /// only while it is off. These two flags are therefore always opposite.
    /// </summary>
    public bool IsVialDetectFineAdjustmentConfigurable
    {
      get { return IsVialDetectEnabled; }
    }

    public bool IsSafePositionConfigurable
    {
      get { return !IsVialDetectEnabled; }
    }

    /// <summary>
    /// The clear fine adjustment button is enabled only while an offset is stored. Clearing it sets
    /// the offset to null, which makes this flag false.
    /// </summary>
    public bool IsClearFineAdjustmentEnabled
    {
      get { return _dosingPositionConfigurationProvider.DosingPositionConfiguration.VialDetectPositionOffset.HasValue; }
    }

    public bool IsClearDosingPositionEnabled
    {
      get { return _dosingPositionConfigurationProvider.DosingPositionConfiguration.DosingPosition.HasValue; }
    }

    public bool IsVialDetectEnabled
    {
      get
      {
        // Reads the configuration under the shared lock so the read does not overlap a locked
        // read-change-write in a setter or in the mode switch.
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          bool currentValue = configuration.IsVialDetectEnabled;

          return currentValue;
        }
      }
    }

    public string VialDetectModeName
    {
      get
      {
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          bool isVialDetectEnabled = configuration.IsVialDetectEnabled;
          // For example, when IsVialDetectEnabled is true this returns the translation of true,
          // which the selection callback compares against the chosen key.
          string modeName = ValueTranslator.Translate(isVialDetectEnabled);

          return modeName;
        }
      }
    }

    public bool IsVialDetectFineAdjustmentEnabled
    {
      get
      {
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          bool currentValue = configuration.IsVialDetectFineAdjustmentEnabled;

          return currentValue;
        }
      }

      set
      {
        // Reads, changes and writes back inside a single lock scope so no other locked update can
        // slip in between. Notifications are raised only after the lock is released.
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          var modifiedConfiguration = configuration.ChangeIsVialDetectFineAdjustmentEnabled(value);
          _dosingPositionConfigurationProvider.DosingPositionConfiguration = modifiedConfiguration;
        }

        OnPropertyChanged("IsVialDetectFineAdjustmentEnabled");
        // Also notified so the clear fine adjustment button re-reads the offset from the
        // configuration just written.
        OnPropertyChanged("IsClearFineAdjustmentEnabled");
      }
    }

    public bool IsSafePositionEnabled
    {
      get
      {
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          bool currentValue = configuration.IsSafePositionEnabled;

          return currentValue;
        }
      }

      set
      {
        using (new LockScope(Lock))
        {
          var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration;
          var modifiedConfiguration = configuration.ChangeIsSafePositionEnabled(value);
          _dosingPositionConfigurationProvider.DosingPositionConfiguration = modifiedConfiguration;
        }

        OnPropertyChanged("IsSafePositionEnabled");
      }
    }

    #endregion

    #region Property Handling

    /// <summary>
    /// Shows the two translated mode names with the current one preselected. The callback runs only
    /// when the user accepts a selection.
    /// </summary>
    private void HandleVialDetectModeCommand()
    {
      Action<string> callback = selectedKey =>
      {
        // Choosing nothing, or the mode already active, ends here without a write or a
        // notification.
        if (string.IsNullOrEmpty(selectedKey) || VialDetectModeName == selectedKey)
        {
          return;
        }

        bool value;
        if (!_vialDetectionModes.TryGetValue(selectedKey, out value))
        {
          // A key that is not one of the two translated names cannot be mapped to a bool, so it
          // throws instead of guessing.
          throw new InvalidOperationException("The selected value is unknown!");
        }

        using (new LockScope(Lock))
        {
          // The current value is read again inside the lock, and the configuration is replaced
          // only if it really differs.
          var isVialDetectEnabled = _dosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectEnabled;

          if (value != isVialDetectEnabled)
          {
            var configuration = _dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeIsVialDetectEnabled(value);
            _dosingPositionConfigurationProvider.DosingPositionConfiguration = configuration;
          }
        }

        // Raised even when the locked check found no difference, so the view always refreshes
        // after a new name was picked.
        OnVialDetectModeChanged();
      };

      string title = LocalizationHelper.Translate("{GlobalMethodAntistaticStaticDetectMode}");
      SelectValue(title, _vialDetectionModes.Keys, VialDetectModeName, callback);
    }

    private void HandleFineAdjustmentPopupCommand()
    {
      // The wizard view model is shared through the navigation root and cast directly. The cast
      // throws if that context holds a view model of another type. The wizard is prepared from the
      // current configuration before its save callback is attached.
      var wizardViewModel = (PopupDosingPositionWizardViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.DosingWizard);
      wizardViewModel.PrepareWizard(_dosingPositionConfigurationProvider.DosingPositionConfiguration, false);
      // Only the offset callback is assigned here; the set-position command assigns the dosing
      // position callback on the same wizard instead.
      wizardViewModel.SaveVialDetectionOffsetCallback = PersistVialDetectPositionOffsetOnMethod;

      _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.DosingWizard);
    }

    /// <summary>
    /// Called back by the wizard with the new offset, which may be null. It writes and notifies
    /// only when the value changed: null compared with null counts as unchanged.
    /// </summary>
    private void PersistVialDetectPositionOffsetOnMethod(decimal? positionOffset)
    {
      var oldPositionOffset = _dosingPositionConfigurationProvider.DosingPositionConfiguration.VialDetectPositionOffset;
      if (oldPositionOffset != positionOffset)
      {
        _dosingPositionConfigurationProvider.DosingPositionConfiguration = _dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeVialDetectPositionOffset(positionOffset);
        OnPropertyChanged("IsClearFineAdjustmentEnabled");
      }
    }

    private void HandleSetPositionPopupCommand()
    {
      var wizardViewModel = (PopupDosingPositionWizardViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.DosingWizard);
      wizardViewModel.PrepareWizard(_dosingPositionConfigurationProvider.DosingPositionConfiguration, false);
      wizardViewModel.SaveDosingPositionCallback = PersistDosingPositionOnMethod;

      _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.DosingWizard);
    }

    /// <summary>
    /// The stored position is nullable, so the lifted comparison treats a missing position as
    /// different. For example, if nothing is stored and the wizard returns 12.5, the position is
    /// set to 12.5 and the clear button is notified.
    /// </summary>
    private void PersistDosingPositionOnMethod(decimal positionInMillimeter)
    {
      var oldPositionOffset = _dosingPositionConfigurationProvider.DosingPositionConfiguration.DosingPosition;
      if (oldPositionOffset != positionInMillimeter)
      {
        _dosingPositionConfigurationProvider.DosingPositionConfiguration = _dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeDosingPosition(positionInMillimeter);
        OnPropertyChanged("IsClearDosingPositionEnabled");
      }
    }

    /// <summary>
    /// Sets the offset to null only after the user confirms, then re-evaluates the clear button.
    /// </summary>
    private void HandleClearFineAdjustmentCommand()
    {
      ShowClearPositionConfirmation("dosing_clear_adjust_position_titlebar_re",
                                    LocalizationHelper.Translate("{ClearDosingPositionFineAdjustmentMessageBoxTitle}"),
                                    LocalizationHelper.Translate("{ClearDosingPositionFineAdjustmentMessageBoxMessage}"),
                                    () =>
                                    {
                                      _dosingPositionConfigurationProvider.DosingPositionConfiguration = _dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeVialDetectPositionOffset(null);
                                      OnPropertyChanged("IsClearFineAdjustmentEnabled");
                                    });
    }

    /// <summary>
    /// Same confirmation flow as clearing the fine adjustment, but it sets the dosing position
    /// itself to null.
    /// </summary>
    private void HandleClearDosingPositionCommand()
    {
      ShowClearPositionConfirmation("dosing_clear_position_titlebar_re",
                                    LocalizationHelper.Translate("{ClearDosingPositionMessageBoxTitle}"),
                                    LocalizationHelper.Translate("{ClearDosingPositionMessageBoxMessage}"),
                                    () =>
                                    {
                                      _dosingPositionConfigurationProvider.DosingPositionConfiguration = _dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeDosingPosition(null);
                                      OnPropertyChanged("IsClearDosingPositionEnabled");
                                    });
    }

    private void ShowClearPositionConfirmation(string iconName, string title, string message, Action clearConfirmedAction)
    {
      // Shows a small box with Yes and No and the given icon and message text. Any answer other
      // than Yes leaves the configuration untouched.
      _messageBoxGuiService.ShowSmallMessageBox(title, iconName, Workaction.Yes, Workaction.No,
                                                new List<TextArea>
                                                {
                                                  new TextArea(new TextElement(message, 1, TextStyle.Normal))
                                                },
                                                workaction =>
                                                {
                                                  // Compared by reference, so only the Workaction.Yes
                                                  // instance itself runs the clear action.
                                                  if (ReferenceEquals(workaction, Workaction.Yes))
                                                  {
                                                    clearConfirmedAction();
                                                  }
                                                });
    }

    /// <summary>
    /// Switching the vial-detect mode can affect every dependent flag and value, so all of them are
    /// announced together.
    /// </summary>
    private void OnVialDetectModeChanged()
    {
      OnPropertyChanged("VialDetectModeName");
      OnPropertyChanged("IsVialDetectFineAdjustmentConfigurable");
      OnPropertyChanged("IsSafePositionConfigurable");
      OnPropertyChanged("IsVialDetectEnabled");
      OnPropertyChanged("IsVialDetectFineAdjustmentEnabled");
      OnPropertyChanged("IsSafePositionEnabled");
      OnPropertyChanged("DosingPosition");
      OnPropertyChanged("VialDetectPositionOffset");
      OnPropertyChanged("IsClearFineAdjustmentEnabled");
      OnPropertyChanged("IsClearDosingPositionEnabled");
    }

    #endregion

    #region Selection

    private void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
    {
      // Selections the user cancelled are dropped here, so callbacks only ever see accepted input.
      _selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) =>
      {
        if (isInputAccepted)
        {
          callback(selection);
        }
      });
    }

    #endregion

    #region Disposable

    protected override void Dispose(bool disposing)
    {
      // Releases resources only for an explicit dispose and only once; the _disposed flag makes
      // repeated calls skip the release. The base class is called in every case.
      if (disposing && !_disposed)
      {
        ReleaseResources();
        _disposed = true;
      }

      base.Dispose(disposing);
    }

    private void ReleaseResources()
    {
      // Drops the provider reference; after this, every getter and command handler that reads the
      // provider can no longer be used.
      _dosingPositionConfigurationProvider = null;
    }

    #endregion
  }
}
