namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Rpc channel event notifying about incoming messages</summary>
    public delegate void MessageReceivedEventHandler(IRpcMessage message);
}
