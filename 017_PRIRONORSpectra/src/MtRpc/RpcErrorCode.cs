using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Error codes which can be provided with an rp error frame</summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="byte is the actual rpc data type")]
    public enum RpcErrorCode: byte
    {
        /// <summary>
        /// This error occurs if the command type is unknown by the receiver
        /// </summary>
        UnknownCommandType = 0,

        /// <summary>
        /// The node id given in the node registration request is already registered
        /// </summary>
        NodeIdWrong = 1,

        /// <summary>The requested node id cannot be assigned because it is not available</summary>
        NodeIdNotRegistered = 2,
        
        /// <summary>The requested node id is already registered for an active connection</summary>
        NodeIdAlreadyRegistered = 3
    }
}
