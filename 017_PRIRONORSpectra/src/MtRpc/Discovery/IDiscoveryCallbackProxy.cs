using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface represents discovery anouncements</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDiscoveryCallbackProxy : IProxy
    {
        /// <summary>Notification about discovery request</summary>
        void Announce(DiscoveryResponse discoveryResponse);
    }
}
