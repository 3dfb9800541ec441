using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface represents discovery anouncements</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDiscoveryCallbackServer : IServer
    {
        /// <summary>Notification about discovery response</summary>
        void Announce(DiscoveryResponse discoveryResponse);
    }
}
