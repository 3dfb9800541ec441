/*
 * A disposable network service that exposes the host name and the Ethernet adapter, is activated
 * with a default host name, and applies or imports adapter settings together with a host name.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Network
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    public interface INetworkService : IDisposable
    {
        string HostName { get; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        INetworkAdapterSettings GetEthernetAdapterSettings();

        INetworkAdapter EthernetAdapter { get; }

        void Activate(string defaultHostName);

        /// <summary>
        /// Apply and Import take the same settings and host name, but only Apply has the
        /// createAuditTrail flag.
        /// </summary>
        void ApplyEthernetSettings(INetworkAdapterSettings networkAdapterSettings, string hostName, bool createAuditTrail);

        void ImportEthernetSettings(INetworkAdapterSettings networkAdapterSettings, string hostName);
    }
}
