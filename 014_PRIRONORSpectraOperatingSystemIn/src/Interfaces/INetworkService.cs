namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service giving the network adapters, network shares and host name.
    /// </summary>
    public interface INetworkService : IDisposable
    {
        IList<INetworkAdapter> NetworkAdapters { get; }
        void ConnectNetworkShare(string networkSharePath, string userName, string password);
        void DisconnectNetworkShare(string networkSharePath);
        void SetHostName(string hostName);
    }
}
