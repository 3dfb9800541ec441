namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.ServiceModel;

    /// <summary>
    /// Web service operations every SPECTRA instrument offers, whatever the application.
    /// </summary>
    [ServiceContract(Namespace = Namespaces.DefaultNamespaceV1)]
    public interface ISpectraInstrumentWebService
    {
        PingReply Ping(Ping request);

        GetInstrumentInfoReply GetInstrumentInfo(GetInstrumentInfo request);

        OpenSessionReply OpenSession(OpenSession request);

        KeepSessionAliveReply KeepSessionAlive(KeepSessionAlive request);

        CloseSessionReply CloseSession(CloseSession request);
    }
}
