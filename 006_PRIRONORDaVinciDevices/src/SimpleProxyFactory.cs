/*
 * Creates a proxy from a node id alone, without a dispatcher.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.Spectra.MtRpc;

    public delegate TProxy SimpleProxyFactory<out TProxy>(byte nodeId) where TProxy : IProxy;
}
