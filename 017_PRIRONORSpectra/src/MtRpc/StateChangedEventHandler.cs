namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Port Event to notify about changes in the port state</summary>
    public delegate void StateChangedEventHandler(RpcPortState newState);
}
