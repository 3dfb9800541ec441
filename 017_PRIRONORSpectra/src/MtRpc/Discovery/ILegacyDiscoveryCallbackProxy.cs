using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface represents discovery anouncements</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
    public interface ILegacyDiscoveryCallbackProxy : IProxy
    {
        /// <summary>Notification about discovery request</summary>
        void Announce(LegacyDiscoveryResponse discoveryResponse);
    }
}
