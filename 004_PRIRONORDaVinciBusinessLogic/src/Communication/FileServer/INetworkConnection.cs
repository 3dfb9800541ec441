/*
 * Disposable network connection that exposes an error message, an error code and a disconnect
 * error code.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
    public interface INetworkConnection : IDisposable
    {
        string ErrorMessage { get; }
        int ErrorCode { get; }
        int DisconnectErrorCode { get; }
    }
}
