namespace PRIRONOR.DaVinci.Devices.RpcDevice {
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Delegate called when an RPC proxy shell triggers a call to the hosting service to cancel an an async RPC request.
    /// </summary>
    /// <typeparam name="TProxy">The type of the RPC proxy.</typeparam>
    /// <param name="proxy">The calling RPC proxy.</param>
    public delegate void CancelAsyncRpcRequest<TProxy>(TProxy proxy) where TProxy: class, IProxy;
}
