using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.MtRpc.NodeManager
{
    /// <summary>This interface represents the service to manage nodes.</summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface INodeManagerProxy : IProxy
    {
        /// <summary>Asynchronous request for GetNodeEntries(). Requests a list of all registered service device ids</summary>
        ushort[] GetNodeEntries();

        /// <summary>Synchronous request for GetNodeEntries(). Requests a list of all registered service device ids</summary>
        ushort[] GetNodeEntries(System.Nullable<int> millisecondsTimeout);
    }
}
