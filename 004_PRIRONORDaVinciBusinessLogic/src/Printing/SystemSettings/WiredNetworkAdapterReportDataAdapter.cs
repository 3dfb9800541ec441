/*
 * Turns the network service's Ethernet adapter state into display strings for the wired network
 * report. Every property reads _networkService each time it is accessed, so the printout shows the
 * state at the moment it is built.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class WiredNetworkAdapterReportDataAdapter : ReportDataAdapter
    {
        private readonly INetworkService _networkService;
        /// <summary>
        /// Receives the network service from the caller, unlike the tolerance profile adapter,
        /// which gets its dependency from the service locator.
        /// </summary>
        public WiredNetworkAdapterReportDataAdapter(INetworkService networkService)
        {
            _networkService = networkService;
        }

        public string Name { get { return _networkService.EthernetAdapter.Name; } }
        public string HostName { get { return GlobalStrings.GetNotAvailableCheckedString(_networkService.HostName); } }
        public string MacAddress { get { return _networkService.EthernetAdapter.MacAddress; } }
        /// <summary>
        /// Picks one of two localization keys from the DHCP flag and translates it.
        /// </summary>
        public string DhcpEnabled { get { return LocalizationHelper.Translate(_networkService.EthernetAdapter.IsDhcpEnabled ? "{GlobalDHCPEnabled}" : "{GlobalDHCPDisabled}"); } }
        public string IpAddress
        {
            get
            {
                // With DHCP off, this prints the statically configured address; with DHCP on, it
                // prints the address currently assigned.
                if (!_networkService.EthernetAdapter.IsDhcpEnabled)
                {
                    return _networkService.EthernetAdapter.ConfiguredIpAddress.ToIPAddressDisplayString();
                }
                return _networkService.EthernetAdapter.CurrentIpAddress.ToIPAddressDisplayString();
            }
        }
        /// <summary>
        /// The subnet mask, DNS servers and gateway all use ToIPAddressDisplayString for the same
        /// display form as the IP address.
        /// </summary>
        public string SubnetMask { get { return _networkService.EthernetAdapter.SubnetMask.ToIPAddressDisplayString(); } }
        public string PrimaryDns { get { return _networkService.EthernetAdapter.PrimaryDns.ToIPAddressDisplayString(); } }
        public string SecondaryDns { get { return _networkService.EthernetAdapter.SecondaryDns.ToIPAddressDisplayString(); } }
        public string DefaultGateway { get { return _networkService.EthernetAdapter.DefaultGateway.ToIPAddressDisplayString(); } }
    }
}
