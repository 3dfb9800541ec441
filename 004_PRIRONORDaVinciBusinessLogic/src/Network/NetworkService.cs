/*
 * Manages the host name and one Ethernet adapter, the one whose Name equals the fixed string in
 * the constructor. On construction it pushes the stored system settings onto that adapter if they
 * differ, and Activate then restores the host name and starts logging IP address changes. Applying
 * or importing settings first saves the host name, then records what differs between the adapter
 * and the new settings, writes those settings to the adapter and to SystemSettings, and finally
 * adds one audit trail entry for all changes if any were found. If no adapter was found, only the
 * host name is handled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Network
{
  public class NetworkService : INetworkService, IDisposable
  {
    #region Fields
    private INetworkAdapter _ethernetAdapter;
    private readonly PRIRONOR.Spectra.OperatingSystemInterface.INetworkService _networkService;
    private readonly ICommunicationSettings _communicationSettings;
    private static readonly ILog Log = LogManager.GetLogger(typeof (NetworkService));
    #endregion

    #region Constructor / Dispose
    public NetworkService(PRIRONOR.Spectra.OperatingSystemInterface.INetworkService networkService, ICommunicationSettings communicationSettings)
    {
      _networkService = networkService.ThrowIfNull("networkService");
      _communicationSettings = communicationSettings.ThrowIfNull("communicationSettings");

      // The name match is exact and ordinal; with no match the field stays null, and every adapter
      // operation below checks for that.
      _ethernetAdapter = networkService.NetworkAdapters.FirstOrDefault(adapter => string.Equals(adapter.Name, "SMSC95001"));
      if (_ethernetAdapter != null)
      {
        RestoreEthernetAdapterSettingsFromSystemSettings();
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Refreshes first so the returned snapshot reflects the adapter's current state rather than
    /// cached values.
    /// </summary>
    public INetworkAdapterSettings GetEthernetAdapterSettings()
    {
      if (_ethernetAdapter != null)
      {
        _ethernetAdapter.Refresh();        
      }

      var networkAdapterSettings = new NetworkAdapterSettings(_ethernetAdapter);
      return networkAdapterSettings;
    }

    public INetworkAdapter EthernetAdapter
    {
      get
      {
        return _ethernetAdapter;
      }
    }

    public void ApplyEthernetSettings(INetworkAdapterSettings networkAdapterSettings, string hostName, bool createAuditTrail)
    {
      ApplyEthernetSettings(networkAdapterSettings, hostName, createAuditTrail, false);
    }

    /// <summary>
    /// An import always writes an audit entry and, unlike a normal apply, accepts an empty host
    /// name.
    /// </summary>
    public void ImportEthernetSettings(INetworkAdapterSettings networkAdapterSettings, string hostName)
    {
      ApplyEthernetSettings(networkAdapterSettings, hostName, true, true);
    }

    private void ApplyEthernetSettings(INetworkAdapterSettings networkAdapterSettings, string hostName, bool createAuditTrail, bool isImport)
    {
      var ethernetNetworkChanges = new List<AuditTrailParameter>();
      // Runs before the adapter is touched, so an empty host name on a normal apply throws and
      // leaves the adapter unchanged.
      SaveHostName(hostName, ethernetNetworkChanges, isImport);

      if (_ethernetAdapter != null)
      {
        // Must run before SaveEthernetAdapterSettings, because it compares the new settings
        // against the values the adapter still holds.
        GenerateAuditTrailForEthernetAdapter(networkAdapterSettings, ethernetNetworkChanges);

        SaveEthernetAdapterSettings(networkAdapterSettings);
      }

      if (createAuditTrail)
      {
        CreateAuditTrailEntry(ethernetNetworkChanges);
      }
    }

    /// <summary>
    /// Read from the stored communication settings, not from the operating system.
    /// </summary>
    public string HostName
    {
      get
      {
        return _communicationSettings.HostName;
      }
    }

    public void Activate(string defaultHostName)
    {
      RestoreHostName(defaultHostName);

      if(_ethernetAdapter != null)
      {
        // Subscribed only here, so IP changes are logged only after Activate; Dispose removes the
        // handler.
        _ethernetAdapter.IpAddressChanged += EthernetAdapterOnIpAddressChanged;
        LogEthernetSettings();
      }
      else
      {
        Log.Info("Bridge network adapter not found");
      }
    }

    private void EthernetAdapterOnIpAddressChanged(object sender, IpAddressChangedEventArgs e)
    {
      LogEthernetSettings();
    }

    /// <summary>
    /// Logs the current IP address, which under DHCP can differ from the configured one.
    /// </summary>
    private void LogEthernetSettings()
    {
      Log.InfoFormat(CultureInfo.InvariantCulture, "Ethernet settings: MAC={0}, DHCP={1}, IpAddress={2}, SubnetMask={3}",
                     _ethernetAdapter.MacAddress,
                     _ethernetAdapter.IsDhcpEnabled,
                     _ethernetAdapter.CurrentIpAddress,
                     _ethernetAdapter.SubnetMask);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_ethernetAdapter != null)
        {
          // The handler is detached before the adapter is disposed, and the field is then nulled,
          // so a second Dispose does nothing.
          _ethernetAdapter.IpAddressChanged -= EthernetAdapterOnIpAddressChanged;
          _ethernetAdapter.Dispose();
          _ethernetAdapter = null;
        }
      }
    }

    private void RestoreHostName(string defaultHostName)
    {
      // If a host name is stored, it is pushed to the operating system without an audit entry. If
      // none is stored, the default is saved with an audit entry. If both are empty, nothing
      // happens.
      if (string.IsNullOrEmpty(_communicationSettings.HostName))
      {
        if (!string.IsNullOrEmpty(defaultHostName))
        {
          var ethernetNetworkChanges = new List<AuditTrailParameter>();
          SaveHostName(defaultHostName, ethernetNetworkChanges, false);
          CreateAuditTrailEntry(ethernetNetworkChanges);
        }
      }
      else
      {
        _networkService.SetHostName(_communicationSettings.HostName);
      }
    }

    private static void CreateAuditTrailEntry(List<AuditTrailParameter> ethernetNetworkChanges)
    {
      // An empty list means nothing changed, so no entry is written; the audit service is resolved
      // only when it is needed.
      if (ethernetNetworkChanges.Count > 0)
      {
        var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionEthernetNetwork}", ActionType.Change, ethernetNetworkChanges);
        ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditTrailEntry);
      }
    }

    private void SaveHostName(string hostName, IList<AuditTrailParameter> auditTrailParameters, bool isImport)
    {
      if (!isImport && string.IsNullOrEmpty(hostName))
      {
        throw new InvalidOperationException("Hostname must have a valid value.");
      }

      var oldHostName = _communicationSettings.HostName;
      // An ordinal string comparison: for example, old "A" and new "B" logs the change, updates
      // the stored setting, sets the OS host name and adds the parameter HostName A to B. An equal
      // name changes nothing.
      if (oldHostName != hostName)
      {
        Log.InfoFormat(CultureInfo.InvariantCulture, "Setting host name from {0} to {1}", string.IsNullOrEmpty(oldHostName) ? string.Empty: oldHostName, hostName);
        _communicationSettings.HostName = hostName;
        _networkService.SetHostName(hostName);
        auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("HostName", oldHostName, hostName));
      }
    }

    private void GenerateAuditTrailForEthernetAdapter(INetworkAdapterSettings networkAdapterSettings, IList<AuditTrailParameter> ethernetNetworkChanges)
    {
      var oldIsDhcpEnabled = _ethernetAdapter.IsDhcpEnabled;
      // For example, switching from static to DHCP records only this flag, because the address
      // checks below run only when DHCP is off in the new settings.
      if (oldIsDhcpEnabled != networkAdapterSettings.IsDhcpEnabled)
      {
        ethernetNetworkChanges.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("IsDhcpEnabled", oldIsDhcpEnabled, networkAdapterSettings.IsDhcpEnabled));
      }

      if (!networkAdapterSettings.IsDhcpEnabled)
      {
        AddAuditTrailParameterIfChanged(ethernetNetworkChanges, "IPAddress", _ethernetAdapter.ConfiguredIpAddress, networkAdapterSettings.ConfiguredIpAddress);
        AddAuditTrailParameterIfChanged(ethernetNetworkChanges, "SubnetMask", _ethernetAdapter.SubnetMask, networkAdapterSettings.SubnetMask);
        AddAuditTrailParameterIfChanged(ethernetNetworkChanges, "PrimaryDns", _ethernetAdapter.PrimaryDns, networkAdapterSettings.PrimaryDns);
        AddAuditTrailParameterIfChanged(ethernetNetworkChanges, "SecondaryDns", _ethernetAdapter.SecondaryDns, networkAdapterSettings.SecondaryDns);
        AddAuditTrailParameterIfChanged(ethernetNetworkChanges, "DefaultGateway", _ethernetAdapter.DefaultGateway, networkAdapterSettings.DefaultGateway);
      }
    }

    private void AddAuditTrailParameterIfChanged(IList<AuditTrailParameter> parameters, string settingKey, IPAddress oldValue, IPAddress newValue)
    {
      // The values are compared as IPAddress objects, while the audit trail records strings.
      if (!oldValue.Equals(newValue))
      {
        var oldIsDhcpEnabled = _ethernetAdapter.IsDhcpEnabled;
        var strOldValue = oldIsDhcpEnabled || IPAddress.None.Equals(oldValue) ? string.Empty : oldValue.ToString();
        var strNewValue = IPAddress.None.Equals(newValue) ? string.Empty : newValue.ToString();
        parameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(settingKey, strOldValue, strNewValue));
      }
    }

    private void SaveEthernetAdapterSettings(INetworkAdapterSettings networkAdapterSettings)
    {
      // The DHCP flag is set first; in DHCP mode the adapter's static address fields are left
      // untouched.
      _ethernetAdapter.IsDhcpEnabled = networkAdapterSettings.IsDhcpEnabled;
      if (!networkAdapterSettings.IsDhcpEnabled)
      {
        _ethernetAdapter.ConfiguredIpAddress = networkAdapterSettings.ConfiguredIpAddress;
        _ethernetAdapter.SubnetMask = networkAdapterSettings.SubnetMask;
        _ethernetAdapter.PrimaryDns = networkAdapterSettings.PrimaryDns;
        _ethernetAdapter.SecondaryDns = networkAdapterSettings.SecondaryDns;
        _ethernetAdapter.DefaultGateway = networkAdapterSettings.DefaultGateway;

        // The stored settings are read back from the adapter after assignment, so they hold what
        // the adapter accepted rather than the raw input.
        SystemSettings.Communication.EthernetIsDhcpEnabled =  _ethernetAdapter.IsDhcpEnabled;
        SystemSettings.Communication.EthernetIpAddress =  _ethernetAdapter.ConfiguredIpAddress.ToIPAddressString();
        SystemSettings.Communication.EthernetSubnetMask = _ethernetAdapter.SubnetMask.ToIPAddressString();
        SystemSettings.Communication.EthernetPrimaryDns = _ethernetAdapter.PrimaryDns.ToIPAddressString();
        SystemSettings.Communication.EthernetSecondaryDns = _ethernetAdapter.SecondaryDns.ToIPAddressString();
        SystemSettings.Communication.EthernetDefaultGateway = _ethernetAdapter.DefaultGateway.ToIPAddressString();
      }
      else
      {
        // Stored static values are cleared to empty strings, so a later restore compares only the
        // DHCP flag.
        SystemSettings.Communication.EthernetIsDhcpEnabled = true;
        SystemSettings.Communication.EthernetIpAddress = string.Empty;
        SystemSettings.Communication.EthernetSubnetMask = string.Empty;
        SystemSettings.Communication.EthernetPrimaryDns = string.Empty;
        SystemSettings.Communication.EthernetSecondaryDns = string.Empty;
        SystemSettings.Communication.EthernetDefaultGateway = string.Empty;
      }

      // Save writes the values, and Refresh then reloads them so later reads reflect the saved
      // state.
      _ethernetAdapter.Save();
      _ethernetAdapter.Refresh();
    }

    private void RestoreEthernetAdapterSettingsFromSystemSettings()
    {
      // Writes to the adapter only on a difference, which avoids an unneeded Save on every
      // start-up.
      if (EthernetAdapterSettingsDifferFromSystemSettings())
      {
        _ethernetAdapter.IsDhcpEnabled = SystemSettings.Communication.EthernetIsDhcpEnabled;
        if (!SystemSettings.Communication.EthernetIsDhcpEnabled)
        {
          _ethernetAdapter.ConfiguredIpAddress = SystemSettings.Communication.EthernetIpAddress.ToIPAddress();
          _ethernetAdapter.SubnetMask = SystemSettings.Communication.EthernetSubnetMask.ToIPAddress();
          _ethernetAdapter.PrimaryDns = SystemSettings.Communication.EthernetPrimaryDns.ToIPAddress();
          _ethernetAdapter.SecondaryDns = SystemSettings.Communication.EthernetSecondaryDns.ToIPAddress();
          _ethernetAdapter.DefaultGateway = SystemSettings.Communication.EthernetDefaultGateway.ToIPAddress();
        }

        // Unlike SaveEthernetAdapterSettings, no Refresh follows this Save.
        _ethernetAdapter.Save();
      }
    }

    private bool EthernetAdapterSettingsDifferFromSystemSettings()
    {
      // When DHCP is stored, only the flag is compared. Otherwise, a difference in the flag or in
      // any of the five parsed addresses counts; the static Equals is also true when both values
      // are null.
      return SystemSettings.Communication.EthernetIsDhcpEnabled ? 
        !Equals(_ethernetAdapter.IsDhcpEnabled, SystemSettings.Communication.EthernetIsDhcpEnabled)
        : !Equals(_ethernetAdapter.IsDhcpEnabled, SystemSettings.Communication.EthernetIsDhcpEnabled) ||
          !Equals(_ethernetAdapter.ConfiguredIpAddress, SystemSettings.Communication.EthernetIpAddress.ToIPAddress()) ||
          !Equals(_ethernetAdapter.SubnetMask, SystemSettings.Communication.EthernetSubnetMask.ToIPAddress()) ||
          !Equals(_ethernetAdapter.PrimaryDns, SystemSettings.Communication.EthernetPrimaryDns.ToIPAddress()) ||
          !Equals(_ethernetAdapter.SecondaryDns, SystemSettings.Communication.EthernetSecondaryDns.ToIPAddress()) ||
          !Equals(_ethernetAdapter.DefaultGateway, SystemSettings.Communication.EthernetDefaultGateway.ToIPAddress());
    }

    #endregion
  }
}
