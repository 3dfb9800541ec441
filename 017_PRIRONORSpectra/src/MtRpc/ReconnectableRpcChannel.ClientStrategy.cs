using System;
using log4net.Core;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtRpc
{
  public sealed partial class ReconnectableRpcChannel
  {
    private sealed partial class ClientStrategy
    {
      /// <summary>
      /// Timer tick: tries to open the port again. On success the inner channel negotiates its
      /// node id and reports Open; on failure the timer is rearmed for the next interval.
      /// </summary>
      private void TryReconnect(object state)
      {
        try
        {
          _port.Open();
        }
        catch (Exception e)
        {
          Tracer.Log(Level.Debug, m => m("reconnection attempt failed: {0}", e.Message));
          StartReconnectionTimer();
        }
      }
    }
  }
}
