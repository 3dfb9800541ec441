/*
 * Adds a disconnection query to the socket contract; both interfaces it extends require disposal.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface IListenerSocket : ISocket, IDisposable
   {
      bool IsDisconnected();
   }
}
