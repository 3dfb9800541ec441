/*
 * Backs the services page of the system settings. It keeps working copies of the LabX, MtSics and
 * web service modes, the LabX and MtSics ports and the file server on/off text. The user changes
 * them through selection dialogs and port text fields, and ApplyChanges writes them back to
 * SystemSettings.Communication with audit trail entries. OnEnterContext creates two child view
 * models and calls ReloadAll to fill the working copies, and DiscardChanges reloads them. Before
 * each mode change, an activation check refuses to turn one service on while another is on. The
 * web service and file server sub-pages are entered through boundary and content views and left
 * through NavigateBackToBase; confirming the file server page tests a network connection
 * asynchronously and handles the result on the GUI worker.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// The edited values live in the private fields until ApplyChanges. The bound properties expose
  /// them as localized text, invariant-culture port text or derived flags, so every field change
  /// must also raise the notifications of the properties derived from it.
  /// </summary>
  public class SystemSettingsServicesViewModel : SystemSettingsContextViewModelBase
  {
    /// <summary>
    /// Upper bound of the accepted port range, shared by the validators registered in the
    /// constructor and by both port setters.
    /// </summary>
    private const int MaxPort = 65535;

    /// <summary>
    /// Lower bound of the accepted port range; a typed 80, for example, is refused by the same
    /// validation as a port above 65535.
    /// </summary>
    private const int MinPort = 1024;

    /// <summary>
    /// Built once in the static constructor and handed to the base constructor for every instance.
    /// </summary>
    private static readonly ITypeDescriptor<SystemSettingsServicesViewModel> TypeDescriptor;

    private readonly IMessageBoxGuiService _messageBoxGuiService;

    private readonly INetworkConnectionFactory _networkConnectionFactory;

    /// <summary>
    /// Used to run the network connection result on the worker registered as "GuiWorker" instead of
    /// directly inside the connection factory's callback.
    /// </summary>
    private readonly WorkerDispatcher _guiWorkerDispatcher;

    private readonly IBusyIndicatorService _busyIndicatorService;

    /// <summary>
    /// Captured in the constructor so that the port setters can queue a deferred PropertyChanged
    /// after refusing a value.
    /// </summary>
    private readonly Dispatcher _dispatcher;

    /// <summary>
    /// Working copy of the MtSics mode. ApplyChanges compares it with the stored mode to decide
    /// whether to write it and add it to the audit trail.
    /// </summary>
    private MtSicsMode _mtSicsServiceMode;

    /// <summary>
    /// Working copy of the MtSics port as a number; the bound property exposes it as
    /// invariant-culture text.
    /// </summary>
    private int _mtSicsServicePort;

    private LabXMode _labXServiceMode;

    private int _labXServicePort;

    private WebServiceMode _webServiceMode;

    /// <summary>
    /// Holds the localized active or inactive text, not a bool.
    /// ValueTranslator.TranslateActiveInactive turns it back into a bool when it is saved or when
    /// the configuration flag is computed.
    /// </summary>
    private string _fileServerEnabled;

    /// <summary>
    /// Resolved in OnEnterContext rather than in the constructor, so the credential and file server
    /// test handlers rely on the context having been entered first.
    /// </summary>
    private ICredentialStorageService _credentialStorageService;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static SystemSettingsServicesViewModel()
    {
      // The base system-settings mapping is registered before this page's own properties. The two
      // port properties are the only ones mapped here with a setter callback, so only they can be
      // written back through the descriptor.
      TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<SystemSettingsServicesViewModel>();
      MapSystemSettingsProperties<SystemSettingsServicesViewModel>(TypeDescriptor);
      TypeDescriptor.MapProperty("IsLabXServiceModeNetwork", (SystemSettingsServicesViewModel vm) => vm.IsLabXServiceModeNetwork);
      TypeDescriptor.MapProperty("LabXServiceMode", (SystemSettingsServicesViewModel vm) => vm.LabXServiceMode);
      TypeDescriptor.MapProperty("LabXServiceCommand", (SystemSettingsServicesViewModel vm) => vm.LabXServiceCommand);
      TypeDescriptor.MapProperty("IsWebServiceActive", (SystemSettingsServicesViewModel vm) => vm.IsWebServiceActive);
      TypeDescriptor.MapProperty("WebServiceMode", (SystemSettingsServicesViewModel vm) => vm.WebServiceMode);
      TypeDescriptor.MapProperty("WebServiceCommand", (SystemSettingsServicesViewModel vm) => vm.WebServiceCommand);
      TypeDescriptor.MapProperty("WebServiceSettingsBackCommand", (SystemSettingsServicesViewModel vm) => vm.WebServiceSettingsBackCommand);
      TypeDescriptor.MapProperty("WebServiceSettingsConfirmCommand", (SystemSettingsServicesViewModel vm) => vm.WebServiceSettingsConfirmCommand);
      TypeDescriptor.MapProperty("IsMtSicsServiceModeNetwork", (SystemSettingsServicesViewModel vm) => vm.IsMtSicsServiceModeNetwork);
      TypeDescriptor.MapProperty("MtSicsServiceMode", (SystemSettingsServicesViewModel vm) => vm.MtSicsServiceMode);
      TypeDescriptor.MapProperty("IsFileServerConfigAvailable", (SystemSettingsServicesViewModel vm) => vm.IsFileServerConfigAvailable);
      TypeDescriptor.MapProperty("IsFileServerConfigEnabled", (SystemSettingsServicesViewModel vm) => vm.IsFileServerConfigEnabled);
      TypeDescriptor.MapProperty("FileServerEnabled", (SystemSettingsServicesViewModel vm) => vm.FileServerEnabled);
      TypeDescriptor.MapProperty("AreServicesConfigurable", (SystemSettingsServicesViewModel vm) => vm.AreServicesConfigurable);
      TypeDescriptor.MapProperty("LabXServicePort", 
        getValueCallback: (SystemSettingsServicesViewModel vm) => vm.LabXServicePort, 
        setValueCallback: (vm, value) => vm.LabXServicePort = value);
      TypeDescriptor.MapProperty("MtSicsServicePort", 
        getValueCallback: (SystemSettingsServicesViewModel vm) => vm.MtSicsServicePort, 
        setValueCallback: (vm, value) => vm.MtSicsServicePort = value);
      TypeDescriptor.MapProperty("MtSicsServiceCommand", (SystemSettingsServicesViewModel vm) => vm.MtSicsServiceCommand);
      TypeDescriptor.MapProperty("FileServerCommand", (SystemSettingsServicesViewModel vm) => vm.FileServerCommand);
      TypeDescriptor.MapProperty("FileServerConfigurationCommand", (SystemSettingsServicesViewModel vm) => vm.FileServerConfigurationCommand);
      TypeDescriptor.MapProperty("FileServerSettingsBackCommand", (SystemSettingsServicesViewModel vm) => vm.FileServerSettingsBackCommand);
      TypeDescriptor.MapProperty("FileServerSettingsConfirmCommand", (SystemSettingsServicesViewModel vm) => vm.FileServerSettingsConfirmCommand);
      TypeDescriptor.MapProperty("FileServerCredentialsCommand", (SystemSettingsServicesViewModel vm) => vm.FileServerCredentialsCommand);
    }

    /// <summary>
    /// Registers the port validators and creates every command. The services are then resolved from
    /// the ServiceLocator, except the credential storage service, which OnEnterContext resolves.
    /// </summary>
    public SystemSettingsServicesViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
      : base(TypeDescriptor, context, navigationRoot, transactionService)
    {
      // The validator checks the typed text against the 1024–65535 range and passes the
      // intermediate flag on to GuiValidationHelper unchanged.
      RegisterValidator("LabXServicePort", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinPort, MaxPort, intermediate));
      LabXServiceCommand = new RelayCommand(HandleLabXServiceCommand);
      RegisterValidator("MtSicsServicePort", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinPort, MaxPort, intermediate));
      MtSicsServiceCommand = new RelayCommand(HandleMtSicsServiceCommand);
      WebServiceCommand = new RelayCommand(HandleWebServiceCommand);
      WebServiceConfigurationCommand = new RelayCommand(HandleWebServiceConfigurationCommand);
      WebServiceSettingsBackCommand = new RelayCommand(HandleWebServiceSettingsBackCommand);
      WebServiceSettingsConfirmCommand = new RelayCommand(HandleWebServiceSettingsConfirmCommand);
      FileServerCommand = new RelayCommand(HandleFileServerCommand);
      FileServerConfigurationCommand = new RelayCommand(HandleFileServerConfigurationCommand);
      FileServerSettingsBackCommand = new RelayCommand(HandleFileServerSettingsBackCommand);
      FileServerSettingsConfirmCommand = new RelayCommand(HandleFileServerSettingsConfirmCommand);
      FileServerCredentialsCommand = new RelayCommand(HandleFileServerCredentialsCommand);

      var guiWorker = ServiceLocator.Default.GetInstance<PRIRONOR.Spectra.BaseFramework.Threading.IWorker>("GuiWorker");
      // The second argument is a delegate that always returns false, passed to WorkerDispatcher as
      // is.
      _guiWorkerDispatcher = new WorkerDispatcher(guiWorker, () => false);
      _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
      _networkConnectionFactory = ServiceLocator.Default.GetInstance<INetworkConnectionFactory>();
      _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
      _dispatcher = Application.Current.Dispatcher;
    }

    public string MtSicsServiceMode
    {
      // Translated from the enum on every read, so raising OnSettingChanged("MtSicsServiceMode")
      // after a selection is enough to refresh the shown text.
      get { return LocalizationHelper.Translate(ValueTranslator.TranslationKeyMtSicsMode(_mtSicsServiceMode)); }
    }

    public bool IsMtSicsServiceModeNetwork
    {
      // True only for the Network mode while in standalone mode; Usb and Inactive give false.
      get { return _mtSicsServiceMode == MtSicsMode.Network && IsStandaloneMode; }
    }

    public string MtSicsServicePort
    {
      get { return _mtSicsServicePort.ToString(System.Globalization.CultureInfo.InvariantCulture); }
      set
      {
        // A non-empty message from ValidateMandatoryIntegerValue means the text is refused and the
        // field is left unchanged. Instead, a PropertyChanged is queued on the dispatcher, so the
        // binding re-reads the getter after this set has finished and the box shows the last
        // accepted port again. For example, typing 80 over 8001 reverts the text to 8001. The
        // IsDisposed check stops the queued call from raising events on a page that was left in
        // the meantime.
        if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinPort, MaxPort)))
        {
          _dispatcher.BeginInvoke(() =>
          {
            if (!IsDisposed)
            {
              OnPropertyChanged("MtSicsServicePort");
            }
          });

          return;
        }

        var parsedMtSicsPort = NumberHelper.ParseInt(value);
        // If ParseInt returns null, the current port is used as the result, so the comparison
        // below finds no change and nothing is raised.
        var result = parsedMtSicsPort ?? _mtSicsServicePort;

        // Only a real change marks the setting as edited; entering 8001 again over 8001 raises
        // nothing.
        if (_mtSicsServicePort != result)
        {
          _mtSicsServicePort = result;
          OnSettingChanged("MtSicsServicePort");
        }
      }
    }

    public ICommand MtSicsServiceCommand { get; private set; }

    public bool IsFileServerConfigAvailable
    {
      // Available only in standalone mode and only when TypeDataSettings.IsXsrTerminal is false.
      // IsFileServerConfigEnabled combines it with the on/off state.
      get { return IsStandaloneMode && !TypeDataSettings.IsXsrTerminal; }
    }

    public string LabXServiceMode
    {
      get { return LocalizationHelper.Translate(ValueTranslator.TranslationKeyLabXMode(_labXServiceMode)); }
    }

    public bool IsLabXServiceModeNetwork
    {
      // Unlike the MtSics flag, this one does not take IsStandaloneMode into account.
      get { return _labXServiceMode == LabXMode.Network; }
    }

    public string LabXServicePort
    {
      get { return _labXServicePort.ToString(System.Globalization.CultureInfo.InvariantCulture); }
      set
      {
        // Same deferred reset as the PRIRONOR-SICS port: refused text is replaced by the last
        // accepted port.
        if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinPort, MaxPort)))
        {
          _dispatcher.BeginInvoke(() =>
          {
            if (!IsDisposed)
            {
              OnPropertyChanged("LabXServicePort");
            }
          });

          return;
        }

        // Same fallback as for the MtSics port: a null parse keeps the current port, and only a
        // different number raises the setting change.
        var parsedLabXPort = NumberHelper.ParseInt(value);
        var result = parsedLabXPort ?? _labXServicePort;
        if (_labXServicePort != result)
        {
          _labXServicePort = result;
          OnSettingChanged("LabXServicePort");
        }
      }
    }

    public ICommand LabXServiceCommand { get; private set; }

    public string WebServiceMode
    {
      get { return LocalizationHelper.Translate(ValueTranslator.TranslateEnum(_webServiceMode)); }
    }

    public bool IsWebServiceActive
    {
      // True for Remote or Local in standalone mode, false for NoWebServiceSupport.
      // OnValidityChecked uses it to decide whether the web service child's validity counts.
      get { return (_webServiceMode == PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.Remote || _webServiceMode == PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.Local) && IsStandaloneMode; }
    }

    public string FileServerEnabled
    {
      get { return _fileServerEnabled; }
      // Private: only HandleFileServerCommand changes it, and ReloadAll writes the field directly.
      private set
      {
        if (_fileServerEnabled == value)
        {
          return;
        }

        _fileServerEnabled = value;
        OnSettingChanged("FileServerEnabled");

        // IsFileServerConfigEnabled is derived from this text, so its notification must be raised
        // here too or the configuration button would keep its old state.
        OnPropertyChanged("IsFileServerConfigEnabled");
      }
    }

    public bool IsFileServerConfigEnabled
    {
      // The stored text is converted back to a bool and combined with availability, so the file
      // server can be configured only while it is switched on and available.
      get { return ValueTranslator.TranslateActiveInactive(FileServerEnabled) && IsFileServerConfigAvailable; }
    }

    public bool AreServicesConfigurable
    {
      // Services can be changed only in standalone mode and only when the base reports that the
      // system can be configured.
      get { return !CannotConfigureSystem && IsStandaloneMode; }
    }

    public ICommand WebServiceCommand { get; private set; }

    public ICommand WebServiceConfigurationCommand { get; private set; }

    public ICommand WebServiceSettingsBackCommand { get; private set; }

    public ICommand WebServiceSettingsConfirmCommand { get; private set; }

    /// <summary>
    /// Created in OnEnterContext, so it is null until the page has been entered. OnValidityChecked
    /// and the web service handlers read it without a null check.
    /// </summary>
    public SystemSettingsWebServiceViewModel WebServiceViewModel { get; private set; }

    public ICommand FileServerCommand { get; private set; }

    public ICommand FileServerConfigurationCommand { get; private set; }

    public ICommand FileServerSettingsBackCommand { get; private set; }

    public ICommand FileServerSettingsConfirmCommand { get; private set; }

    public ICommand FileServerCredentialsCommand { get; private set; }

    /// <summary>
    /// Created alongside the web service child in OnEnterContext; the file server sub-page commands
    /// and the connection test depend on it.
    /// </summary>
    public SystemSettingsFileServerViewModel FileServerViewModel { get; private set; }

    public override void OnCancelEdit()
    {
      base.OnCancelEdit();
      // Runs after the base has cancelled the edit, so any validation message still shown for a
      // refused port text is closed with it.
      GuiValidationHelper.HideValidationMessageIfShown();
    }

    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      // Resolved before the base call so that the file server handlers can load credentials as
      // soon as the page is shown.
      _credentialStorageService = ServiceLocator.Default.GetInstance<ICredentialStorageService>();
      base.OnEnterContext(navigationTicket);
      FileServerViewModel = new SystemSettingsFileServerViewModel(NavigationRoot);
      WebServiceViewModel = new SystemSettingsWebServiceViewModel(NavigationRoot);
      // Both children are registered before ReloadAll, which raises PropertyChanged for all
      // properties. The children are initialized only after that reload and before the content
      // view is shown.
      AddChildViewModel(WebServiceViewModel);
      AddChildViewModel(FileServerViewModel);
      ReloadAll();

      FileServerViewModel.Initialize();
      WebServiceViewModel.Initialize();
      ShowView(ViewKeys.SystemSettingsServicesContent, navigationTicket);
    }

    public override bool OnValidityChecked()
    {
      // Only an active web service makes the page's validity depend on the web service child;
      // otherwise the page is always valid.
      if (IsWebServiceActive)
      {
        return WebServiceViewModel.CheckValidity();
      }

      return true;
    }

    protected override void ApplyChanges()
    {
      // All four groups are written inside one SaveWithinTransaction call. Each group collects
      // audit parameters only for fields whose working copy differs from the stored value, writes
      // the new value and then adds at most one audit entry. For example, changing only the LabX
      // port from 8001 to 8002 yields a single LabX entry with one parameter and no entries for
      // the other services.
      SaveWithinTransaction(() =>
      {
        var communicationSettings = SystemSettings.Communication;
        var labXSettingsAuditTrailParameters = new List<AuditTrailParameter>();
        if (communicationSettings.LabXMode != _labXServiceMode)
        {
          labXSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("LabXMode", communicationSettings.LabXMode, _labXServiceMode));
          communicationSettings.LabXMode = _labXServiceMode;
        }

        if (communicationSettings.LabXServicePort != _labXServicePort)
        {
          labXSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("LabXServicePort", communicationSettings.LabXServicePort, _labXServicePort));
          communicationSettings.LabXServicePort = _labXServicePort;
        }

        // No entry is added when neither LabX value changed.
        if (labXSettingsAuditTrailParameters.Count > 0)
        {
          AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionLabXServiceSettings}", ActionType.ChangeSystemSettings, labXSettingsAuditTrailParameters));
        }

        var mtSicsSettingsAuditTrailParameters = new List<AuditTrailParameter>();
        if (communicationSettings.MtSicsMode != _mtSicsServiceMode)
        {
          mtSicsSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("MtSicsMode", communicationSettings.MtSicsMode, _mtSicsServiceMode));
          communicationSettings.MtSicsMode = _mtSicsServiceMode;
        }

        if (communicationSettings.MtSicsPort != _mtSicsServicePort)
        {
          mtSicsSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("MtSicsPort", communicationSettings.MtSicsPort, _mtSicsServicePort));
          communicationSettings.MtSicsPort = _mtSicsServicePort;
        }

        // As with LabX, the MtSics entry is added only when the mode or the port changed.
        if (mtSicsSettingsAuditTrailParameters.Count > 0)
        {
          AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionMtSicsServiceSettings}", ActionType.ChangeSystemSettings, mtSicsSettingsAuditTrailParameters));
        }

        var webServiceSettingsAuditTrailParameters = new List<AuditTrailParameter>();
        if (communicationSettings.WebServiceMode != _webServiceMode)
        {
          webServiceSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceMode", communicationSettings.WebServiceMode, _webServiceMode));
          communicationSettings.WebServiceMode = _webServiceMode;
        }

        // Only the mode is compared here; web service details are saved by the child view model
        // through its own confirm command.
        if (webServiceSettingsAuditTrailParameters.Count > 0)
        {
          AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionWebServiceSettings}", ActionType.ChangeSystemSettings, webServiceSettingsAuditTrailParameters));
        }

        // The stored setting is a bool while the working copy is localized text, so the text is
        // converted before the comparison.
        var fileServerEnabled = ValueTranslator.TranslateActiveInactive(FileServerEnabled);
        var fileServerSettingsAuditTrailParameters = new List<AuditTrailParameter>();
        if (communicationSettings.FileServerEnabled != fileServerEnabled)
        {
          fileServerSettingsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("FileServerEnabled", communicationSettings.FileServerEnabled, fileServerEnabled));
          communicationSettings.FileServerEnabled = fileServerEnabled;
        }

        if (fileServerSettingsAuditTrailParameters.Count > 0)
        {
          AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionFileServerSettings}", ActionType.ChangeSystemSettings, fileServerSettingsAuditTrailParameters));
        }
      });
    }

    protected override void DiscardChanges()
    {
      // Reloading from the stored settings overwrites every working copy, including the file
      // server text, and refreshes all bindings.
      ReloadAll();
    }

    protected override void ReleaseResources()
    {
      // Reverses the AddChildViewModel calls made in OnEnterContext.
      RemoveChildViewModel(WebServiceViewModel);
      RemoveChildViewModel(FileServerViewModel);
    }

    private void HandleLabXServiceCommand()
    {
      // The keys are the localized labels the dialog shows. The chosen label is looked up in this
      // dictionary to get the mode back.
      var selectionValues = new Dictionary<string, LabXMode>
      {
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyLabXMode(LabXMode.Inactive)), LabXMode.Inactive },
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyLabXMode(LabXMode.Network)), LabXMode.Network },
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyLabXMode(LabXMode.Usb)), LabXMode.Usb }
      };

      // The current mode's label is passed in as the preselected entry of the dialog.
      this.ShowSelection(
        LocalizationHelper.Translate("{SystemSettingsServicesViewContentLabXServiceMode}"),
        selectionValues.Keys,
        LocalizationHelper.Translate(ValueTranslator.TranslationKeyLabXMode(_labXServiceMode)),
        (selected, isInputAccepted) =>
        {
          var newLabXServiceMode = selectionValues[selected];

          // Choosing the current mode again changes nothing. A refused activation returns before
          // the field is set, so the working copy stays as it was and the check's message box
          // explains why.
          if (_labXServiceMode != newLabXServiceMode)
          {
            if (!IsLabXServiceActivationAllowed(newLabXServiceMode))
            {
              return;
            }

            _labXServiceMode = newLabXServiceMode;
            OnSettingChanged("LabXServiceMode");
            // IsLabXServiceModeNetwork is derived from the field, so its notification is raised by
            // hand.
            OnPropertyChanged("IsLabXServiceModeNetwork");
          }
        });
    }

    /// <summary>
    /// LabX, PRIRONOR-SICS and the web service are mutually exclusive: one can be turned on only
    /// while the other two are off. Turning LabX off is always allowed.
    /// </summary>
    private bool IsLabXServiceActivationAllowed(LabXMode labXServiceMode)
    {
      if (labXServiceMode != LabXMode.Inactive)
      {
        // The peripheral manager is resolved on each check. Any peripheral of type MetaSics blocks
        // activation and gets its own message before the service modes are looked at.
        var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
        var connectedMtSicsClients = peripheralManager.Peripherals.Where(p => p.PeripheralType == PeripheralType.MetaSics).ToArray();

        if (connectedMtSicsClients.Length > 0)
        {
          _messageBoxGuiService.ShowSmallMessageBox(
            LocalizationHelper.Translate("{NotAllowedToActivateLabXServiceInfoTitle}"),
            MessageBoxIcon.Information,
            null,
            new[] { Workaction.Close },
            new[]
            {
              new TextArea(new TextElement(LocalizationHelper.Translate("{ActivateLabXServiceDeleteMtSicsClientInfoText}")))
            });

          return false;
        }

        if (_mtSicsServiceMode != MtSicsMode.Inactive
            || _webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
        {
          // The condition above matches the one in GetLabXActivationInfoText, so the text it
          // returns on this path is never null.
          var infoText = GetLabXActivationInfoText(labXServiceMode);

          _messageBoxGuiService.ShowSmallMessageBox(
            LocalizationHelper.Translate("{NotAllowedToActivateLabXServiceInfoTitle}"),
            MessageBoxIcon.Information,
            null,
            new[] { Workaction.Close },
            new[]
            {
              new TextArea(new TextElement(infoText))
            });

          return false;
        }
      }

      return true;
    }

    private void HandleMtSicsServiceCommand()
    {
      var selectionValues = new Dictionary<string, MtSicsMode>
      {
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyMtSicsMode(MtSicsMode.Inactive)), MtSicsMode.Inactive },
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyMtSicsMode(MtSicsMode.Network)), MtSicsMode.Network },
        { LocalizationHelper.Translate(ValueTranslator.TranslationKeyMtSicsMode(MtSicsMode.Usb)), MtSicsMode.Usb }
      };

      this.ShowSelection(
        LocalizationHelper.Translate("{SystemSettingsServicesViewContentMtSicsServiceMode}"),
        selectionValues.Keys,
        LocalizationHelper.Translate(ValueTranslator.TranslationKeyMtSicsMode(_mtSicsServiceMode)),
        (selected, isInputAccepted) =>
        {
          var newMtSicsServiceMode = selectionValues[selected];

          if (_mtSicsServiceMode != newMtSicsServiceMode)
          {
            if (!IsMtSicsServiceActivationAllowed(newMtSicsServiceMode))
            {
              return;
            }

            _mtSicsServiceMode = newMtSicsServiceMode;
            OnSettingChanged("MtSicsServiceMode");
            OnPropertyChanged("IsMtSicsServiceModeNetwork");
          }
        });
    }

    private bool IsMtSicsServiceActivationAllowed(MtSicsMode mtSicsServiceMode)
    {
      // Turning MtSics off is always allowed. Unlike the LabX and web service checks, no
      // peripheral lookup is made here; only an active LabX mode or a web service mode other than
      // NoWebServiceSupport blocks it.
      if (mtSicsServiceMode != MtSicsMode.Inactive)
      {
        if (_labXServiceMode != LabXMode.Inactive
            || _webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
        {
          // Reached only when another service is active, so the returned message is never null
          // here.
          var infoText = GetMtSicsActivationInfoText(mtSicsServiceMode);

          _messageBoxGuiService.ShowSmallMessageBox(
            LocalizationHelper.Translate("{NotAllowedToActivateMtSicsServiceInfoTitle}"),
            MessageBoxIcon.Information,
            null,
            new[] { Workaction.Close },
            new[]
            {
              new TextArea(new TextElement(infoText))
            });

          return false;
        }
      }

      return true;
    }

    private void HandleWebServiceCommand()
    {
      // Only NoWebServiceSupport and Local are offered, so Remote cannot be chosen from this
      // dialog even though IsWebServiceActive accepts it.
      var selectionValues = new Dictionary<string, WebServiceMode>
      {
        { LocalizationHelper.Translate(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)), PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport },
        { LocalizationHelper.Translate(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.Local)), PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.Local },
      };

      this.ShowSelection(
        LocalizationHelper.Translate("{SystemSettingsServicesViewContentWebServiceMode}"),
        selectionValues.Keys,
        LocalizationHelper.Translate(ValueTranslator.TranslateEnum(_webServiceMode)),
        (selected, isInputAccepted) =>
        {
          var newWebServiceMode = selectionValues[selected];

          // As with the other modes, the same choice is ignored and a refused activation leaves
          // the working copy unchanged.
          if (_webServiceMode != newWebServiceMode)
          {
            if (!IsWebServiceServiceActivationAllowed(newWebServiceMode))
            {
              return;
            }

            _webServiceMode = selectionValues[selected];
            OnSettingChanged("WebServiceMode");
            OnPropertyChanged("IsWebServiceActive");

            // When the web service is turned on with no client password stored, the web service
            // settings sub-page opens straight away.
            NavigateToWebServiceSettingsIfPasswordIsEmpty();
          }
        });
    }

    private void NavigateToWebServiceSettingsIfPasswordIsEmpty()
    {
      // Configured means a non-empty client password in the stored communication settings.
      var isWebserviceConfigured = !string.IsNullOrEmpty(SystemSettings.Communication.WebServiceSessionClientPassword);
      var isWebserviceInternetActive = _webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport;

      if (isWebserviceInternetActive && !isWebserviceConfigured)
      {
        HandleWebServiceConfigurationCommand();
      }
    }

    /// <summary>
    /// Same rules as for LabX: connected MetaSics peripherals block activation first, then an
    /// active LabX or PRIRONOR-SICS service does.
    /// </summary>
    private bool IsWebServiceServiceActivationAllowed(WebServiceMode webServiceMode)
    {
      // Turning the web service off is always allowed. Turning it on goes through the same
      // peripheral check and service check as LabX.
      if (webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
      {
        var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
        var connectedMtSicsClients = peripheralManager.Peripherals.Where(p => p.PeripheralType == PeripheralType.MetaSics).ToArray();

        if (connectedMtSicsClients.Length > 0)
        {
          _messageBoxGuiService.ShowSmallMessageBox(
            LocalizationHelper.Translate("{NotAllowedToActivateWebServiceServiceInfoTitle}"),
            MessageBoxIcon.Information,
            null,
            new[] { Workaction.Close },
            new[]
            {
              new TextArea(new TextElement(LocalizationHelper.Translate("{ActivateWebServiceDeleteMtSicsClientInfoText}")))
            });

          return false;
        }

        if (_mtSicsServiceMode != MtSicsMode.Inactive
            || _labXServiceMode != LabXMode.Inactive)
        {
          // Reached only when LabX or MtSics is active, so the text returned is never null.
          var infoText = GetWebServiceActivationInfoText(webServiceMode);

          _messageBoxGuiService.ShowSmallMessageBox(
            LocalizationHelper.Translate("{NotAllowedToActivateWebServiceServiceInfoTitle}"),
            MessageBoxIcon.Information,
            null,
            new[] { Workaction.Close },
            new[]
            {
              new TextArea(new TextElement(infoText))
            });

          return false;
        }
      }

      return true;
    }

    private void HandleWebServiceConfigurationCommand()
    {
      // The busy indicator is shown and a navigation handler is subscribed before the views
      // change. SubViewSettingsShownHandler hides the indicator and unsubscribes itself once the
      // content view is shown.
      ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
      NavigationRoot.ViewNavigated += SubViewSettingsShownHandler;
      Title = WebServiceViewModel.Title;
      // The boundary view is shown first and the content view then slides in from the right.
      // NavigateBackToBase hides this boundary again when the sub-page is left.
      ShowView(ViewKeys.SystemSettingsServicesWebServiceBoundary, new NavigationTicket());
      ShowView(ViewKeys.SystemSettingsServicesWebServiceContent, new NavigationTicket("SlideInRight"));
    }

    private void HandleWebServiceSettingsBackCommand()
    {
      // With unsaved child changes, the child is reverted and the page is left only when the user
      // accepts discarding; any other answer keeps the sub-page open.
      if (WebServiceViewModel.HasChanges)
      {
        GlobalDialogs.AskDiscardChanges(
          workaction =>
          {
            if (workaction == Workaction.DestructiveAccept)
            {              
              WebServiceViewModel.CancelEditSettings();
              DeactivateWebServiceIfPasswordIsEmpty();
            }
          });
      }
      else
      {
        DeactivateWebServiceIfPasswordIsEmpty();
      }
    }

    private void DeactivateWebServiceIfPasswordIsEmpty()
    {
      var isWebserviceConfigured = !string.IsNullOrEmpty(SystemSettings.Communication.WebServiceSessionClientPassword);
      var isWebserviceInternetActive = _webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport;

      // Leaving the sub-page with no stored client password switches the working mode back to
      // NoWebServiceSupport, so the page does not keep an active web service without a password.
      // The sub-page is left in either case.
      if (!isWebserviceConfigured &&  isWebserviceInternetActive)
      {
        _webServiceMode = PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport;
        OnSettingChanged("WebServiceMode");
        OnPropertyChanged("IsWebServiceActive");
      }
      NavigateBackToBase(ViewKeys.SystemSettingsServicesWebServiceBoundary);
    }

    private void HandleWebServiceSettingsConfirmCommand()
    {
      // Invalid settings keep the sub-page open. Valid ones are applied to the child only when
      // changed, and then the page is left.
      if (WebServiceViewModel.CheckValidity())
      {
        if (WebServiceViewModel.HasChanges)
        {
          WebServiceViewModel.OnApplyChanges();
        }
        NavigateBackToBase(ViewKeys.SystemSettingsServicesWebServiceBoundary);
      }
    }

    /// <summary>
    /// Picks the message for the first service that blocks activation, PRIRONOR-SICS before the web
    /// service. Returns null when nothing blocks.
    /// </summary>
    private string GetLabXActivationInfoText(LabXMode labXMode)
    {
      if (labXMode != LabXMode.Inactive)
      {
        if (_mtSicsServiceMode != MtSicsMode.Inactive)
        {
          return LocalizationHelper.Translate("{ActivateLabXServiceDeactivateMtSicsServiceInfoText}");
        }

        if (_webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
        {
          return LocalizationHelper.Translate("{ActivateLabXDeactivateWebServiceInfoText}");
        }
      }

      return null;
    }

    private string GetMtSicsActivationInfoText(MtSicsMode mtSicsMode)
    {
      if (mtSicsMode != MtSicsMode.Inactive)
      {
        if (_labXServiceMode != LabXMode.Inactive)
        {
          return LocalizationHelper.Translate("{ActivateMtSicserviceDeactivateLabXServiceInfoText}");
        }

        if (_webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
        {
          return LocalizationHelper.Translate("{ActivateMtSicserviceDeactivateWebServiceInfoText}");
        }
      }

      return null;
    }

    private string GetWebServiceActivationInfoText(WebServiceMode webServiceMode)
    {
      if (webServiceMode != PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceMode.NoWebServiceSupport)
      {
        if (_labXServiceMode != LabXMode.Inactive)
        {
          return LocalizationHelper.Translate("{ActivateWebServiceDeactivateLabXServiceInfoText}");
        }

        if (_mtSicsServiceMode != MtSicsMode.Inactive)
        {
          return LocalizationHelper.Translate("{ActivateWebServiceDeactivateMtSicsServiceInfoText}");
        }
      }

      return null;
    }

    private void HandleFileServerCommand()
    {
      // The two choices are the localized active and inactive texts, the same form
      // FileServerEnabled holds.
      var possibleValues = new List<string>
      {
        ValueTranslator.TranslateActiveInactive(true),
        ValueTranslator.TranslateActiveInactive(false)
      };

      this.ShowSelection(
        LocalizationHelper.Translate("{SystemSettingsServicesFileServerViewTitle}"),
        possibleValues,
        FileServerEnabled,
        (s, isInputAccepted) =>
        {
          // An empty selection or a choice equal to the current text is ignored.
          if (string.IsNullOrEmpty(s) || FileServerEnabled == s)
          {
            return;
          }

          var newActivateFileServer = ValueTranslator.TranslateActiveInactive(s);

          // Switching off takes effect at once. Switching on first asks for confirmation in a
          // message box with Yes as the default, and only Yes stores the new text.
          if (!newActivateFileServer)
          {
            FileServerEnabled = s;
          }
          else
          {
            _messageBoxGuiService.ShowSmallMessageBox(
              LocalizationHelper.Translate("{SystemSettingsServicesFileServerDeprecatedSmbTitle}"),
              MessageBoxIcon.Confirm,
              Workaction.Yes,
              new[] { Workaction.No },
              new[]
              {
                new TextArea(new TextElement(LocalizationHelper.Translate("{SystemSettingsServicesFileServerDeprecatedSmbMessage}"), 1, TextStyle.Normal)),
                new TextArea(new TextElement(LocalizationHelper.Translate("{SystemSettingsServicesFileServerDeprecatedSmbMessage2}"), 1, TextStyle.Normal))
              },
              action =>
              {
                if (action == Workaction.Yes)
                {
                  FileServerEnabled = s;
                }
                else
                {
                  // On any other answer, this notification makes the view re-read the unchanged
                  // value, so the selection shows the old text again.
                  OnPropertyChanged(nameof(FileServerEnabled));
                }
              });
          }
        });
    }

    private void HandleFileServerConfigurationCommand()
    {
      // Same navigation sequence as the web service sub-page, using the file server boundary and
      // content views and the child's title.
      ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
      NavigationRoot.ViewNavigated += SubViewSettingsShownHandler;
      Title = FileServerViewModel.Title;
      ShowView(ViewKeys.SystemSettingsServicesFileServerBoundary, new NavigationTicket());
      ShowView(ViewKeys.SystemSettingsServicesFileServerContent, new NavigationTicket("SlideInRight"));
    }

    private void HandleFileServerSettingsBackCommand()
    {
      // As with the web service page, unsaved child changes are reverted only when the user
      // accepts discarding them.
      if (FileServerViewModel.HasChanges)
      {
        GlobalDialogs.AskDiscardChanges(
          workaction =>
          {
            if (workaction == Workaction.DestructiveAccept)
            {              
              FileServerViewModel.CancelEditSettings();
              NavigateBackToBase(ViewKeys.SystemSettingsServicesFileServerBoundary);
            }
          });
      }
      else
      {
        NavigateBackToBase(ViewKeys.SystemSettingsServicesFileServerBoundary);
      }
    }

    private void HandleFileServerSettingsConfirmCommand()
    {
      // Changes are applied to the child first, and the connection test then runs whether or not
      // anything changed. The sub-page is left only by the test result handling.
      if (FileServerViewModel.HasChanges)
      {
        FileServerViewModel.OnApplyChanges();
      }

      TestFileServerSettings();
    }

    private void TestFileServerSettings()
    {
      // The busy indicator stays up until ProcessNetworkConnectionResult hides it. The test uses
      // the stored credentials and the share name from the communication settings, and the result
      // arrives through NetworkConnectionCreatedCallback.
      _busyIndicatorService.Show();
      var credential = _credentialStorageService.LoadCredentials();
      _networkConnectionFactory.CreateConnectionAsync(SystemSettings.Communication.GetNetShareName, credential, NetworkConnectionCreatedCallback);
    }

    private void NetworkConnectionCreatedCallback(INetworkConnection connection)
    {
      // The result is handed to the GUI worker, so navigation and message boxes are run there
      // rather than directly inside the factory's callback.
      _guiWorkerDispatcher.DispatchToWorker(() => ProcessNetworkConnectionResult(connection));
    }

    private void ProcessNetworkConnectionResult(INetworkConnection networkConnection)
    {
      // Hidden before either branch, so a failure message is not covered by the indicator.
      _busyIndicatorService.Hide();

      // An error code of zero is treated as success: the test connection is disposed and the
      // sub-page closed without a message.
      if (networkConnection.ErrorCode == 0)
      {
        networkConnection.Dispose();
        NavigateBackToBase(ViewKeys.SystemSettingsServicesFileServerBoundary);
      }
      else
      {
        string errorTitle;
        string errorMessage;

        // The error code is cast to WNetError and grouped into credential, server-not-found,
        // network and locked-account messages. Any other code falls back to the connection's own
        // error message, with a hint to change the configuration appended after a period.
        switch ((WNetError)networkConnection.ErrorCode)
        {
          case WNetError.AccessDenied:
          case WNetError.BadPassword:
          case WNetError.LogonFailureNoGroup:
          case WNetError.PasswordExpired:
            errorTitle = LocalizationHelper.Translate("{FileGuiServiceInvalidCredentialsTitle}");
            errorMessage = LocalizationHelper.Translate("{SystemSettingsServicesFileServerInvalidCredentialsMsg}");
            break;
          case WNetError.NotSupported:
          case WNetError.BadNetName:
          case WNetError.NoNetOrBadPath:
            errorTitle = LocalizationHelper.Translate("{FileGuiServiceNoServerFoundTitle}");
            errorMessage = LocalizationHelper.Translate("{SystemSettingsServicesFileServerNoServerFoundMsg}");
            break;
          case WNetError.NoNetwork:
            errorTitle = LocalizationHelper.Translate("{FileGuiServiceCheckNetworkConnectionTitle}");
            errorMessage = LocalizationHelper.Translate("{SystemSettingsServicesFileServerCheckNetworkConnectionMsg}");
            break;
          case WNetError.LogonFailureAccountRestrictions:
            errorTitle = LocalizationHelper.Translate("{FileGuiServiceInvalidCredentialsTitle}");
            errorMessage = LocalizationHelper.Translate("{SystemSettingsServicesFileServerLockedCredentialsMessage}");
            break;
          default:
            errorTitle = networkConnection.ErrorMessage;
            errorMessage = networkConnection.ErrorMessage + ". " + LocalizationHelper.Translate("{SystemSettingsServicesFileServerChangeConfigurationMsg}");
            break;
        }

        // Disposed before the dialog because the title and message have already been taken from
        // it.
        networkConnection.Dispose();

        _messageBoxGuiService.ShowExtraSmallMessageBox(
          errorTitle,
          MessageBoxIcon.Confirm,
          Workaction.Retry,
          new[] { Workaction.Close },
          errorMessage,
          workaction =>
          {
            // Only Close leaves the sub-page; on any other answer the callback does nothing and
            // the sub-page stays open.
            if (workaction == Workaction.Close)
            {
              NavigateBackToBase(ViewKeys.SystemSettingsServicesFileServerBoundary);
            }
          });
      }
    }

    private void HandleFileServerCredentialsCommand()
    {
      // The loaded credentials are kept to compare against the dialog result, and the validator
      // passed to the popup accepts every input.
      var existingCredential = _credentialStorageService.LoadCredentials();

      this.ShowCredentialPopup(
        LocalizationHelper.Translate("{PopupCredentialViewFileServerTitle}"),
        existingCredential,
        credential => true,
        (workaction, credential) =>
        {
          // Only Accept is handled. Domain and user name changes are audited with their old and
          // new values.
          if (workaction == Workaction.Accept)
          {
            var parameterList = new List<AuditTrailParameter>();
            if (existingCredential.Domain != credential.Domain)
            {
              parameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("FileServerCredentialDomainName", existingCredential.Domain, credential.Domain));
            }

            if (existingCredential.UserName != credential.UserName)
            {
              parameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("FileServerCredentialUserId", existingCredential.UserName, credential.UserName));
            }

            // An empty new password is turned into null before the comparison. A password change
            // is recorded with empty strings for both values, so no password text goes into the
            // audit trail.
            var newPassword = !string.IsNullOrEmpty(credential.Password) ? credential.Password : null;
            if (existingCredential.Password != newPassword)
            {
              parameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("FileServerCredentialPassword", string.Empty, string.Empty));
            }

            // When nothing changed, no storage call and no audit entry is made.
            if (parameterList.Count > 0)
            {
              // If all three fields were cleared, stored credentials are deleted, but only when
              // the old ones had a user name. Otherwise the dialog's credentials are stored; for
              // example, clearing only the password stores the user name and domain with an empty
              // password.
              if (string.IsNullOrEmpty(credential.Domain) && string.IsNullOrEmpty(credential.UserName) && string.IsNullOrEmpty(credential.Password))
              {
                if (!string.IsNullOrEmpty(existingCredential.UserName))
                {
                  _credentialStorageService.DeleteCredentials();
                }
              }
              else
              {
                _credentialStorageService.StoreCredentials(credential);
              }

              AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionFileServerCredentials}", ActionType.ChangeSystemSettings, parameterList));
            }
          }
        });
    }

    private void NavigateBackToBase(string boundary)
    {
      // Hides the given sub-page boundary and shows the main services content with the
      // "SlideOutRight" ticket. All sub-page exits go through here.
      HideView(boundary);
      ShowView(ViewKeys.SystemSettingsServicesContent, new NavigationTicket("SlideOutRight"));
    }

    private void SubViewSettingsShownHandler(object sender, NavigatedEventArgs args)
    {
      // Reacts only when a view is shown and it is the content view of either sub-page. It then
      // unsubscribes itself, so each subscription made by a configuration command is removed once;
      // other navigations leave it subscribed.
      if (args.NavigationType == NavigationType.ShowView)
      {
        if (args.ViewKey == ViewKeys.SystemSettingsServicesFileServerContent || 
            args.ViewKey == ViewKeys.SystemSettingsServicesWebServiceContent)
        {
          ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
          NavigationRoot.ViewNavigated -= SubViewSettingsShownHandler;
        }
      }
    }

    private void ReloadAll()
    {
      // Copies each stored communication value into its working field without raising per-field
      // notifications. The single OnPropertyChanged(null) afterwards tells bindings that all
      // properties changed, including derived flags such as IsWebServiceActive.
      _labXServiceMode = SystemSettings.Communication.LabXMode;
      _labXServicePort = SystemSettings.Communication.LabXServicePort;
      _mtSicsServiceMode = SystemSettings.Communication.MtSicsMode;
      _mtSicsServicePort = SystemSettings.Communication.MtSicsPort;
      _webServiceMode = SystemSettings.Communication.WebServiceMode;
      // The stored bool is turned into localized text here, the form FileServerEnabled and the
      // file server dialog use.
      _fileServerEnabled = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.FileServerEnabled);

      OnPropertyChanged(null);
    }
  }
}
