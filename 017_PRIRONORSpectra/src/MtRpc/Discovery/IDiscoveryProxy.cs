using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface represents the discovery service</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDiscoveryProxy : IProxy
    {
        /// <summary>Requests all available nodes to react by sending a discovery frame</summary>
        void RequestAnnouncement();
    }
}
