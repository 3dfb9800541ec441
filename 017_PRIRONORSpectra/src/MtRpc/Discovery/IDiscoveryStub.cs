namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>Server-side stub of the discovery service</summary>
    public interface IDiscoveryStub : IStub<IDiscoveryServer>
    {
    }
}
