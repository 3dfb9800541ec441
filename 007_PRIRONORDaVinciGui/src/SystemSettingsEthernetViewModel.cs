/*
 * Backs the Ethernet system settings page. On entering the context it fetches the adapter settings
 * from the network service and shows them as string properties bound to the view. The property
 * setters validate input, write into the shared _networkAdapterSettings object in place, and
 * report each change through OnSettingChanged. If DHCP is on at entry, a timer re-reads the
 * adapter every two seconds on the GUI worker. ApplyChanges saves inside a transaction after
 * capturing the applied settings in a rollback closure for Rollback to replay, and DiscardChanges
 * re-fetches everything. OnEnterContext must run before any property is read, because the getters
 * dereference _networkAdapterSettings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  public class SystemSettingsEthernetViewModel : SystemSettingsContextViewModelBase
  {
    #region Static data

    /// <summary>
    /// Shared by every instance: the static constructor fills it with the bindable property names,
    /// and each constructor call passes it to the base class.
    /// </summary>
    private static readonly ITypeDescriptor<SystemSettingsEthernetViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsEthernetViewModel>();

    #endregion

    private INetworkService _networkService;
    /// <summary>
    /// The single mutable settings object that all setters edit in place; it is null until
    /// OnEnterContext, and the refresh timer and DiscardChanges replace it with a new fetch.
    /// </summary>
    private INetworkAdapterSettings _networkAdapterSettings;
    private readonly ITimerFactory _timerFactory;
    /// <summary>
    /// Resolved on each context entry; the timer callback uses it to get back onto the GUI thread.
    /// </summary>
    private IWorker _guiWorker;
    /// <summary>
    /// Set by ApplyChanges and never cleared, so Rollback replays the backup captured by the most
    /// recent apply.
    /// </summary>
    private Action _rollbackAction;
    /// <summary>
    /// Exists only when DHCP was on at entry; it is disposed and nulled in OnLeaveContext.
    /// </summary>
    private ITimer _ethernetAdapterSettingsRefreshTimer;
    /// <summary>
    /// True once the user picks DHCP in this session, until ReloadAll resets it; while true,
    /// IpAddress shows IPAddress.None instead of the adapter's current address.
    /// </summary>
    private bool _switchedToDhcp;
    /// <summary>
    /// The edited host name, kept apart from _networkService.HostName until ApplyChanges passes it
    /// to the service.
    /// </summary>
    private string _hostName;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static SystemSettingsEthernetViewModel()
    {
      // Maps the base class properties first; below, read-only entries get only a getter, and
      // entries the view edits also get a setter lambda so binding can write back.
      MapSystemSettingsProperties(TypeDescriptor);

      TypeDescriptor.MapProperty("NetworkConfigurationCommand", vm => vm.NetworkConfigurationCommand);
      TypeDescriptor.MapProperty("NetworkConfiguration", vm => vm.NetworkConfiguration);
      TypeDescriptor.MapProperty("IsNetworkConfigurationLocked", vm => vm.IsNetworkConfigurationLocked);
      TypeDescriptor.MapProperty("IsNetworkConfigurationManual", vm => vm.IsNetworkConfigurationManual);
      TypeDescriptor.MapProperty("HasModifySystemSettingsPermission", vm => vm.HasModifySystemSettingsPermission);

      TypeDescriptor.MapProperty("MacAddress", vm => vm.MacAddress);
      TypeDescriptor.MapProperty("IpAddress", vm => vm.IpAddress, (vm, value) => vm.IpAddress = value);
      TypeDescriptor.MapProperty("SubnetMask", vm => vm.SubnetMask, (vm, value) => vm.SubnetMask = value);
      TypeDescriptor.MapProperty("PrimaryDnsServer", vm => vm.PrimaryDnsServer, (vm, value) => vm.PrimaryDnsServer = value);
      TypeDescriptor.MapProperty("SecondaryDnsServer", vm => vm.SecondaryDnsServer, (vm, value) => vm.SecondaryDnsServer = value);
      TypeDescriptor.MapProperty("DefaultGateway", vm => vm.DefaultGateway, (vm, value) => vm.DefaultGateway = value);
      TypeDescriptor.MapProperty("HostName", vm => vm.HostName, (vm, value) => vm.HostName = value);
    }

    public SystemSettingsEthernetViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, ITimerFactory timerFactory)
      : base(TypeDescriptor, context, navigationRoot, transactionService)
    {
      _timerFactory = timerFactory.ThrowIfNull("timerFactory");

      NetworkConfigurationCommand = new RelayCommand(HandleNetworkConfigurationCommand);

      // Validators are keyed by text box name; their second arguments match those the matching
      // property setters pass to ValidationHelper (true for IP address and subnet mask, false for
      // DNS and gateway), and the intermediate flag is forwarded unchanged.
      RegisterValidator("IpAddressTextBox", (string text, bool intermediate) => GuiValidationHelper.ValidateIpAddress(text, true, intermediate));
      RegisterValidator("SubnetMaskTextBox", (string text, bool intermediate) => GuiValidationHelper.ValidateSubnetMask(text, true, intermediate));
      RegisterValidator("PrimaryDnsServerTextBox", (string text, bool intermediate) => GuiValidationHelper.ValidateIpAddress(text, false, intermediate));
      RegisterValidator("SecondaryDnsServerTextBox", (string text, bool intermediate) => GuiValidationHelper.ValidateIpAddress(text, false, intermediate));
      RegisterValidator("DefaultGatewayTextBox", (string text, bool intermediate) => GuiValidationHelper.ValidateIpAddress(text, false, intermediate));
      RegisterValidator("HostNameTextBox", GuiValidationHelper.ValidateHostName);
    }

    public override void OnCancelEdit()
    {
      base.OnCancelEdit();
      // Edits are dropped here, so any validation message left from bad input is hidden as well.
      GuiValidationHelper.HideValidationMessageIfShown();
    }

    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      base.OnEnterContext(navigationTicket);

      Title = "{0} - {1}".Format(LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsBalanceViewContentEthernet}"));

      _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

      _networkService = ServiceLocator.Default.GetInstance<INetworkService>();
      _networkAdapterSettings = _networkService.GetEthernetAdapterSettings();
      if (_networkAdapterSettings.IsDhcpEnabled)
      {
        // Both the first delay and the period are 2000 ms; switching to DHCP later in the session
        // does not start the timer.
        _ethernetAdapterSettingsRefreshTimer = _timerFactory.CreateTimer(OnEthernetAdapterSettingsRefreshTimer, null, 2000, 2000);
      }

      // Computed once per entry, so a change in permissions or adapter presence shows only after
      // the context is re-entered.
      IsNetworkConfigurationLocked = CannotConfigureSystem || !IsStandaloneMode || !IsAdapterPresent || !HasLabXUserSettingsPermissions;

      // Loads the host name, MAC address and change state before the views are shown, so they bind
      // to current values.
      ReloadAll();

      ShowView(ViewKeys.SystemSettingsEthernetContent, navigationTicket);
      ShowView(ViewKeys.SystemSettingsEthernetBoundary, new NavigationTicket());
    }

    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      base.OnLeaveContext(navigationTicket);

      // The timer exists only if DHCP was on at entry; nulling it means a second leave does not
      // dispose it again.
      if (_ethernetAdapterSettingsRefreshTimer != null)
      {
        _ethernetAdapterSettingsRefreshTimer.Dispose();
        _ethernetAdapterSettingsRefreshTimer = null;
      }
    }

    private void OnEthernetAdapterSettingsRefreshTimer(object state)
    {
      // Timer callbacks arrive off the GUI thread; the call is posted to the GUI worker and
      // re-enters this method, where CheckAccess then passes.
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnEthernetAdapterSettingsRefreshTimer(state));
        return;
      }

      // Tested on the in-memory flag, so after the user picks manual the ticks stop overwriting
      // the fields being edited.
      if (_networkAdapterSettings.IsDhcpEnabled)
      {
        // Replacing the object drops any unsaved in-place edits; forcing IsDhcpEnabled back to
        // true keeps a DHCP choice not yet applied even if the fresh fetch reports otherwise.
        _networkAdapterSettings = _networkService.GetEthernetAdapterSettings();
        _networkAdapterSettings.IsDhcpEnabled = true;

        OnPropertyChanged("IpAddress");
        OnPropertyChanged("SubnetMask");
        OnPropertyChanged("PrimaryDnsServer");
        OnPropertyChanged("SecondaryDnsServer");
        OnPropertyChanged("DefaultGateway");
      }
    }

    protected override void ApplyChanges()
    {
      // These backups must be read before the save runs, from a fresh fetch of the applied
      // settings, because the properties edit _networkAdapterSettings in place.
      var appliedSettings = _networkService.GetEthernetAdapterSettings();
      var backupIsDhcpEnabled = appliedSettings.IsDhcpEnabled;
      var backupIpAddress = appliedSettings.ConfiguredIpAddress;
      var backupSubnetMask = appliedSettings.SubnetMask;
      var backupPrimaryDns = appliedSettings.PrimaryDns;
      var backupSecondaryDns = appliedSettings.SecondaryDns;
      var backupDefaultGateway = appliedSettings.DefaultGateway;

      // The closure writes the backup into whatever object _networkAdapterSettings holds when
      // Rollback runs; static values are restored only if the backup was manual.
      _rollbackAction = () =>
                        {
                          _networkAdapterSettings.IsDhcpEnabled = backupIsDhcpEnabled;
                          if (!backupIsDhcpEnabled)
                          {
                            _networkAdapterSettings.ConfiguredIpAddress = backupIpAddress;
                            _networkAdapterSettings.SubnetMask = backupSubnetMask;
                            _networkAdapterSettings.PrimaryDns = backupPrimaryDns;
                            _networkAdapterSettings.SecondaryDns = backupSecondaryDns;
                            _networkAdapterSettings.DefaultGateway = backupDefaultGateway;
                          }
                          // Re-applies with the service's current host name rather than the edited
                          // _hostName, and passes false as the last argument where the save passes
                          // true.
                          _networkService.ApplyEthernetSettings(_networkAdapterSettings, _networkService.HostName, false);
                        };

      // The save uses _hostName, so a host name edit reaches the service only here.
      SaveWithinTransaction(() => _networkService.ApplyEthernetSettings(_networkAdapterSettings, _hostName, true));
    }

    protected override void Rollback()
    {
      // Copied to a local before the null check; nothing runs if ApplyChanges was never called.
      var rollbackAction = _rollbackAction;
      if (rollbackAction != null)
        rollbackAction();

      // The base rollback runs after the adapter has been restored.
      base.Rollback();
    }

    protected override void DiscardChanges()
    {
      // A fresh fetch throws away every in-place edit before the reload.
      _networkAdapterSettings = _networkService.GetEthernetAdapterSettings();
      ReloadAll();
    }

    private void ReloadAll()
    {
      SetHostName(_networkService.HostName);
      MacAddress = _networkAdapterSettings.MacAddress;
      // Clearing the flag makes IpAddress read the adapter's address again.
      _switchedToDhcp = false;

      // Cleared after SetHostName, which goes through OnSettingChanged, so loading the name does
      // not leave the page marked as changed.
      HasChanges = false;

      // A null property name tells bindings that all properties changed, so every field re-reads
      // the fresh settings.
      OnPropertyChanged(null);
    }

    #region [Binding] Ethernet settings

    public ICommand NetworkConfigurationCommand { get; private set; }
    public string NetworkConfiguration
    {
      get { return IsNetworkConfigurationManual ? LocalizationHelper.Translate("{SystemSettingsEthernetViewContentNetworkConfigurationManual}") : LocalizationHelper.Translate("{SystemSettingsEthernetViewContentNetworkConfigurationDhcp}"); }
    }

    public bool IsNetworkConfigurationLocked { get; private set; }

    /// <summary>
    /// The inverse of the adapter's DHCP flag; only the selection handler uses the private setter.
    /// </summary>
    public bool IsNetworkConfigurationManual
    {
      get { return !_networkAdapterSettings.IsDhcpEnabled; }
      private set { _networkAdapterSettings.IsDhcpEnabled = !value; }
    }

    public bool IsAdapterPresent
    {
      get { return _networkAdapterSettings.IsAdapterPresent; }
    }

    public string HostName
    {
      get { return _hostName; }
      set
      {
        // Invalid text is not stored; a change notice is posted so the bound box re-reads the
        // previous name. BeginInvoke delays it until the current binding update has finished, and
        // IsDisposed guards against a view model released in the meantime.
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateHostName(value)))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("HostName");
            });
          return;
        }
        
        SetHostName(value);
      }
    }

    public string MacAddress { get; private set; }

    public string IpAddress
    {
      // Example: under DHCP right after switching, it shows IPAddress.None; under DHCP otherwise,
      // the live CurrentIpAddress; in manual mode, the ConfiguredIpAddress.
      get { return (_networkAdapterSettings.IsDhcpEnabled ? _switchedToDhcp ? IPAddress.None : _networkAdapterSettings.CurrentIpAddress : _networkAdapterSettings.ConfiguredIpAddress).ToIPAddressDisplayString(); }
      set
      {
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, true, "{ValidationIpAddress}")))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("IpAddress");
            });
          return;
        }

        if (_networkAdapterSettings.ConfiguredIpAddress.ToIPAddressDisplayString() != value)
        {
          _networkAdapterSettings.ConfiguredIpAddress = value.ToIPAddress();
          OnSettingChanged("IpAddress");
        }
      }
    }

    public string SubnetMask
    {
      get { return _networkAdapterSettings.SubnetMask.ToIPAddressDisplayString(); }
      set
      {
        // Same reject-and-refresh pattern as IpAddress, with the subnet mask message key.
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, true, "{ValidationSubnetMask}")))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("SubnetMask");
            });
          return;
        }

        if (_networkAdapterSettings.SubnetMask.ToIPAddressDisplayString() != value)
        {
          _networkAdapterSettings.SubnetMask = value.ToIPAddress();
          OnSettingChanged("SubnetMask");
        }
      }
    }

    public string PrimaryDnsServer
    {
      get { return _networkAdapterSettings.PrimaryDns.ToIPAddressDisplayString(); }
      set
      {
        // Same pattern, with false as the second argument, matching the validator registered for
        // this text box.
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, false, "{ValidationIpAddress}")))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("PrimaryDnsServer");
            });
          return;
        }
        
        // Only an actual difference in display text is stored and reported.
        if (_networkAdapterSettings.PrimaryDns.ToIPAddressDisplayString() != value)
        {
          _networkAdapterSettings.PrimaryDns = value.ToIPAddress();
          OnSettingChanged("PrimaryDnsServer");
        }
      }
    }

    public string SecondaryDnsServer
    {
      get { return _networkAdapterSettings.SecondaryDns.ToIPAddressDisplayString(); }
      set
      {
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, false, "{ValidationIpAddress}")))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("SecondaryDnsServer");
            });
          return;
        }

        // Same compare-then-store rule as the other address fields.
        if (_networkAdapterSettings.SecondaryDns.ToIPAddressDisplayString() != value)
        {
          _networkAdapterSettings.SecondaryDns = value.ToIPAddress();
          OnSettingChanged("SecondaryDnsServer");
        }
      }
    }

    public string DefaultGateway
    {
      get { return _networkAdapterSettings.DefaultGateway.ToIPAddressDisplayString(); }
      set
      {
        if (!String.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, false, "{ValidationIpAddress}")))
        {
          Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
            () =>
            {
              if (!IsDisposed)
                OnPropertyChanged("DefaultGateway");
            });
          return;
        }
        
        // Same compare-then-store rule as the other address fields.
        if (_networkAdapterSettings.DefaultGateway.ToIPAddressDisplayString() != value)
        {
          _networkAdapterSettings.DefaultGateway = value.ToIPAddress();
          OnSettingChanged("DefaultGateway");
        }
      }
    }

    public bool HasModifySystemSettingsPermission
    {
      // Unlike IsNetworkConfigurationLocked, this ignores adapter presence and user permissions
      // and is evaluated on every read.
      get { return !CannotConfigureSystem && IsStandaloneMode; }
    }
    #endregion

    /// <summary>
    /// Nothing is held here; the timer is disposed in OnLeaveContext.
    /// </summary>
    protected override void ReleaseResources()
    {
    }

    private void HandleNetworkConfigurationCommand()
    {
      // Maps each translated label to the value for IsNetworkConfigurationManual: the DHCP-off
      // label maps to true (manual) and the DHCP-on label to false.
      var selections = new Dictionary<string, bool>();
      selections.Add(ValueTranslator.TranslateIsDhcpEnabled(false), true);
      selections.Add(ValueTranslator.TranslateIsDhcpEnabled(true), false);

      this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsEthernetViewContentNetworkConfiguration}"), selections.Keys, NetworkConfiguration,
        (selected, isInputAccepted) =>
        {
          // Picking the mode already in effect returns before anything is marked as changed.
          if (IsNetworkConfigurationManual == selections[selected])
            return;

          IsNetworkConfigurationManual = selections[selected];
          OnSettingChanged("NetworkConfiguration");
          OnPropertyChanged("IsNetworkConfigurationManual");
          if (!IsNetworkConfigurationManual)
          {
            _switchedToDhcp = true;
            OnPropertyChanged("IpAddress");
            // Written straight into the settings object, bypassing the setter, so no separate
            // setting change is reported for it.
            _networkAdapterSettings.SubnetMask = IPAddressExtensions.ToIPAddress("255.255.255.255");
            OnPropertyChanged("SubnetMask");
          }
          else
          {
            // The IP address is written directly, while the subnet mask goes through its setter,
            // which validates it and reports the change only if the text differs.
            _networkAdapterSettings.ConfiguredIpAddress = IPAddressExtensions.ToIPAddress("192.168.1.10");
            OnPropertyChanged("IpAddress");
            SubnetMask = "255.255.255.0";
          }
          // These clears go through the setters, so they are validated and reported like user
          // input.
          PrimaryDnsServer = String.Empty;
          SecondaryDnsServer = String.Empty;
          DefaultGateway = String.Empty;
        });
    }

    private void SetHostName(string value)
    {
      // An identical name reports no change.
      if (_hostName != value)
      {
        _hostName = value;
        OnSettingChanged("HostName");
      }
    }
  }
}
