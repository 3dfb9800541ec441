namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.ServiceModel;

    /// <summary>
    /// Login operations; the instrument forwards them to the application registered for the
    /// client type.
    /// </summary>
    [ServiceContract(Namespace = Namespaces.DefaultNamespaceV1)]
    public interface ISpectraLoginWebService
    {
        RegisterClientPublicKeyReply RegisterClientPublicKey(RegisterClientPublicKey request);

        ShowLoginScreenReply ShowLoginScreen(ShowLoginScreen request);
    }
}
