using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Enumeration of possible message types</summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="byte is the actual rpc data type")]
    public enum RpcMessageType: byte
    {
        /// <summary>Traffic without feedback of the receiving side</summary>
        OneWayRequest = 0,

        /// <summary>Traffic requesting feedback from the receiving side</summary>
        TwoWayRequest = 1,

        /// <summary>Feedback on behalf of a formerely sent request</summary>
        Response = 2,

        /// <summary>Reporting success or failure while handling a former request</summary>
        Exception = 3
    }
}
