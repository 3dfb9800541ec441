/*
 * Creates a proxy of type TProxy for a node id and a dispatcher.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.Spectra.MtRpc;

    public delegate TProxy ProxyFactory<out TProxy>(byte nodeId, IRpcDispatcher dispatcher) where TProxy : IProxy;
}
