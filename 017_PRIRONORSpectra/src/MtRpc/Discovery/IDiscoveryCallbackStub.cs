namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>Server-side stub of the discovery callback service</summary>
    public interface IDiscoveryCallbackStub : IStub<IDiscoveryCallbackServer>
    {
    }
}
