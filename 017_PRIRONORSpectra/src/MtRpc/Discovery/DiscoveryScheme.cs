using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This enum is used to determine in the case of several running
    /// instances the address scheme that must be considered</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DiscoveryScheme: ushort
    {
        /// <summary>The TCP/IP address format {Scheme}://{IPAddress or Hostname}:{Port}</summary>
        TcpIp
    }
}
