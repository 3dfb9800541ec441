namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    /// <summary>
    /// XML namespaces of the SPECTRA instrument web service.
    /// </summary>
    public static class Namespaces
    {
        public const string DefaultNamespaceV1 = "http://PRIRONOR.com/Spectra/V1";

        public const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
    }
}
