namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>Server-side stub of the legacy discovery service</summary>
    public interface ILegacyDiscoveryStub : IStub<ILegacyDiscoveryServer>
    {
    }
}
