using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface represents a discovery service by which other nodes may identify this service</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
    public interface ILegacyDiscoveryServer : IServer
    {
        /// <summary>Requests all available nodes to react by sending a discovery frame</summary>
        void RequestAnnouncement();
    }
}
