using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics;

namespace PRIRONOR.Spectra.MtRpc.Node
{
    /// <summary>
    /// This interface represents a generic node - e.g. a device in general.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface INodeProxy : IProxy
    {
        /// <summary>Asynchronous request for GetMtu(). Returns maximum sixe of MtRpc transfer unit</summary>
        ushort GetMtu();

        /// <summary>Synchronous request for GetMtu(). Returns maximum sixe of MtRpc transfer unit</summary>
        ushort GetMtu(System.Nullable<int> millisecondsTimeout);

        /// <summary>Asynchronous request for GetInterfaceEntries(). Returns available interface ids</summary>
        ushort[] GetInterfaceEntries();

        /// <summary>Synchronous request for GetInterfaceEntries(). Returns available interface ids</summary>
        ushort[] GetInterfaceEntries(System.Nullable<int> millisecondsTimeout);

        /// <summary>Asynchronous request for GetEchoString(). Returns string equal to request message</summary>
        string GetEchoString(string inputString);

        /// <summary>Synchronous request for GetEchoString(). Returns string equal to request message</summary>
        string GetEchoString(string inputString, System.Nullable<int> millisecondsTimeout);

        /// <summary>Asynchronous request for GetNodeInformation()</summary>
        NodeInformation GetNodeInformation();

        /// <summary>Synchronous request for GetNodeInformation()</summary>
        NodeInformation GetNodeInformation(System.Nullable<int> millisecondsTimeout);

        /// <summary>Asynchronous request for Restart(), restart node</summary>
        void Restart();

        /// <summary>Synchronous request for Restart(), restart node</summary>
        void Restart(System.Nullable<int> millisecondsTimeout);
    }
}
